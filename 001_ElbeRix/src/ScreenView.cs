using UnityEngine;
using ElbeRix.Unity;

/// <summary>
/// The view that the current scene's screens are placed under.
/// </summary>
public class ScreenView : MonoBehaviour
{
	private static ScreenView instance;

	/// <summary>
	/// Made on first use. Unlike the other services it is not kept across scene loads: the
	/// screens under it belong to the scene and go with it.
	/// </summary>
	public static ScreenView SharedInstance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("ScreenView").AddComponent<ScreenView>();
			}
			return instance;
		}
	}

	public void Append(GameObject screen)
	{
		gameObject.AddChild(screen);
	}
}
