// Engine stand-in: time, input, application, preferences and the other static services the game's
// scripts call, fed by the host through EngineHost.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode { None, Space, Escape, UpArrow, DownArrow, K }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum RuntimePlatform
	{
		LinuxPlayer, WindowsPlayer, OSXPlayer, OSXDashboardPlayer, OSXWebPlayer, WindowsWebPlayer, Android,
		IPhonePlayer, WP8Player, BlackBerryPlayer, FlashPlayer, MetroPlayerARM, MetroPlayerX64, MetroPlayerX86
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime = 1 / 60f;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		internal static Touch[] current = new Touch[0];
		static float vertical;

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(string key) { return down.Contains(keyCode(key)); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		/// <summary>
		/// Only "Jump" answers here, mapped to Space; any other button name gives false, where
		/// Unity throws for a button not defined in its input settings.
		/// </summary>
		public static bool GetButton(string button) { return button == "Jump" && held.Contains(KeyCode.Space); }

		internal static KeyCode keyCode(string key)
		{
			KeyCode k;
			// An unknown key name gives None here, so GetKeyDown returns false, unlike Unity,
			// which throws.
			return Enum.TryParse(key, true, out k) ? k : KeyCode.None;
		}

		public static float GetAxisRaw(string axis)
		{
			if (axis != "Vertical") return 0;
			return held.Contains(KeyCode.UpArrow) ? 1 : held.Contains(KeyCode.DownArrow) ? -1 : 0;
		}

		// The smoothed axis moves towards the raw one at 3 units a second.
		public static float GetAxis(string axis) { return axis == "Vertical" ? vertical : 0; }

		internal static void smooth()
		{
			float raw = GetAxisRaw("Vertical"), step = 3 * Time.deltaTime;
			vertical = Math.Abs(raw - vertical) <= step ? raw : vertical + Math.Sign(raw - vertical) * step;
		}

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.print(message == null ? "Null" : message.ToString()); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				using (var sha = System.Security.Cryptography.SHA1.Create())
					return BitConverter.ToString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).Replace("-", "").ToLower();
			}
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Preferences live only in memory here; unlike Unity, nothing is saved to disk.
		/// </summary>
		internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

		static object get(string key, object defaultValue)
		{
			lock (values) return values.ContainsKey(key) ? values[key] : defaultValue;
		}

		static void set(string key, object value) { lock (values) values[key] = value; }

		public static int GetInt(string key, int defaultValue = 0) { object v = get(key, defaultValue); return v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { set(key, value); }
		public static string GetString(string key, string defaultValue = "") { return get(key, defaultValue) as string ?? defaultValue; }
		public static void SetString(string key, string value) { set(key, value); }
		public static void DeleteAll() { lock (values) values.Clear(); }
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		internal static string pendingLevel;

		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(string name)
		{
			EngineHost.print("LoadLevel " + name);
			pendingLevel = name;
		}

		/// <summary>
		/// Only logs the address; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.print("OpenURL " + url); }

		public static void Quit()
		{
			EngineHost.print("Quit");
			EngineHost.quit = true;
		}

		// The capture is a blank placeholder image of the asked size.
		public static void CaptureScreenshot(string filename, int superSize)
		{
			File.WriteAllBytes(filename, Convert.FromBase64String(
				"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg=="));
			EngineHost.print("CaptureScreenshot " + filename + " " + Screen.width * superSize + "x" + Screen.height * superSize);
		}
	}
}
