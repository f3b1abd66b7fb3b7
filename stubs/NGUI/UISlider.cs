// Stand-in for NGUI's UISlider: keeps its 0..1 value; setting the value runs onChange.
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
			current = Mathf.Clamp01(value);
			EventDelegate.Execute(onChange);
		}
	}
}
