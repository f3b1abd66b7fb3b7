// Stand-in for NGUI's UISprite: keeps the sprite name and alpha; nothing is drawn.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public string spriteName;
	public float alpha = 1f;

	/// <summary>Sizes the widget to its sprite's pixels; without an atlas there is nothing to size.</summary>
	public void MakePixelPerfect()
	{
	}
}
