/*
 * In Start, it yields one frame at a time until AppCore.IsReady becomes true.
 */
using System.Collections;
using UnityEngine;


public class RebootController : MonoBehaviour
{

    private IEnumerator Start() {
        while (!AppCore.IsReady) {
            yield return null;
        }
    }

}
