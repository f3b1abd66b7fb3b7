using UnityEngine;

/// <summary>
/// チュートリアルのガイド表示。AppCore の子に置かれ、起動が済むまで隠される。
/// No guide is ever set, so there is none to hide or show again.
/// </summary>
public class Tutorial : MonoBehaviour
{
	public static void Clear()
	{
	}

	public static void DisplayPrevSetGuide()
	{
	}
}
