// Stand-in for NGUI's EventDelegate: a serialized "target component + method name" that a
// widget (UIButton.onClick, UIToggle/UISlider.onChange) calls, as NGUI's prefabs wire them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	/// <summary>Calls each target's parameterless method of that name, if the target still exists.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate del in list)
		{
			if (del.target == null) continue;
			del.target.GetType().GetMethod(del.methodName,
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(del.target, null);
		}
	}
}
