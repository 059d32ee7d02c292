// Stand-in for the Unity engine's static services (UnityEngine: Time, Input, Screen, Application,
// Resources, PlayerPrefs, SystemInfo, Debug, LayerMask, AndroidJNIHelper). The host sets what a
// phone would: touches, keys, the scene loader, the assets and the preferences file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; internal set; }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		static bool held, down, up;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		/// <summary>Host: the finger touches the screen at this pixel position.</summary>
		public static void Press(Vector3 screenPosition)
		{
			mousePosition = screenPosition;
			down = !held;
			held = true;
		}

		/// <summary>Host: the held finger moves.</summary>
		public static void Move(Vector3 screenPosition)
		{
			mousePosition = screenPosition;
		}

		/// <summary>Host: the finger leaves the screen.</summary>
		public static void Release()
		{
			up = held;
			held = false;
		}

		/// <summary>Host: a key (the phone's back key is Escape) is held or let go.</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed) {
				if (keys.Add(key)) {
					keysDown.Add(key);
				}
			}
			else {
				keys.Remove(key);
			}
		}

		internal static void EndFrame()
		{
			down = false;
			up = false;
			keysDown.Clear();
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
	}

	public enum RuntimePlatform
	{
		WindowsEditor,
		Android,
		IPhonePlayer
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string loadedLevelName { get; internal set; }
		public static bool quitRequested { get; internal set; }
		// The host prints or opens what the game asks to open.
		public static Action<string> urlOpened = url => Console.WriteLine("[OpenURL] " + url);

		// As in Unity, the scene is built at the end of the current frame.
		public static void LoadLevel(string name)
		{
			Engine.pendingScene = name;
		}

		public static void Quit()
		{
			quitRequested = true;
		}

		public static void OpenURL(string url)
		{
			urlOpened(url);
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>Host: registers an asset under its Resources path.</summary>
		public static void Add(string path, Object asset)
		{
			assets[path] = asset;
		}

		public static Object Load(string path)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) ? asset : null;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		/// <summary>Host: keeps the preferences in this file, so the next run reads them. Without it they stay in memory.</summary>
		public static void UseFile(string path)
		{
			file = path;
			values.Clear();
			if (File.Exists(path)) {
				foreach (string line in File.ReadAllLines(path)) {
					int tab = line.IndexOf('\t');
					if (tab > 0) {
						values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				}
			}
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static string GetString(string key) { return GetString(key, string.Empty); }

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value) { values[key] = value; Save(); }
		public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void DeleteKey(string key) { values.Remove(key); Save(); }
		public static void DeleteAll() { values.Clear(); Save(); }

		public static void Save()
		{
			if (file == null) {
				return;
			}
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values) {
				lines.Add(Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(pair.Value));
			}
			File.WriteAllLines(file, lines);
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Environment.MachineName + "-" + Environment.UserName; } }
	}

	public static class Debug
	{
		public static bool echo = true;
		// Errors and exceptions the scripts caused; tests read it to see that a job ran clean.
		public static readonly List<string> errors = new List<string>();

		public static void Log(object message)
		{
			if (echo) {
				Console.WriteLine(message);
			}
		}

		public static void LogWarning(object message) { Log(message); }

		public static void LogError(object message)
		{
			errors.Add(message + string.Empty);
			Log("[error] " + message);
		}

		public static void LogException(Exception exception)
		{
			errors.Add(exception.ToString());
			Log("[exception] " + exception);
		}
	}

	public struct LayerMask
	{
		// Unity's built-in layers; the host names the game's own from 8 on.
		public static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
		}
	}

	public static class AndroidJNIHelper
	{
		public static bool debug;
	}
}
