// Engine stand-in: the host's handle, which the engine's own API doesn't have. It loads scenes
// through the host's scene builder, runs frames (messages, physics, triggers, GUI), feeds input
// and keeps what was drawn and printed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>The scenes of the build, in build order, and what builds one.</summary>
		public static string[] scenes;
		public static Action<string> sceneBuilder;
		public static string click, text;
		public static bool quit;
		public static List<string> screen = new List<string>();
		public static readonly List<string> log = new List<string>();
		public static readonly List<Exception> errors = new List<Exception>();

		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static List<string> frameScreen = new List<string>();
		static readonly List<GameObject> doomed = new List<GameObject>();
		static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		internal static void print(string line)
		{
			lock (log) log.Add(line);
			Console.WriteLine(line);
		}

		/// <summary>Builds a scene at once; false when the scene isn't in the build.</summary>
		public static bool Load(string scene)
		{
			int index = Array.IndexOf(scenes, scene);
			if (index < 0)
			{
				print("Level '" + scene + "' is not in the build");
				return false;
			}
			foreach (GameObject o in objects) o.destroyed = true;
			objects.Clear();
			touching.Clear();
			Application.loadedLevelName = scene;
			Application.loadedLevel = index;
			sceneBuilder(scene);
			foreach (GameObject go in objects.ToList()) wake(go);
			foreach (Behaviour b in behaviours()) send(b, "OnLevelWasLoaded", index);
			return true;
		}

		/// <summary>Keeps an object and its children out of the scene, as a prefab.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (GameObject o in tree(go)) objects.Remove(o);
			return go;
		}

		public static GameObject Find(string name) { return objects.Find(o => o.name == name); }

		public static IEnumerable<string> Prefs()
		{
			lock (PlayerPrefs.values) return PlayerPrefs.values.Select(kv => kv.Key + " = " + kv.Value).ToList();
		}

		/// <summary>Runs frames with a key held; it is down in the first one only.</summary>
		public static void Key(KeyCode key, int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				if (i == 0) Input.down.Add(key);
				Input.held.Add(key);
				Frame();
			}
			Input.held.Remove(key);
		}

		/// <summary>Runs frames with one finger at a screen point: Began, Stationary, then Ended.</summary>
		public static void Touch(float x, float y, int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				TouchPhase phase = i == 0 ? TouchPhase.Began : i == frames - 1 ? TouchPhase.Ended : TouchPhase.Stationary;
				Input.current = new[] { new Touch { position = new Vector2(x, y), phase = phase } };
				Frame();
			}
			Input.current = new Touch[0];
		}

		public static void Frame()
		{
			Input.smooth();
			foreach (Behaviour b in behaviours())
			{
				wakeOne(b);
				if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					send(b, "Start");
				}
			}
			foreach (Behaviour b in behaviours()) send(b, "Update");
			// Physics runs once a frame with Time.deltaTime, after Update and before LateUpdate,
			// whereas Unity steps physics on a fixed timestep before Update.
			physics();
			foreach (Behaviour b in behaviours()) send(b, "LateUpdate");
			frameScreen = new List<string>();
			foreach (Behaviour b in behaviours()) send(b, "OnGUI");
			screen = frameScreen;
			Input.down.Clear();
			foreach (GameObject go in doomed)
				foreach (GameObject o in tree(go))
				{
					objects.Remove(o);
					o.destroyed = true;
				}
			doomed.Clear();
			Time.time += Time.deltaTime;
			string level = Application.pendingLevel;
			Application.pendingLevel = null;
			if (level != null) Load(level);
		}

		/// <summary>
		/// Bodies move only by velocity and gravity and pass through one another, with none of
		/// Unity's collision response; every overlapping collider pair sends OnTriggerEnter both
		/// ways, needing no trigger flag or rigidbody, and no stay or exit message follows.
		/// </summary>
		static void physics()
		{
			foreach (GameObject go in objects.ToList())
			{
				Rigidbody body = go.rigidbody;
				if (body == null || !go.activeInHierarchy) continue;
				if (body.useGravity) body.velocity += Physics.gravity * Time.deltaTime;
				go.transform.position += body.velocity * Time.deltaTime;
			}
			var colliders = objects.Where(o => o.activeInHierarchy && o.collider != null)
				.Select(o => Tuple.Create(o.collider, o.collider.bounds)).ToList();
			var now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if (colliders[i].Item2.Intersects(colliders[j].Item2))
						now.Add(Tuple.Create(colliders[i].Item1, colliders[j].Item1));
			foreach (var pair in now.Where(p => !touching.Contains(p)).ToList())
			{
				foreach (Behaviour b in pair.Item1.GetComponents<Behaviour>()) send(b, "OnTriggerEnter", pair.Item2);
				foreach (Behaviour b in pair.Item2.GetComponents<Behaviour>()) send(b, "OnTriggerEnter", pair.Item1);
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		static List<Behaviour> behaviours()
		{
			return objects.ToList().SelectMany(o => o.components.OfType<Behaviour>()).ToList();
		}

		static IEnumerable<GameObject> tree(GameObject go)
		{
			return new[] { go }.Concat(go.transform.children.SelectMany(c => tree(c.gameObject)));
		}

		static void wake(GameObject go)
		{
			foreach (Behaviour b in go.components.OfType<Behaviour>()) wakeOne(b);
		}

		static void wakeOne(Behaviour b)
		{
			if (b.awoken || !b.gameObject.activeInHierarchy) return;
			b.awoken = true;
			call(b, "Awake");
		}

		// Messages go to enabled behaviours of active objects, by name, whatever their access.
		static void send(Behaviour b, string message, params object[] args)
		{
			if (b.enabled && b.awoken && b.gameObject.activeInHierarchy && (b.started || message == "OnLevelWasLoaded")) call(b, message, args);
		}

		static void call(Behaviour b, string message, params object[] args)
		{
			var key = Tuple.Create(b.GetType(), message);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
				methods[key] = m;
			}
			if (m == null) return;
			try
			{
				m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				errors.Add(e.InnerException);
				print(e.InnerException.ToString());
			}
		}

		/// <summary>
		/// Unlike Unity, which copies serialized fields only, each component is a shallow copy of
		/// all its fields, private ones included, so list or array fields stay shared with the
		/// original; only references into the copied tree are redirected to the copies.
		/// </summary>
		internal static GameObject instantiate(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			GameObject clone = copy(original, null, map);
			clone.name = original.name + "(Clone)";
			foreach (GameObject go in tree(clone))
				foreach (Component c in go.components)
					for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							Object value = f.GetValue(c) as Object;
							if (value != null && map.ContainsKey(value)) f.SetValue(c, map[value]);
						}
			foreach (GameObject go in tree(clone)) wake(go);
			return clone;
		}

		static GameObject copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name) { self = source.self };
			Transform from = source.transform, to = go.transform;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			to.SetParent(parent, false);
			map[source] = go;
			map[from] = to;
			foreach (Component c in source.components.Skip(1))
			{
				Component k = c.copy();
				k.owner = go;
				if (k is Behaviour) ((Behaviour)k).awoken = ((Behaviour)k).started = false;
				go.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in from.children) copy(child.gameObject, to, map);
			return go;
		}

		internal static void destroy(GameObject go) { doomed.Add(go); }
	}
}
