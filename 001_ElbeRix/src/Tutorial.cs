using UnityEngine;

/// <summary>
/// チュートリアルのガイド表示。AppCore の子に置かれ、起動が済むまで隠される。
/// </summary>
public class Tutorial : MonoBehaviour
{
	// 最後に設定されたガイド（無ければ null）
	private static GameObject setGuide;

	public static void Clear()
	{
		if (setGuide != null) setGuide.SetActive(false);
		setGuide = null;
	}

	/// <summary>
	/// Shows again the guide set before a dialog covered it.
	/// </summary>
	public static void DisplayPrevSetGuide()
	{
		if (setGuide != null) setGuide.SetActive(true);
	}
}
