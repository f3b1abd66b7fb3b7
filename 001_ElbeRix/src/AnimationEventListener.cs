/*
 * Lets an animation event call ExecuteEvent to raise subscribed Delegate handlers.
 */
using UnityEngine;
using System;

public class AnimationEventListener : MonoBehaviour {
    public event Action Delegate;
    public void ExecuteEvent(){
        if (Delegate != null) Delegate();
    }
}
