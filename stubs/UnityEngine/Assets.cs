// Stand-in for the Unity engine's asset classes (not rebuilt): Resources reads the text assets the
// build copies beside the program; art comes back as a blank placeholder, prefabs as the host put them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public partial class TextAsset : Object
	{
		internal TextAsset(string text) { this.text = text; }

		public string text { get; }
	}

	public sealed partial class AudioClip : Object { }

	public static partial class Resources
	{
		static readonly string[] s_textExtensions = { ".txt", ".bytes" };

		static Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();
		internal static Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		internal static void Reset()
		{
			s_loaded = new Dictionary<string, Object>();
			s_prefabs = new Dictionary<string, GameObject>();
		}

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
			GameObject prefab;
			if (s_prefabs.TryGetValue(path, out prefab) && systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
				return prefab;
			string file = Find(path);
			if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			if (systemTypeInstance == typeof(Sprite) || systemTypeInstance == typeof(Material)
				|| systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(AudioClip))
			{
				var art = systemTypeInstance == typeof(Material) ? new Material((Shader)null)
					: systemTypeInstance == typeof(Texture2D) ? new Texture2D(4, 4)
					: (Object)Activator.CreateInstance(systemTypeInstance, true);
				art.name = Path.GetFileName(path);
				return art;
			}
			return null;
		}

		// A text asset at Resources/<path> with one of the text extensions.
		static string Find(string path)
		{
			return s_textExtensions.Select(ext => Path.Combine(Root, path + ext)).FirstOrDefault(File.Exists);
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
		AssetBundle() { }

		// A bundle is a file under StreamingAssets; the stand-in keeps no content in it, so its
		// assets come back as blank placeholders named by their path.
		public static AssetBundle LoadFromFile(string path)
		{
			return File.Exists(path) ? new AssetBundle() : null;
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

		// Only a paused source plays on; a playing one keeps playing, a stopped one stays stopped.
		public void Pause() { if (isPlaying) { paused = true; isPlaying = false; } }
		public void UnPause() { if (paused) isPlaying = true; paused = false; }
		public void Stop() { isPlaying = false; paused = false; }
	}

	public sealed partial class Animation : Behaviour { }
}
