using UnityEngine;

/// <summary>
/// The device's touch in the units of a logical screen of the size given to Initialize, origin at
/// the top-left. The logical screen is fitted to the middle of the device screen, so the bars at
/// its sides lie outside 0..Width or 0..Height.
/// </summary>
public static class TouchScreen
{
	public static float Width { get; private set; }
	public static float Height { get; private set; }

	public static void Initialize(float width, float height)
	{
		Width = width;
		Height = height;
	}

	/// <summary>
	/// False while nothing touches the screen.
	/// </summary>
	public static bool GetPosition(out float x, out float y)
	{
		x = y = 0;
		if (!Input.GetMouseButton(0))
		{
			return false;
		}
		float scale = Mathf.Min(Screen.width / Width, Screen.height / Height);
		Vector3 pos = Input.mousePosition;
		// Unity's pixels count y upward from the bottom.
		x = (pos.x - (Screen.width - Width * scale) / 2) / scale;
		y = (Screen.height - pos.y - (Screen.height - Height * scale) / 2) / scale;
		return true;
	}
}
