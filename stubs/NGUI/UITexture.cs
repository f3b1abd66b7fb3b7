// Stand-in for NGUI's UITexture: keeps its texture and tint; nothing is drawn.
using UnityEngine;

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
	public Color color = Color.white;
}
