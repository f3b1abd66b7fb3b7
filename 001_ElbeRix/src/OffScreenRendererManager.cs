/*
 * Stores the last instance to run Awake as SharedInstance, and picks a renderer by using the
 * engine type's integer value as an index into the Renderer array.
 */
using UnityEngine;

public class OffScreenRendererManager : MonoBehaviour
{
	public OffScreenRenderer[] Renderer;

	public static OffScreenRendererManager SharedInstance { get; private set; }

	void Awake()
	{
		SharedInstance = this;
	}

	public OffScreenRenderer GetRendererFromEngine(NitroGraphic2D.EngineType type)
	{
		return Renderer[(int)type];
	}
}
