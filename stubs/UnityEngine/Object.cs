// Stand-in for the Unity engine (not the engine): its object model, Object, GameObject, Component,
// Behaviour and MonoBehaviour, with the members that the game's scripts call, run as Unity runs them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// Unity's equality: a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		internal Object Copy() { return (Object)MemberwiseClone(); }

		public static Object Instantiate(Object original)
		{
			// Only a GameObject may be passed; a component throws InvalidCastException here,
			// unlike Unity, which clones the component's GameObject and returns the copied
			// component.
			GameObject go = (GameObject)original;
			return Engine.Clone(go, go.transform.position, go.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone((GameObject)original, position, rotation);
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) { Engine.doomed.Add(Engine.Owner(obj)); }

		/// <summary>
		/// The mark goes on the root, keeping the whole hierarchy, unlike Unity, which applies this
		/// only to root objects and warns otherwise.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { Engine.Owner(target).root.kept = true; }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.inScene && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t)
							found.Add(t);
			return found.ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, prefab, kept;

		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		internal GameObject root { get { return (object)transform.parent == null ? this : transform.parent.gameObject.root; } }

		internal bool inScene { get { return !destroyed && !root.prefab; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy { get { return active && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			active = value;
			// No OnEnable or OnDisable is sent, unlike Unity; only a first Awake can follow.
			Engine.Wake(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default(T);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; (object)t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			Engine.Wake(this);
			return c;
		}

		public void SendMessage(string methodName) { Engine.Send(this, methodName, Array.Empty<object>()); }

		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, new[] { value }); }

		public static GameObject Find(string name)
		{
			// The name is matched whole, unlike Unity, which reads a name with slashes as a path.
			foreach (GameObject go in Engine.objects)
				if (go.inScene && go.activeInHierarchy && go.name == name)
					return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		// The old shortcuts of Unity 4.
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(string methodName) { Engine.StartCoroutine(this, methodName, Array.Empty<object>()); }

		public void StartCoroutine(string methodName, object value) { Engine.StartCoroutine(this, methodName, new[] { value }); }

		public void StopCoroutine(string methodName) { Engine.StopCoroutine(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
