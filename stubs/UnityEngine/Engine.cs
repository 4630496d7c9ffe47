// Stand-in for the Unity engine (UnityEngine): the frame loop, scene loading, time, screen, input,
// random numbers, the console and PlayerPrefs. Not the engine; the host (example/) registers the
// scene loaders, sets the platform, screen and input, and runs the frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, IPhonePlayer, Android }

	public static class Application
	{
		private static readonly Dictionary<string, Action> loaders = new Dictionary<string, Action>();
		private static string pendingLevel;
		internal static bool loading;

		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName { get; private set; }

		/// <summary>For the host: the code that builds the scene of that name.</summary>
		public static void SetLevelLoader(string name, Action loader) { loaders[name] = loader; }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) { pendingLevel = name; }

		/// <summary>For the host: one frame of the given length.</summary>
		public static void RunFrame(float deltaTime)
		{
			Time.frameCount++;
			Time.time += deltaTime;
			Time.deltaTime = deltaTime;
			for (bool again = true; again; )
			{
				again = false;
				foreach (MonoBehaviour b in Running())
				{
					if (b.started) continue;
					b.started = again = true;
					b.Call("Start", null);
				}
			}
			Send("Update");
			MonoBehaviour.RunDue();
			for (Time.fixedAccumulated += deltaTime; Time.fixedAccumulated >= Time.fixedDeltaTime; Time.fixedAccumulated -= Time.fixedDeltaTime)
			{
				Time.deltaTime = Time.fixedDeltaTime;
				Send("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = deltaTime;
			Send("LateUpdate");
			Renderer.CheckVisibility();
			Input.EndFrame();
			if (pendingLevel != null) Load();
		}

		private static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> running = new List<MonoBehaviour>();
			foreach (Behaviour b in Behaviour.all)
			{
				if (b.running && b is MonoBehaviour) running.Add((MonoBehaviour)b);
			}
			return running;
		}

		private static void Send(string message)
		{
			foreach (MonoBehaviour b in Running())
			{
				if (b.running && b.started) b.Call(message, null);
			}
		}

		/// <summary>Every object not kept by DontDestroyOnLoad is destroyed, then the loader builds the
		/// next scene (an empty one for a name without a loader), and its objects wake.</summary>
		private static void Load()
		{
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in GameObject.live.ToArray())
			{
				if (go.transform.parent == null && !go.keep) Object.Destroy(go);
			}
			loadedLevelName = name;
			Action loader;
			loading = true;
			try
			{
				if (loaders.TryGetValue(name, out loader)) loader();
			}
			finally
			{
				loading = false;
			}
			foreach (Behaviour b in Behaviour.all.ToArray()) b.Refresh();
		}

		/// <summary>For the host: ends the program's run, destroying every object, kept ones too, and
		/// putting time and input back to their start.</summary>
		public static void Quit()
		{
			foreach (GameObject go in GameObject.live.ToArray())
			{
				if (go.transform.parent == null) Object.Destroy(go);
			}
			pendingLevel = null;
			loadedLevelName = null;
			Time.time = Time.deltaTime = Time.fixedAccumulated = 0;
			Time.frameCount = 0;
			Input.acceleration = Vector3.zero;
			Input.touches.Clear();
			AudioListener.pause = false;
		}
	}

	public static class Time
	{
		internal static float fixedAccumulated;

		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly List<Touch> touches = new List<Touch>();

		/// <summary>Set by the host: the device's tilt.</summary>
		public static Vector3 acceleration;

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index) { return touches[index]; }

		/// <summary>For the host: a finger goes down; it reads Began this frame, Stationary after.</summary>
		public static void Press(Vector2 position)
		{
			touches.Add(new Touch { position = position, phase = TouchPhase.Began });
		}

		/// <summary>For the host: every finger lifts; they read Ended for one frame.</summary>
		public static void Release()
		{
			for (int i = 0; i < touches.Count; i++)
			{
				Touch t = touches[i];
				t.phase = TouchPhase.Ended;
				touches[i] = t;
			}
		}

		internal static void EndFrame()
		{
			touches.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < touches.Count; i++)
			{
				Touch t = touches[i];
				t.phase = TouchPhase.Stationary;
				touches[i] = t;
			}
		}
	}

	public static class Random
	{
		private static System.Random generator = new System.Random(0);

		/// <summary>Setting the seed makes the run repeat.</summary>
		public static int seed { set { generator = new System.Random(value); } }

		public static float value { get { return (float)generator.NextDouble(); } }

		/// <summary>The maximum is excluded.</summary>
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }

		/// <summary>The maximum is included.</summary>
		public static float Range(float min, float max) { return min + (max - min) * (float)(generator.Next(0, 1000001) / 1000000.0); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
	}

	/// <summary>Kept in a plain text file, one "key=value" a line, whose path the host sets.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;
		private static string path = "PlayerPrefs.txt";

		public static string FilePath
		{
			get { return path; }
			set { path = value; values = null; }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(path))
					{
						foreach (string line in File.ReadAllLines(path))
						{
							int eq = line.IndexOf('=');
							if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(path, lines);
		}
	}
}
