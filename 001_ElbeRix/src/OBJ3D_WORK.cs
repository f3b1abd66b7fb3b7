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
		get { return mesh.transform.localPosition; }
		set { mesh.transform.localPosition = value; }
	}

	public Vector3 scale
	{
		get { return mesh.transform.localScale; }
		set { mesh.transform.localScale = value; }
	}

	public Vector3 angle
	{
		get { return mesh.transform.localEulerAngles; }
		set { mesh.transform.localEulerAngles = value; }
	}
}
