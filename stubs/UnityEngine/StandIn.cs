// Stand-in for the Unity player and the device (not rebuilt): the host's side of the engine
// stand-in. Tests and the start drive frames, input and lifecycle through it and read what the
// device was asked to do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class StandIn
	{
		static bool s_backPending;

		public static List<string> SoundsPlayed { get; private set; } = new List<string>();
		public static int Vibrations { get; set; }
		public static bool QuitRequested { get; set; }

		// Fired with the scene's name each time a scene load completes.
		public static event Action<string> SceneLoaded;

		// No objects, time 0; the app's files, cache and StreamingAssets folders under the given folder.
		public static void Reset(string folder)
		{
			World.Reset();
			Scheduler.Reset();
			SceneManager.Reset();
			Resources.Reset();
			Time.s_time = 0;
			Time.s_frameCount = 0;
			Application.targetFrameRate = -1;
			Application.ClearLogHandlers();
			Application.s_persistentDataPath = Path.Combine(folder, "files");
			Application.s_temporaryCachePath = Path.Combine(folder, "cache");
			Application.s_streamingAssetsPath = Path.Combine(folder, "StreamingAssets");
			Directory.CreateDirectory(Application.s_persistentDataPath);
			Directory.CreateDirectory(Application.s_temporaryCachePath);
			UnityEngine.Screen.s_width = 1280;
			UnityEngine.Screen.s_height = 720;
			Input.Reset();
			RenderTexture.active = null;
			s_backPending = false;
			SoundsPlayed = new List<string>();
			Vibrations = 0;
			QuitRequested = false;
			SceneLoaded = null;
		}

		public static void Screen(int width, int height)
		{
			UnityEngine.Screen.s_width = width;
			UnityEngine.Screen.s_height = height;
		}

		// The build list, in build index order.
		public static void Scenes(params string[] names)
		{
			SceneManager.s_buildList = names.ToList();
		}

		// A prefab at Resources/<path>, as the Unity project holds it: an asset, out of the scene.
		public static void Prefab(string path, GameObject prefab)
		{
			foreach (GameObject go in World.Tree(prefab)) World.Objects.Remove(go);
			Resources.s_prefabs[path] = prefab;
		}

		// Screen position in pixels, origin bottom-left as the engine gives it.
		public static void Touch(float x, float y, bool down)
		{
			Input.s_position = new Vector2(x, y);
			Input.s_down = down;
		}

		// The back key is down for the next frame only.
		public static void Back()
		{
			s_backPending = true;
		}

		public static void Frame(int count = 1)
		{
			for (int i = 0; i < count; i++) OneFrame();
		}

		static void OneFrame()
		{
			Time.s_frameCount++;
			Time.s_time += Time.deltaTime;
			Input.s_back = s_backPending;
			s_backPending = false;

			SceneManager.RunPendingLoads();

			// Start once, for every script that runs; scripts made by a Start get theirs too.
			bool started = true;
			while (started)
			{
				started = false;
				foreach (MonoBehaviour mb in World.Behaviours())
				{
					if (mb.m_started || !World.Runs(mb)) continue;
					mb.m_started = true;
					started = true;
					World.Message(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in World.Behaviours())
				if (mb.m_started && World.Runs(mb)) World.Message(mb, "Update");
			Scheduler.Step();
			foreach (MonoBehaviour mb in World.Behaviours())
				if (mb.m_started && World.Runs(mb)) World.Message(mb, "LateUpdate");
			Camera.RenderAll();
			World.RunDestroys();
			Input.s_back = false;
		}

		public static void Quit()
		{
			Send("OnApplicationQuit", null, false);
		}

		public static void Pause(bool paused)
		{
			Send("OnApplicationPause", paused, true);
		}

		public static void Focus(bool focused)
		{
			Send("OnApplicationFocus", focused, true);
		}

		static void Send(string message, object arg, bool withArg)
		{
			foreach (MonoBehaviour mb in World.Behaviours())
				if (!mb.m_destroyed && mb.gameObject.activeInHierarchy) World.Invoke(mb, message, arg, withArg);
		}

		internal static void RaiseSceneLoaded(string name)
		{
			if (SceneLoaded != null) SceneLoaded(name);
		}
	}
}
