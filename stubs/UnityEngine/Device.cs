// Stand-in for the Unity engine's device and player classes (not rebuilt): Time, Application,
// Screen, SystemInfo, Input, Handheld and Debug, with the device's side set by StandIn.
using System;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum ScreenOrientation { AutoRotation = 5 }

	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public enum KeyCode { Escape = 27 }

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static partial class Time
	{
		internal static double s_time;
		internal static int s_frameCount;

		public static float deltaTime
		{
			// Derived from the target rate, not measured: 1/60 by default, 1/30 at a target of 30,
			// whereas Unity's deltaTime is the time the last frame took.
			get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); }
		}
	}

	public static partial class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		internal static string s_persistentDataPath = "";
		internal static string s_temporaryCachePath = "";

		public static int targetFrameRate { get; set; } = -1;
		public static string persistentDataPath { get { return s_persistentDataPath; } }
		public static string temporaryCachePath { get { return s_temporaryCachePath; } }
		internal static string s_streamingAssetsPath = "";
		public static string streamingAssetsPath { get { return s_streamingAssetsPath; } }
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Always reports a local network, where Unity reports the device's actual connection.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		// The player is not stopped: the request is recorded for the host.
		public static void Quit() { StandIn.QuitRequested = true; }

		internal static void Log(string condition, string stackTrace, LogType type)
		{
			if (logMessageReceived != null) logMessageReceived(condition, stackTrace, type);
		}

		internal static void ClearLogHandlers() { logMessageReceived = null; }
	}

	public static partial class Screen
	{
		internal static int s_width = 1280;
		internal static int s_height = 720;

		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
		public static Resolution currentResolution { get { return new Resolution { width = s_width, height = s_height }; } }
		public static ScreenOrientation orientation { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
	}

	public static partial class SystemInfo
	{
		/// <summary>
		/// A fixed model name, where Unity reports the device's own.
		/// </summary>
		public static string deviceModel { get { return "StandIn Android Device"; } }
		public static bool supportsVibration { get { return true; } }
	}

	public static partial class Handheld
	{
		public static void Vibrate() { StandIn.Vibrations++; }
	}

	public static partial class Input
	{
		internal static Vector2 s_position;
		internal static bool s_down, s_back;

		public static bool multiTouchEnabled { get; set; }
		public static Vector3 mousePosition { get { return new Vector3(s_position.x, s_position.y, 0f); } }

		// The first touch acts as mouse button 0, as on the device.
		public static bool GetMouseButton(int button) { return button == 0 && s_down; }

		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && s_back; }

		internal static void Reset()
		{
			s_position = Vector2.zero;
			s_down = s_back = false;
		}
	}

	public static partial class Debug
	{
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		/// <summary>
		/// The context is ignored here; Unity uses it to point at the object in the editor.
		/// </summary>
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine(exception);
			Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
		}

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			if (type == LogType.Log) Console.WriteLine(text);
			else Console.Error.WriteLine(type + ": " + text);
			Application.Log(text, "", type);
		}
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0 }

	public enum BlendMode { One = 1, OneMinusSrcAlpha = 10 }

	// The player's own splash: the stand-in has none, so it is finished from the start.
	public static partial class SplashScreen
	{
		public static bool isFinished { get { return true; } }
	}
}
