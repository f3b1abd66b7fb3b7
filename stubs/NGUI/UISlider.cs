// Stand-in for NGUI's UISlider: keeps its value (0..1 as the callers give it); setting it runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] float current;

	public float value
	{
		get { return current; }
		set
		{
			current = value;
			EventDelegate.Execute(onChange);
		}
	}
}
