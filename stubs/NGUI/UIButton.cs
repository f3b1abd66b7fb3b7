// Stand-in for NGUI's UIButton: no rendering or hit test; Press() is the tap and runs onClick.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>Taps the button: runs its onClick. Callers pass no sender or null.</summary>
	public void Press(GameObject sender = null)
	{
		EventDelegate.Execute(onClick);
	}
}
