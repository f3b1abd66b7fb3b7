// Stand-in for the Unity engine's scene manager (not rebuilt): scenes come from the build list
// StandIn.Scenes gives and hold nothing; a load completes at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal string m_name;

		public string name { get { return m_name; } }
	}

	public static partial class SceneManager
	{
		class PendingLoad
		{
			public int Index;
			public LoadSceneMode Mode;
			public AsyncOperation Operation;
		}

		internal static List<string> s_buildList = new List<string>();
		static Scene s_active = new Scene { m_name = "" };
		static List<PendingLoad> s_pending = new List<PendingLoad>();

		internal static void Reset()
		{
			s_buildList = new List<string>();
			s_active = new Scene { m_name = "" };
			s_pending = new List<PendingLoad>();
		}

		public static Scene GetActiveScene() { return s_active; }

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			Queue(sceneBuildIndex, mode);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			return Queue(sceneBuildIndex, mode);
		}

		static AsyncOperation Queue(int index, LoadSceneMode mode)
		{
			if (index < 0 || index >= s_buildList.Count)
			{
				Debug.LogError("No scene " + index + " in the build list.");
				return null;
			}
			var load = new PendingLoad { Index = index, Mode = mode, Operation = new AsyncOperation() };
			s_pending.Add(load);
			return load.Operation;
		}

		// A single load drops every root object not kept by DontDestroyOnLoad; the scene adds none.
		internal static void RunPendingLoads()
		{
			var loads = s_pending;
			s_pending = new List<PendingLoad>();
			foreach (PendingLoad load in loads)
			{
				var scene = new Scene { m_name = s_buildList[load.Index] };
				if (load.Mode == LoadSceneMode.Single)
				{
					foreach (GameObject go in World.Objects.ToArray())
						if (!go.m_destroyed && go.transform.parent == null && !go.m_keepOnLoad) World.DestroyNow(go);
					s_active = scene;
				}
				StandIn.RaiseSceneLoaded(scene.name);
				load.Operation.Finish();
			}
		}
	}
}
