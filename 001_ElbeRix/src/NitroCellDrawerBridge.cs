/*
 * Shows a texture on a quad built in this object's mesh, using a material made from the
 * "Custom/Texture Transparent" shader. Init sets up the renderer and the material and records the
 * engine type. After that, SetTexture builds a quad sized to the first texture it gets and keeps
 * that texture until Clear. Dispose frees the mesh and material, unregisters the object from the
 * off-screen renderer for its engine type and destroys the object.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class NitroCellDrawerBridge : MonoBehaviour
{
	MeshFilter m_meshFilter;
	Material m_material;

	/// <summary>
	/// These two triangles share vertices 1 and 2 and index the four corners in the same order as
	/// uvs, so each uv lands on the matching corner.
	/// </summary>
	private readonly int[] Triangles = { 0, 1, 2, 1, 3, 2 };

	private readonly Vector2[] uvs = new Vector2[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 0), new Vector2(1, 1), };
	Vector3[] vertices = new Vector3[]{
			new Vector3(0, 0, 0),
			new Vector3(0, 0, 0),
			new Vector3(0, 0, 0),
			new Vector3(0, 0, 0) };

	/// <summary>
	/// This reads m_material, so it throws until Init has created the material.
	/// </summary>
	public Shader CurrentShader { get { return m_material.shader; } }

	NitroGraphic2D.EngineType type;
	public void Init(NitroGraphic2D.EngineType type)
	{
		var renderer = GetComponent<MeshRenderer>();
		renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		renderer.receiveShadows = false;
		InitMaterial();
		gameObject.transform.localPosition = new Vector3(512, -384, 0);
		this.type = type;
	}

	void InitMaterial()
	{
		// Once the filter is cached, a second call returns early, so repeated Init calls never
		// make another material.
		if (m_meshFilter != null)
		{
			return;
		}

		m_meshFilter = GetComponent<MeshFilter>();
		if (m_material != null)
		{
			return;
		}

		m_material = new Material(UnityEngine.Shader.Find("Custom/Texture Transparent"));
		m_material.mainTexture = null;
		GetComponent<MeshRenderer>().material = m_material;
	}

	public bool SetTexture(Texture tex)
	{
		if (m_material == null)
		{
			return false;
		}
		if (!gameObject.activeSelf)
		{
			return false;
		}
		// A texture that is already set wins. Later textures are accepted, but the mesh is not
		// rebuilt until Clear removes the current one.
		if (m_material.mainTexture != null)
		{
			return true;
		}

		var mesh = m_meshFilter.mesh;
		mesh.Clear(false);

		float w, h;
		// The quad is centred on the object with one unit per texel, so a 256x192 texture gives
		// corners at ±128, ±96.
		w = tex.width / 2f;
		h = tex.height / 2f;
		vertices[0] = new Vector3(-w, -h, 0);
		vertices[1] = new Vector3(-w, h, 0);
		vertices[2] = new Vector3(w, -h, 0);
		vertices[3] = new Vector3(w, h, 0);

		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.triangles = Triangles;

		m_material.mainTexture = tex;
		return true;
	}

	public void Clear()
	{
		if (null != m_material)
		{
			m_material.mainTexture = null;
		}

		if (null != m_meshFilter)
		{
			var mesh = m_meshFilter.mesh;
			mesh.Clear(false);
		}
	}

	public void Dispose()
	{
		Clear();
		// The material and the filter's mesh copy are this drawer's own; they outlive the object.
		if (null != m_meshFilter) Destroy(m_meshFilter.mesh);
		Destroy(m_material);
		m_meshFilter = null;
		m_material = null;

		// This relies on type having been set by Init, and the manager's SharedInstance must exist
		// at this point.
		var renderer = OffScreenRendererManager.SharedInstance.GetRendererFromEngine(type);
		renderer.DeleteFromGameObject(this.gameObject);

		Destroy(this.gameObject);
	}


	public void SetPos(Vector3 pos)
	{
	}

	public void SetPriority(float z)
	{
		// Only z changes here; x and y keep the position set in Init.
		var pos = gameObject.transform.localPosition;
		pos.z = z;
		gameObject.transform.localPosition = pos;
	}

	public void SetShader(Shader shader)
	{
		m_material.shader = shader;
	}

	public void SetFloat(string propertyName, float value)
	{
		m_material.SetFloat(propertyName, value);
	}
}
