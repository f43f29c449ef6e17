// Stands in for the Unity engine: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal bool dontDestroy;
		private string objName = "";
		public virtual string name { get { return objName; } set { objName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && destroyed); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Copier.Copy(original); }
		public static Object Instantiate(Object original) { return Copier.Copy(original); }

		public static void Destroy(Object obj) { if (!IsNull(obj)) EngineHost.pendingDestroy.Add(obj); }
		public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
			else if (obj != null) obj.dontDestroy = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		internal bool active = true;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			inScene = !EngineHost.makingTemplate;
			components.Add(new Transform { gameObject = this });
			if (inScene) EngineHost.roots.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (value == active) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) EngineHost.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			components.Add(c);
			EngineHost.Added(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type t)
		{
			foreach (Component c in components) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>() { List<T> l = new List<T>(); Collect(l, true); return l.ToArray(); }
		public T GetComponentInChildren<T>()
		{
			List<T> l = new List<T>(); Collect(l, false);
			return l.Count > 0 ? l[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { List<T> l = new List<T>(); Collect(l, false); return l.ToArray(); }
		// The object itself is searched whatever its state; children only while active.
		void Collect<T>(List<T> l, bool selfOnly)
		{
			foreach (Component c in components) if (!c.destroyed && c is T tc) l.Add(tc);
			if (selfOnly) return;
			foreach (Transform ch in transform.children.ToArray())
				if (ch.gameObject.activeSelf) ch.gameObject.Collect(l, false);
		}

		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			bool found = false;
			foreach (Component c in components.ToArray())
				if (!c.destroyed && c is MonoBehaviour && EngineHost.Call(c, method, value)) found = true;
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver! (" + name + ")");
		}

		public static GameObject FindWithTag(string tag)
		{
			// A tag that is not defined gives null here like any unmatched tag, unlike Unity,
			// which throws for a tag not defined in the project.
			foreach (GameObject g in EngineHost.AllObjects()) if (g.tag == tag) return g;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		internal virtual void Tick(float dt) { }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool awoken, started;
		private bool on = true;
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (awoken && gameObject.activeInHierarchy) EngineHost.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string method, float time) { InvokeRepeating(method, time, 0f); }
		public void InvokeRepeating(string method, float time, float repeatRate)
		{
			EngineHost.invokes.Add(new EngineHost.Timer { owner = this, method = method, due = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke() { EngineHost.invokes.RemoveAll(t => t.owner == (object)this); }

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.Start(this, routine); }
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentT; } set { SetParent(value); } }
		void SetParent(Transform p)
		{
			if (p == parentT) return;
			bool was = gameObject.activeInHierarchy;
			if (parentT != null) parentT.children.Remove(this); else EngineHost.roots.Remove(gameObject);
			parentT = p;
			if (p != null) { p.children.Add(this); gameObject.inScene = p.gameObject.inScene; }
			else if (gameObject.inScene) EngineHost.roots.Add(gameObject);
			if (was != gameObject.activeInHierarchy) EngineHost.ActiveChanged(gameObject, !was);
		}
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		// World position: the parents' offsets and scales (rotation is not modelled).
		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
			set
			{
				if (parentT == null) { localPosition = value; return; }
				Vector3 s = parentT.lossyScale, d = value - parentT.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object wait;
		internal int frame;
	}
	public class YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
}
