// Stand-in for the Unity engine's asset classes (not rebuilt): Resources reads the text assets the
// build copies beside the program; art comes back as a blank placeholder, prefabs as null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public partial class TextAsset : Object
	{
		readonly byte[] m_bytes;

		public TextAsset() : this("") { }

		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text); }

		internal TextAsset(byte[] bytes) { m_bytes = bytes; }

		public string text
		{
			get
			{
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}

		public byte[] bytes { get { return (byte[])m_bytes.Clone(); } }

		public override string ToString() { return text; }
	}

	public sealed partial class AudioClip : Object { }

	public static partial class Resources
	{
		static readonly string[] s_textExtensions = { ".txt", ".bytes", ".json", ".csv", ".xml", ".html", ".htm", ".yaml" };

		static Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		internal static void Reset() { s_loaded = new Dictionary<string, Object>(); }

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		// The same asset object each time, as the engine gives it.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object asset;
			if (s_loaded.TryGetValue(key, out asset) && asset) return asset;
			asset = LoadNew(path, systemTypeInstance);
			if (asset != null) s_loaded[key] = asset;
			return asset;
		}

		static Object LoadNew(string path, Type systemTypeInstance)
		{
			string file = Find(path);
			if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			if (systemTypeInstance == typeof(Sprite) || systemTypeInstance == typeof(Material) || systemTypeInstance == typeof(Texture)
				|| systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(AudioClip) || systemTypeInstance == typeof(Shader))
			{
				var art = systemTypeInstance == typeof(Material) ? new Material((Shader)null)
					: systemTypeInstance == typeof(Texture) || systemTypeInstance == typeof(Texture2D) ? new Texture2D(4, 4)
					: (Object)Activator.CreateInstance(systemTypeInstance, true);
				art.name = Path.GetFileName(path);
				return art;
			}
			return null;
		}

		// A text asset at Resources/<path> with one of the text extensions.
		static string Find(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			string stem = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir)
				.Where(f => Path.GetFileNameWithoutExtension(f) == stem && s_textExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
				.OrderBy(f => f, StringComparer.Ordinal)
				.FirstOrDefault();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			var op = new AsyncOperation();
			op.Finish();
			return op;
		}
	}

	public partial class AssetBundle : Object
	{
		readonly string m_path;

		AssetBundle(string path) { m_path = path; }

		// A bundle is a file under StreamingAssets; the stand-in keeps no content in it, so its
		// assets come back as blank placeholders named by their path.
		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path)) return null;
			return new AssetBundle(path) { name = Path.GetFileName(path) };
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return (T)Resources.Load(name, typeof(T));
		}
	}

	public partial class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		bool paused;

		// What is played is recorded for the host.
		public void Play()
		{
			if (clip == null) return;
			isPlaying = true;
			paused = false;
			StandIn.SoundsPlayed.Add(clip.name);
		}

		// Only a paused source plays on; a stopped one stays stopped.
		public void Pause() { if (isPlaying) { paused = true; isPlaying = false; } }
		public void UnPause() { isPlaying = paused; paused = false; }
		public void Stop() { isPlaying = false; paused = false; }
	}

	public sealed partial class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
	}
}
