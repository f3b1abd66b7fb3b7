// Stand-in for the Unity engine's rendering classes (not rebuilt): cameras, renderers, meshes,
// materials and textures keep the values set on them; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Color = 2, SolidColor = 2 }

	public partial class Camera : Behaviour
	{
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; }
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; }
		public Color backgroundColor { get; set; }
		public RenderTexture targetTexture { get; set; }
		public bool useOcclusionCulling { get; set; }

		static Camera[] Enabled()
		{
			return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray();
		}

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get { return Enabled().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
		}

		// World point to pixels (origin bottom-left); z is the distance in front of the camera. The
		// project asks this of its orthographic main camera only, which draws to the screen unrotated.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = position - transform.position;
			float w = rect.width * Screen.width, h = rect.height * Screen.height;
			float halfW = orthographicSize * w / h;
			return new Vector3(rect.x * Screen.width + (p.x / halfW + 1f) / 2f * w, rect.y * Screen.height + (p.y / orthographicSize + 1f) / 2f * h, p.z);
		}

		// The camera's part of a frame: no drawing, but the scripts on a camera get OnPostRender with
		// its target texture active, cameras in depth order.
		internal static void RenderAll()
		{
			foreach (Camera cam in Enabled().OrderBy(c => c.depth))
			{
				RenderTexture.active = cam.targetTexture;
				foreach (Component c in cam.gameObject.m_components.ToArray())
				{
					var mb = c as MonoBehaviour;
					if (mb != null && World.Runs(mb)) World.Message(mb, "OnPostRender");
				}
				RenderTexture.active = null;
			}
		}
	}

	public partial class Renderer : Component
	{
		Material[] m_shared = new Material[0];
		[NonSerialized] bool m_instanced;

		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
		public bool receiveShadows { get; set; }
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; }

		public Material sharedMaterial
		{
			get { return m_shared.Length > 0 ? m_shared[0] : null; }
			set { m_shared = new[] { value }; m_instanced = false; }
		}

		// As the engine does: reading material gives this renderer its own copy of the shared one.
		public Material material
		{
			get
			{
				Instance();
				return sharedMaterial;
			}
			set { sharedMaterial = value; m_instanced = true; }
		}

		void Instance()
		{
			if (m_instanced) return;
			m_shared = m_shared.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
			m_instanced = true;
		}
	}

	public partial class MeshRenderer : Renderer { }

	public partial class MeshFilter : Component
	{
		Mesh m_mesh;
		[NonSerialized] bool m_instanced;

		// As the engine does: gives this filter its own mesh (a new one when there is none).
		public Mesh mesh
		{
			get
			{
				if (!m_instanced)
				{
					m_mesh = m_mesh == null ? new Mesh() : m_mesh.Copy();
					m_instanced = true;
				}
				return m_mesh;
			}
		}
	}

	public sealed partial class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];
		Vector2[] m_uv = new Vector2[0];
		int[] m_triangles = new int[0];

		public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])m_triangles.Clone(); } set { m_triangles = (int[])value.Clone(); } }

		public void Clear(bool keepVertexLayout)
		{
			m_vertices = new Vector3[0];
			m_uv = new Vector2[0];
			m_triangles = new int[0];
		}

		internal Mesh Copy()
		{
			return new Mesh { name = name, m_vertices = m_vertices, m_uv = m_uv, m_triangles = m_triangles };
		}
	}

	public sealed partial class Shader : Object
	{
		// Any shader name is found: the stand-in draws nothing with it.
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}

	public partial class Material : Object
	{
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			m_floats = new Dictionary<string, float>(source.m_floats);
		}

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }

		public void SetFloat(string name, float value) { m_floats[name] = value; }
		public float GetFloat(string name) { float v; return m_floats.TryGetValue(name, out v) ? v : 0f; }
	}

	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public partial class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public sealed partial class Texture2D : Texture
	{
		static Texture2D s_white;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public static Texture2D whiteTexture
		{
			get
			{
				if (s_white == null) s_white = new Texture2D(4, 4);
				return s_white;
			}
		}
	}

	public partial class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		// The texture the camera that is rendering draws into.
		public static RenderTexture active { get; set; }
	}

	public sealed partial class Sprite : Object { }
}
