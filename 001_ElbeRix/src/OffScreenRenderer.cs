/*
 * Keeps a registry of objects, each with its own drawer object, keyed by name and instance ID.
 * After each off-screen camera render, it gives the rendered texture to one registered object's
 * NitroCellDrawerBridge and clears the others. The object that took the texture stays current
 * while its drawer is active.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ElbeRix.Unity.Nitro;

public class OffScreenRenderer : MonoBehaviour
{
	public OffScreenCamera OffScreenCamera;
	GameObject current;
	Dictionary<string, GameObject> drawers = new Dictionary<string, GameObject>();
	Dictionary<string, GameObject> dummies = new Dictionary<string, GameObject>();

	void Awake()
	{
		OffScreenCamera.OnPostRenderDelegate = OnPostRenderProc;
		current = null;
	}

	void OnPostRenderProc(Texture tex)
	{
		// While the current object's drawer is still active, it keeps the texture and nothing is
		// reassigned.
		if (current)
		{
			var drawer = current.GetComponent<NitroCellDrawerBridge>();
			if (drawer && drawer.gameObject.activeSelf)
			{
				return;
			}
		}

		if (tex == null)
		{
			return;
		}
		if (dummies.Count <= 0)
		{
			return;
		}

		current = null;
		// The first drawer, in the dictionary's enumeration order, that accepts the texture
		// becomes current, and every other drawer is cleared.
		foreach (var dummy in dummies)
		{
			var drawer = dummy.Value.GetComponent<NitroCellDrawerBridge>();
			if (drawer != null)
			{
				if (!current && drawer.SetTexture(tex))
				{
					current = dummy.Value;
				}
				else
				{
					drawer.Clear();
				}
			}
		}
	}

	public GameObject AddDrawer(GameObject go, GameObject goDrawer = null)
	{
		var key = ToKey(go);

		// Dictionary.Add throws ArgumentException if the same object is added twice, and this
		// happens before any drawer object is created.
		dummies.Add(key, go);
		if (goDrawer == null)
		{
			goDrawer = new GameObject();
		}

		goDrawer.transform.parent = gameObject.transform;
		goDrawer.name = go.name;

		drawers.Add(key, goDrawer);
		return goDrawer;
	}

	public NitroCellDrawer GetDrawerFromGameObject(GameObject go)
	{
		// This throws KeyNotFoundException for an object that was never added or was already
		// deleted.
		return drawers[ToKey(go)].GetComponent<NitroCellDrawer>();
	}
	
	public void DeleteFromGameObject(GameObject go)
	{
		var key = ToKey(go);
		drawers.Remove(key);
		dummies.Remove(key);

		if (current == go)
		{
			current = null;
		}
	}

	string ToKey(GameObject go)
	{
		return go.name + "_" + go.GetInstanceID();
	}

}
