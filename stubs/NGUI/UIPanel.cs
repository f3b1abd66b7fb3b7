// Stand-in for NGUI's UIPanel: keeps its draw depth; nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int depth;
}
