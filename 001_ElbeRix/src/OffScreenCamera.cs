/*
 * After this camera renders, passes the active render texture to OnPostRenderDelegate, but only
 * when a delegate is set and Camera has a target texture.
 */
using UnityEngine;
using System;

public class OffScreenCamera : MonoBehaviour
{
	public Camera Camera = null;
	public System.Action<Texture> OnPostRenderDelegate = null;

	void OnPostRender()
	{
		if (OnPostRenderDelegate != null)
		{
			if (Camera.targetTexture != null)
			{
				OnPostRenderDelegate(RenderTexture.active);
			}
		}
	}
}
