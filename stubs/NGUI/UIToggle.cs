// Stand-in for NGUI's UIToggle: keeps its state; setting the value runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool state;

	public bool value
	{
		get { return state; }
		set
		{
			state = value;
			EventDelegate.Execute(onChange);
		}
	}
}
