// Stand-in for the Unity engine (not the engine): its player loop, scene loading, time, input,
// PlayerPrefs (in memory), Application and Debug, and the host's side that plays Unity's part:
// scene builders, frames, input, prefabs and a reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Only three keys exist here, unlike Unity's KeyCode, which names every key and gives these
	/// members other numeric values.
	/// </summary>
	public enum KeyCode { Space, LeftControl, Escape }

	// The host's side, not Unity API.
	public static class Host
	{
		// Every error and exception logged.
		public static readonly List<string> errors = new List<string>();
		// Set by Application.Quit.
		public static bool quit;

		// Registers a scene builder; the order of registration is the build order.
		public static void AddScene(string name, Action build)
		{
			int i = Engine.scenes.FindIndex(s => s.Key == name);
			KeyValuePair<string, Action> scene = new KeyValuePair<string, Action>(name, build);
			if (i < 0)
				Engine.scenes.Add(scene);
			else
				Engine.scenes[i] = scene;
		}

		public static void Frame(float seconds) { Engine.Frame(seconds); }

		public static void SetAxis(string name, float value) { Input.axes[name] = value; }

		public static void SetKey(KeyCode key, bool down)
		{
			if (!down)
				Input.keys.Remove(key);
			else if (!Input.keys.ContainsKey(key))
				Input.keys[key] = Time.frameCount + 1;
		}

		// A prefab: kept outside every scene, woken never, cloned by Instantiate.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.prefab = true;
			return go;
		}

		// Back to a fresh start: every scene object gone, time, input and PlayerPrefs cleared.
		public static void Reset()
		{
			Engine.Unload(false);
			Engine.Clear();
			Time.frameCount = 0;
			Time.time = Time.timeSinceLevelLoad = Time.deltaTime = Time.smoothDeltaTime = 0;
			Time.timeScale = 1;
			Input.axes.Clear();
			Input.keys.Clear();
			PlayerPrefs.DeleteAll();
			Application.loadedLevelName = "";
			Social.Active = null;
			errors.Clear();
			quit = false;
		}
	}

	internal static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public float until;
			public AsyncOperation op;
			public int frame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static bool building;
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static string pendingLevel;

		/// <summary>
		/// Destroy passes its argument through here, so destroying a component takes its whole
		/// GameObject with it, unlike Unity, which removes just that component.
		/// </summary>
		internal static GameObject Owner(Object o) { return o is Component c ? c.gameObject : (GameObject)o; }

		internal static void Clear()
		{
			routines.Clear();
			doomed.Clear();
			loading.Clear();
			pendingLevel = null;
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue(type, out Dictionary<string, MethodInfo> byName))
				methods[type] = byName = new Dictionary<string, MethodInfo>();
			if (!byName.TryGetValue(name, out MethodInfo found))
			{
				for (Type t = type; found == null && t != null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name)
						{
							found = m;
							break;
						}
				byName[name] = found;
			}
			return found;
		}

		// An exception in a script's call is logged and the frame goes on.
		internal static object Call(Component target, MethodInfo m, object[] args)
		{
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] values = new object[ps.Length];
				for (int i = 0; i < ps.Length && i < args.Length; i++)
				{
					object v = args[i];
					if (v != null && !ps[i].ParameterType.IsInstanceOfType(v) && v is IConvertible)
						v = Convert.ChangeType(v, ps[i].ParameterType);
					values[i] = v;
				}
				return m.Invoke(target, values);
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
				return null;
			}
		}

		static void Message(Component c, string name)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m != null)
				Call(c, m, Array.Empty<object>());
		}

		internal static void Send(GameObject go, string name, object[] args)
		{
			if (go.destroyed || !go.activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MethodInfo m = c is MonoBehaviour ? Method(c.GetType(), name) : null;
				if (m != null)
				{
					received = true;
					Call(c, m, args);
				}
			}
			if (!received)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// Awake, once, for each component of an active scene object, when no scene is being built.
		internal static void Wake(GameObject go)
		{
			if (building || !go.inScene || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
				if (!c.awoken)
				{
					c.awoken = true;
					if (c is MonoBehaviour)
						Message(c, "Awake");
				}
			foreach (Transform child in go.transform)
				Wake(child.gameObject);
		}

		internal static void StartCoroutine(MonoBehaviour owner, string name, object[] args)
		{
			MethodInfo m = Method(owner.GetType(), name);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return;
			}
			Routine r = new Routine { owner = owner, name = name, body = Call(owner, m, args) as IEnumerator, frame = Time.frameCount };
			if (r.body != null && Step(r))
				routines.Add(r);
		}

		internal static void StopCoroutine(MonoBehaviour owner, string name)
		{
			routines.RemoveAll(r => (object)r.owner == owner && r.name == name);
		}

		static bool Step(Routine r)
		{
			try
			{
				if (!r.body.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}
			r.until = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
			r.op = r.body.Current as AsyncOperation;
			return true;
		}

		static bool Runs(Component c)
		{
			return c is MonoBehaviour b && b.enabled && b.awoken && !b.destroyed && b.gameObject.inScene && b.gameObject.activeInHierarchy;
		}

		static void Phase(List<Component> live, string name)
		{
			foreach (Component c in live)
				if (c.started && Runs(c))
					Message(c, name);
		}

		internal static void Frame(float seconds)
		{
			Time.frameCount++;
			// smoothDeltaTime is the same value as deltaTime here, unlike Unity, which smooths it
			// over recent frames.
			Time.deltaTime = Time.smoothDeltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			List<Component> live = new List<Component>();
			foreach (GameObject go in objects.ToArray())
				if (go.inScene)
					live.AddRange(go.components);
			foreach (Component c in live)
				if (!c.started && Runs(c))
				{
					c.started = true;
					Message(c, "Start");
				}
			// FixedUpdate runs at most once per frame, with the frame's own deltaTime, unlike
			// Unity, which runs it at a fixed timestep, zero or more times per frame.
			if (Time.deltaTime > 0)
				Phase(live, "FixedUpdate");
			Phase(live, "Update");
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
					routines.Remove(r);
				else if (r.frame != Time.frameCount && Time.time + 0.0001f >= r.until && (r.op == null || r.op.isDone))
				{
					r.frame = Time.frameCount;
					if (!Step(r))
						routines.Remove(r);
				}
			}
			Phase(live, "LateUpdate");
			foreach (GameObject go in doomed.ToArray())
				Kill(go);
			doomed.Clear();
			if (pendingLevel != null)
				Load();
		}

		internal static void Kill(GameObject go)
		{
			if (go.destroyed)
				return;
			foreach (Transform child in go.transform)
				Kill(child.gameObject);
			foreach (Component c in go.components)
				if (c.awoken && c is MonoBehaviour)
					Message(c, "OnDestroy");
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			go.transform.Attach(null);
			objects.Remove(go);
		}

		// Every scene object goes, but prefabs, and if asked those kept by DontDestroyOnLoad.
		internal static void Unload(bool keepKept)
		{
			foreach (GameObject go in objects.ToArray())
				if ((object)go.transform.parent == null && !go.prefab && !(keepKept && go.kept))
					Kill(go);
		}

		internal static AsyncOperation RequestLoad(string name)
		{
			AsyncOperation op = new AsyncOperation();
			if (scenes.Exists(s => s.Key == name))
			{
				pendingLevel = name;
				loading.Add(op);
			}
			else
				Debug.LogError("Level '" + name + "' couldn't be loaded");
			return op;
		}

		// Every object not kept by DontDestroyOnLoad goes, then the scene is built and woken.
		static void Load()
		{
			string name = pendingLevel;
			pendingLevel = null;
			Unload(true);
			routines.RemoveAll(r => r.owner.destroyed);
			Application.loadedLevelName = name;
			Time.timeSinceLevelLoad = 0;
			building = true;
			try
			{
				scenes.Find(s => s.Key == name).Value();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			building = false;
			// No OnLevelWasLoaded message is sent after the build, unlike Unity 4, which sends it
			// once the new scene has loaded.
			foreach (GameObject go in objects.ToArray())
				if ((object)go.transform.parent == null)
					Wake(go);
			foreach (AsyncOperation op in loading)
				op.isDone = true;
			loading.Clear();
		}

		// Clones the whole hierarchy, copies each component's fields and points references inside the
		// original hierarchy at their clones.
		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasBuilding = building;
			building = true;
			GameObject copy = Copy(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (Object o in map.Values)
				if (o is Component c && !(c is Transform))
					Remap(c, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			building = wasBuilding;
			Wake(copy);
			return copy;
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.active = source.active;
			copy.transform.Attach(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
				if (!(c is Transform))
				{
					// MemberwiseClone copies every field, private and non-serialized ones
					// included, and leaves lists and other non-array references shared with the
					// original, unlike Unity, which copies only serialized data and gives a clone
					// its own lists.
					Component d = (Component)c.Copy();
					d.awoken = d.started = false;
					copy.Attach(d);
					map[c] = d;
				}
			foreach (Transform child in source.transform)
				Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object clone))
						f.SetValue(c, clone);
					else if (v is Array a)
					{
						Array b = (Array)a.Clone();
						for (int i = 0; i < b.Length; i++)
							if (b.GetValue(i) is Object e && map.TryGetValue(e, out Object cloned))
								b.SetValue(cloned, i);
						f.SetValue(c, b);
					}
				}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; internal set; }
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		// The frame from which each held key is down.
		internal static readonly Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();

		/// <summary>
		/// An axis never set reads 0, and a set value is returned at once with no smoothing, unlike
		/// Unity, where a name missing from the input settings is an error and keyboard axes ease
		/// toward their target.
		/// </summary>
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }

		public static bool GetKey(KeyCode key) { return keys.ContainsKey(key); }

		public static bool GetKeyDown(KeyCode key) { return keys.TryGetValue(key, out int frame) && frame == Time.frameCount; }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }

		public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && v is float f ? f : 0; }

		public static void SetInt(string key, int value) { values[key] = value; }

		public static void SetFloat(string key, float value) { values[key] = value; }

		public static void DeleteAll() { values.Clear(); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }

		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(name); }

		public static AsyncOperation LoadLevelAsync(int index)
		{
			return Engine.RequestLoad(index >= 0 && index < Engine.scenes.Count ? Engine.scenes[index].Key : "#" + index);
		}

		public static void Quit() { Host.quit = true; }
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }

		public static void LogError(object message)
		{
			Host.errors.Add(message.ToString());
			Console.Error.WriteLine("error: " + message);
		}

		public static void LogException(Exception exception) { LogError(exception); }

		// Nothing is drawn: there is no renderer.
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
