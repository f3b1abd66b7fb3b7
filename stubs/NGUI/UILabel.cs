// Stand-in for NGUI's UILabel: keeps its text; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}
