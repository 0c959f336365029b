// Stand-in for the Unity engine, not Unity's code: only the members the game calls, with the
// behaviour the game relies on. Engine is the frame loop that Unity would run: the player and the
// tests advance its clock, send taps and print what would be drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		// Like Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => Alive(o);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (Alive(obj)) Engine.toDestroy.Add(obj);
		}

		/// <summary>
		/// Only a GameObject can be copied here. Unity also accepts a component, copies its object
		/// and returns the copied component. A null original fails here with a null reference,
		/// where Unity throws an ArgumentException.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			var map = new Dictionary<object, object>();
			var copy = ((GameObject)original).Clone(map);
			foreach (var c in map.Values.OfType<Component>())
				foreach (var f in Engine.Fields(c.GetType()))
					if (f.GetValue(c) is object v && map.TryGetValue(v, out var mapped)) f.SetValue(c, mapped);
			copy.name = original.name + "(Clone)";
			Engine.roots.Add(copy);
			foreach (var mb in map.Values.OfType<MonoBehaviour>()) Engine.Created(mb);
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal bool active = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
		}

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Activating wakes behaviours that never woke but sends no OnEnable, and deactivating
		/// sends no OnDisable, unlike Unity, which sends both.
		/// </summary>
		public void SetActive(bool value)
		{
			active = value;
			if (value) foreach (var mb in GetComponentsInChildren<MonoBehaviour>()) Engine.Created(mb);
		}

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

		internal IEnumerable<T> GetComponentsInChildren<T>() =>
			components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>()));

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = Attach(type);
			if (c is MonoBehaviour mb) Engine.Created(mb);
			return c;
		}

		internal Component Attach(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		// Active objects only, as in Unity.
		public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		/// <summary>
		/// An undefined tag gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

		public void SendMessage(string methodName, object value)
		{
			bool found = false;
			foreach (var mb in components.OfType<MonoBehaviour>().ToList())
				found |= Engine.Call(mb, methodName, value);
			if (!found) Console.Error.WriteLine("SendMessage " + methodName + " has no receiver on " + name);
		}

		internal GameObject Clone(Dictionary<object, object> map)
		{
			var go = new GameObject(name) { tag = tag, active = active };
			map[this] = go;
			map[transform] = go.transform;
			go.transform.localPosition = transform.localPosition;
			foreach (var c in components.Where(c => !(c is Transform)))
			{
				var copy = go.Attach(c.GetType());
				foreach (var f in Engine.Fields(c.GetType()).Where(f => f.Name != "gameObject"))
					f.SetValue(copy, f.GetValue(c));
				map[c] = copy;
			}
			foreach (var child in transform.children)
				child.gameObject.Clone(map).transform.parent = go.transform;
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				Engine.roots.Remove(gameObject);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		// Direct children only.
		public Transform Find(string name) => children.FirstOrDefault(t => t.gameObject.name == name && !t.destroyed);
		/// <summary>
		/// A name containing '/' is matched whole here, while Unity's Find follows it as a path
		/// down the hierarchy.
		/// </summary>
		public Transform FindChild(string name) => Find(name);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				bool wasEnabled = isEnabled;
				isEnabled = value;
				// OnEnable is sent even when the object is inactive, and disabling sends no
				// OnDisable, unlike Unity.
				if (value && !wasEnabled && this is MonoBehaviour) Engine.Call(this, "OnEnable", null);
			}
		}
	}

	public class BoxCollider : Behaviour { }

	public class Animation : Behaviour
	{
		public string clips = "";
		internal string playing;

		public bool Play(string animation)
		{
			if (!clips.Split(',').Contains(animation)) return false;
			playing = animation;
			return true;
		}
	}

	public class AudioClip : Object { }

	public class TextAsset : Object
	{
		public string text;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time) => Engine.invokes.Add((Engine.clock + time, this, methodName));

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var m = Engine.Method(GetType(), methodName);
			if (m == null) throw new MissingMethodException(GetType().Name, methodName);
			return StartCoroutine((IEnumerator)Engine.Invoke(m, this, m.GetParameters().Length == 1 ? new[] { value } : null));
		}

		// Runs to the first yield at once, as Unity does.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// A coroutine starts here on an inactive object too, where Unity refuses it with an
			// error.
			var c = new Coroutine { owner = this, routine = routine };
			Engine.Resume(c);
			return c;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double wake;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		/// <summary>
		/// The maximum is never returned here, while Unity's float Range can return it.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time
	{
		public static float time => (float)Engine.clock;
		public static float deltaTime { get; internal set; }
	}

	// Reads src/Resources as copied beside the program: .csv is a TextAsset, .txt an object
	// placeholder (see Placeholder), anything else a blank sound.
	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			var dir = Path.GetDirectoryName(Path.Combine(root, path));
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			var stem = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file))
			{
				case ".csv": return new TextAsset { name = stem, text = File.ReadAllText(file) };
				case ".txt": return Placeholder.Parse(File.ReadAllLines(file));
				default: return new AudioClip { name = stem };
			}
		}

		// Nothing is cached here, so there is nothing to unload.
		public static void UnloadUnusedAssets() { }
	}

	// One object a line, two spaces of indent a level: the name, then tag=/active= for the object,
	// then each component's type name followed by its field=value pairs. '#' starts a comment.
	static class Placeholder
	{
		public static GameObject Parse(string[] lines)
		{
			var stack = new List<GameObject>();
			var refs = new List<(Component c, FieldInfo f, string name)>();
			foreach (var line in lines.Where(l => l.Trim().Length > 0 && !l.TrimStart().StartsWith("#")))
			{
				int level = (line.Length - line.TrimStart().Length) / 2;
				var tokens = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
				var go = new GameObject(tokens[0]);
				if (level > 0) go.transform.parent = stack[level - 1].transform;
				stack.RemoveRange(level, stack.Count - level);
				stack.Add(go);
				Component c = null;
				foreach (var token in tokens.Skip(1))
				{
					int eq = token.IndexOf('=');
					if (eq < 0) { c = go.Attach(Engine.FindType(token)); continue; }
					string key = token.Substring(0, eq), value = token.Substring(eq + 1);
					if (c == null && key == "tag") go.tag = value;
					else if (c == null && key == "active") go.active = bool.Parse(value);
					else Set(c, key, value, refs);
				}
			}
			foreach (var (c, f, name) in refs)
				f.SetValue(c, stack[0].GetComponentsInChildren<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name) ?? GameObject.Find(name));
			return stack[0];
		}

		static void Set(Component c, string key, string value, List<(Component, FieldInfo, string)> refs)
		{
			var f = Engine.Fields(c.GetType()).FirstOrDefault(x => x.Name == key);
			if (f != null && f.FieldType == typeof(GameObject)) { refs.Add((c, f, value)); return; }
			var p = c.GetType().GetProperty(key);
			var type = f?.FieldType ?? p.PropertyType;
			object v = type == typeof(string) ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
		}
	}

	// Saved in one plain file, "key<TAB>value" a line. The path is the PLAYERPREFS_FILE environment
	// variable, or playerprefs.txt in the current folder.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> data;

		static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";

		static Dictionary<string, string> Data
		{
			get
			{
				if (data == null)
					data = File.Exists(FilePath)
						? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
						: new Dictionary<string, string>();
				return data;
			}
		}

		internal static void Reload() => data = null;

		static void Put(string key, string value)
		{
			Data[key] = value;
			// Each change is written to the file at once, where Unity keeps changes in memory
			// until Save or the application quits.
			Save();
		}

		public static void Save() => File.WriteAllLines(FilePath, Data.Select(kv => kv.Key + "\t" + kv.Value));
		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;
		public static void SetInt(string key, int value) => Put(key, value.ToString(CultureInfo.InvariantCulture));
		public static float GetFloat(string key, float defaultValue = 0f) => Data.TryGetValue(key, out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static void SetFloat(string key, float value) => Put(key, value.ToString(CultureInfo.InvariantCulture));

		public static void DeleteKey(string key)
		{
			if (Data.Remove(key)) Save();
		}

		public static void DeleteAll()
		{
			Data.Clear();
			Save();
		}
	}

	// The frame loop Unity would run, driven by the player and the tests.
	public static class Engine
	{
		internal static double clock;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly List<(double at, MonoBehaviour owner, string method)> invokes = new List<(double, MonoBehaviour, string)>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// The scene the game asked for; there are no scenes here, so the player ends on it.
		public static string sceneRequested;

		public static void Reset()
		{
			clock = 0;
			roots.Clear(); toDestroy.Clear(); invokes.Clear(); coroutines.Clear(); pending.Clear();
			sceneRequested = null;
			PlayerPrefs.Reload();
		}

		internal static IEnumerable<GameObject> SceneObjects() =>
			roots.ToList().SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject);

		internal static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != null && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		internal static Type FindType(string name) =>
			AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name))
				.FirstOrDefault(t => t != null) ?? throw new TypeLoadException(name);

		// Found up the class chain, private ones too, as Unity finds its messages.
		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = found;
		}

		internal static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		internal static bool Call(object target, string name, object value)
		{
			var m = Method(target.GetType(), name);
			if (m == null) return false;
			Invoke(m, target, m.GetParameters().Length == 1 ? new[] { value } : null);
			return true;
		}

		// Awake on an active object at once; Start before its first frame.
		internal static void Created(MonoBehaviour mb)
		{
			if (!mb.gameObject.activeInHierarchy || mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake", null);
			pending.Add(mb);
		}

		internal static void Resume(Coroutine c)
		{
			if (!c.routine.MoveNext()) { coroutines.Remove(c); return; }
			c.wake = c.routine.Current is WaitForSeconds w ? clock + w.seconds - 1e-6 : clock + 1e-9;
			if (!coroutines.Contains(c)) coroutines.Add(c);
		}

		static bool Running(MonoBehaviour mb) => mb && mb.gameObject && mb.gameObject.activeInHierarchy;

		public static void Step(float deltaTime)
		{
			foreach (var mb in pending.ToList().Where(m => m.enabled && Running(m)))
			{
				pending.Remove(mb);
				mb.started = true;
				Call(mb, "Start", null);
			}
			clock += deltaTime;
			Time.deltaTime = deltaTime;
			foreach (var mb in SceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
				if (mb.started && mb.enabled && Running(mb)) Call(mb, "Update", null);
			foreach (var due in invokes.Where(i => i.at <= clock + 1e-6).ToList())
			{
				invokes.Remove(due);
				// Invoke fires on inactive objects too, as in Unity; only a destroyed one drops it.
				if (due.owner && !Call(due.owner, due.method, null))
					Console.Error.WriteLine("Trying to Invoke method: " + due.owner.GetType().Name + "." + due.method + " couldn't be called.");
			}
			foreach (var c in coroutines.Where(c => c.wake <= clock).ToList())
			{
				if (Running(c.owner)) Resume(c);
				else coroutines.Remove(c);
			}
			EndOfFrame();
		}

		public static void Run(float seconds, float deltaTime = 0.05f)
		{
			for (double end = clock + seconds - 1e-6; clock < end && sceneRequested == null;) Step(deltaTime);
		}

		internal static void EndOfFrame()
		{
			foreach (var obj in toDestroy.ToList())
			{
				toDestroy.Remove(obj);
				if (obj is GameObject go)
				{
					go.transform.parent = null;
					foreach (var c in go.GetComponentsInChildren<Component>()) { c.destroyed = true; c.gameObject.destroyed = true; }
				}
				else if (obj is Component c) { c.gameObject.components.Remove(c); c.destroyed = true; }
				else obj.destroyed = true;
			}
		}

		// A click on an active object whose BoxCollider is enabled, as NGUI sends it.
		public static bool Tap(string name)
		{
			var go = SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.GetComponent<BoxCollider>() is BoxCollider b && b.enabled);
			if (go == null) return false;
			go.SendMessage("OnClick", null);
			EndOfFrame();
			return true;
		}

		// The renderer stand-in: each enabled widget on an active object, by depth, and the BGM.
		public static string Look()
		{
			var lines = SceneObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<UIWidget>().Where(w => w.enabled))
				.OrderBy(w => w.depth)
				.Select(w => w.depth + " " + w.gameObject.name + " " + w.Describe()
					+ (w.GetComponent<BoxCollider>() is BoxCollider b && b.enabled ? " tap" : "")
					+ (w.GetComponent<Animation>() is Animation a && a.playing != null ? " playing=" + a.playing : ""))
				.Concat(SceneObjects().SelectMany(g => g.components.OfType<AudioSource>())
					.Where(s => s.isPlaying && s.loop).Select(s => "BGM " + s.clip?.name));
			return string.Join("\n", lines);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// Only records the name: nothing is loaded or unloaded and the running objects stay,
		/// unlike Unity, which replaces the scene.
		/// </summary>
		public static void LoadScene(string sceneName) => Engine.sceneRequested = sceneName;
	}
}
