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

	/// <summary>Calls the target's parameterless method of that name, if the target still exists.</summary>
	public void Execute()
	{
		if (target == null || string.IsNullOrEmpty(methodName)) return;
		var method = target.GetType().GetMethod(methodName,
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		method.Invoke(target, null);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		// A copy, so a handler that changes the list does not break the loop.
		foreach (var del in list.ToArray())
		{
			if (del != null) del.Execute();
		}
	}
}
