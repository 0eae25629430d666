// The game's start: plays the engine's part. It builds a scene, then runs frames and takes the
// typed commands of standard input, one a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// Every argument except a platform value names the scene, so the last one wins:
		// "--platform Android 1-3" loads 1-3 on Android. An unknown platform name makes Enum.Parse
		// throw before anything loads.
		string scene = "StartMenu";
		for (int i = 0; i < args.Length; i++)
		{
			// The ++i consumes the platform value. A trailing "--platform" with nothing after it
			// fails the bounds check and becomes the scene name instead.
			if (args[i] == "--platform" && i + 1 < args.Length) Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i], true);
			else scene = args[i];
		}
		Start(scene);
		// The first frame is drawn before the first command, as on a started game's screen.
		EngineHost.Frame();
		string line;
		// Input ends on the host's quit flag, at the end of standard input or on a "quit" line.
		// Blank lines are skipped, so Command never gets an empty line.
		while (!EngineHost.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if (line.Trim().Length > 0) Command(line.Trim());
		}
		// The ranking requests run on threads of their own; they end with the game. The process ends
		// at once: Mono's Environment.Exit first suspends every other thread, and deadlocks with one
		// that is entering RankingFacade's contended lock.
		_exit(0);
		return 0;
	}

	[DllImport("libc")]
	static extern void _exit(int status);

	public static void Start(string scene)
	{
		// The scene names and the builder are handed to the host before Load, which is given only
		// the name.
		EngineHost.scenes = ReadSceneNames.scenes;
		EngineHost.sceneBuilder = Scenes.Build;
		EngineHost.Load(scene);
	}

	/// <summary>
	/// A missing optional argument gives the fallback. One that is not a number throws
	/// FormatException or OverflowException, which Command reports as a bad command.
	/// </summary>
	static int number(string[] words, int index, int fallback)
	{
		return words.Length > index ? int.Parse(words[index]) : fallback;
	}

	public static void Command(string line)
	{
		// words has at least one entry because Main passes only trimmed, non-blank lines. rest
		// keeps inner spaces, so "click Play Button" clicks "Play Button".
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string rest = line.Substring(words[0].Length).Trim();
		KeyCode key;
		try
		{
			switch (words[0])
			{
				case "frames":
					// A count of zero or less runs no frame, and the loop stops early once the
					// game quits.
					for (int i = number(words, 1, 1); i > 0 && !EngineHost.quit; i--) EngineHost.Frame();
					break;
				case "key":
					// Key names match KeyCode case-insensitively. A missing name throws
					// IndexOutOfRangeException, which is reported as a bad command.
					if (!Enum.TryParse(words[1], true, out key)) Console.WriteLine("unknown key " + words[1]);
					else EngineHost.Key(key, number(words, 2, 1));
					break;
				case "touch":
					// Coordinates are read with the invariant culture, so decimals use a dot
					// whatever the machine's locale.
					EngineHost.Touch(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), number(words, 3, 1));
					break;
				case "click":
					EngineHost.click = rest;
					EngineHost.Frame();
					// A click still set after the frame was taken by no object. It is cleared
					// either way so it cannot leak into later frames.
					if (EngineHost.click != null) Console.WriteLine("nothing to click: " + rest);
					EngineHost.click = null;
					break;
				case "type":
					EngineHost.text = rest;
					EngineHost.Frame();
					EngineHost.text = null;
					break;
				case "wait":
					// Runs a frame about every 16 ms of wall time, roughly 60 a second, so "wait
					// 0.5" gives about 30 frames.
					DateTime end = DateTime.Now.AddSeconds(double.Parse(words[1], CultureInfo.InvariantCulture));
					while (DateTime.Now < end && !EngineHost.quit)
					{
						EngineHost.Frame();
						Thread.Sleep(16);
					}
					break;
				case "show":
					Show();
					break;
				case "inspect":
					Inspect(rest);
					break;
				case "prefs":
					foreach (string pref in EngineHost.Prefs()) Console.WriteLine(pref);
					break;
				default:
					Console.WriteLine("unknown command " + words[0]);
					break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
		{
			// Only parse errors and missing arguments reach here; any other exception leaves
			// Command.
			Console.WriteLine("bad command: " + line);
		}
	}

	static void Show()
	{
		// Prints the host's screen lines, then the text or texture of every object that is active
		// in the hierarchy.
		foreach (string entry in EngineHost.screen) Console.WriteLine(entry);
		foreach (GameObject go in EngineHost.objects.Where(o => o.activeInHierarchy))
		{
			if (go.guiText != null) Console.WriteLine("text " + go.name + ": " + go.guiText.text);
			if (go.guiTexture != null) Console.WriteLine("texture " + go.name + ": " + go.guiTexture.texture);
		}
	}

	static void Inspect(string name)
	{
		GameObject go = EngineHost.Find(name);
		if (go == null)
		{
			Console.WriteLine("no object " + name);
			return;
		}
		Console.WriteLine(go.name + " position " + go.transform.position + " rotation " + go.transform.rotation + " active " + go.activeInHierarchy);
		foreach (Component c in go.GetComponents<Component>().Skip(1))
		{
			Console.WriteLine("  " + c.GetType().Name);
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				object value = f.GetValue(c);
				// Collections print as a bracketed list; strings are excluded because a string is
				// itself an IEnumerable of chars. A list holding "1-1" and "1-2" prints [1-1,
				// 1-2].
				if (value is IEnumerable && !(value is string)) value = "[" + string.Join(", ", ((IEnumerable)value).Cast<object>()) + "]";
				Console.WriteLine("    " + f.Name + " = " + value);
			}
		}
	}
}
