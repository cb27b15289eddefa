// Stand-in for the Unity engine's services (time, application, camera, renderer, collider, audio,
// player prefs, input, screen, social user, debug log): plain bookkeeping that lets the game's
// scripts run without the engine. Nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime;
		public static float time;
		public static int frameCount;
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int targetFrameRate;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>The scene changes at the end of the current frame, as in the engine.</summary>
		public static void LoadLevel(string name) { EngineHost.pendingScene = name; }
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor = Color.black;
		public float orthographicSize = 8f;
		public float aspect = 9f / 16f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		internal bool Sees(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return Math.Abs(d.x) <= orthographicSize * aspect && Math.Abs(d.y) <= orthographicSize;
		}
	}

	public class Renderer : Behaviour
	{
		/// <summary>True while the object is shown and inside the main camera's view.</summary>
		public bool isVisible
		{
			get
			{
				Camera cam = Camera.main;
				return enabled && gameObject.activeInHierarchy && cam != null && cam.Sees(transform.position);
			}
		}
	}

	/// <summary>A sphere; EngineHost sends OnTriggerEnter when two start to overlap.</summary>
	public class Collider : Behaviour
	{
		public float radius = 0.5f;
	}

	public class AudioClip : Object { }
	public class Sprite : Object { }

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Kept in memory for the life of the process.</summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key, int def = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : def; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key, string def = "") { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : def; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>The host sets the touches that are down.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 1136;
	}

	public static class Social
	{
		public class LocalUser
		{
			public bool authenticated { get; set; }
			public string userName { get; set; }
		}

		public static LocalUser localUser = new LocalUser { userName = "Player" };
	}

	public static class Handheld
	{
		public static void Vibrate() { }
	}

	/// <summary>Writes to standard output and keeps the lines for whoever reads them.</summary>
	public static class Debug
	{
		public static readonly List<string> lines = new List<string>();
		public static bool echo = true;

		public static void Log(object message)
		{
			string line = message == null ? "Null" : message.ToString();
			lines.Add(line);
			if (echo) Console.WriteLine(line);
		}

		public static void LogError(object message) { Log(message); }
	}

	public static class Gizmos
	{
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
