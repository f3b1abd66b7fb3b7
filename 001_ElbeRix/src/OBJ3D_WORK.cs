using UnityEngine;

/// <summary>
/// A 3D object: its model and where it stands. pos and angle (degrees) take Graphics' fixed-point
/// values; setting one moves the model.
/// </summary>
public class OBJ3D_WORK
{
	public GameObject mesh;

	public Vector3 pos
	{
		set { mesh.transform.localPosition = value; }
	}

	public Vector3 scale
	{
		set { mesh.transform.localScale = value; }
	}

	public Vector3 angle
	{
		set { mesh.transform.localEulerAngles = value; }
	}
}
