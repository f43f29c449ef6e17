// Stands in for the Unity engine's player loop: scenes, frames (FixedUpdate once per frame, before Update), messages, timers, coroutines, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal class Timer { public MonoBehaviour owner; public string method; public float due, rate; }

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Timer> invokes = new List<Timer>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Behaviour> pendingAwake = new List<Behaviour>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool makingTemplate, building, inFrame;
		static int pendingScene = -1;

		public static Func<string, Type, Object> PrefabResolver;
		public static bool QuitRequested;
		internal static int FrameCount;
		public static IEnumerable<GameObject> Roots { get { return roots.FindAll(g => !g.destroyed); } }

		public static void RegisterScene(string name, Action build)
		{
			int i = SceneIndex(name);
			if (i >= 0) scenes[i] = new KeyValuePair<string, Action>(name, build);
			else scenes.Add(new KeyValuePair<string, Action>(name, build));
		}
		public static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }

		public static void LoadScene(string name)
		{
			int i = SceneIndex(name);
			if (i < 0) throw new ArgumentException("Scene '" + name + "' is not registered");
			LoadScene(i);
		}
		public static void LoadScene(int index)
		{
			if (index < 0 || index >= scenes.Count) throw new ArgumentException("Scene " + index + " is not registered");
			if (inFrame) { pendingScene = index; return; }
			pendingScene = -1;
			foreach (GameObject g in roots.ToArray()) if (!g.dontDestroy) DestroyNow(g);
			building = true;
			try { scenes[index].Value(); }
			finally { building = false; }
			Behaviour[] list = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (Behaviour b in list) if (!b.destroyed && !b.awoken && b.gameObject.activeInHierarchy) Awaken(b);
		}

		public static void Reset()
		{
			foreach (GameObject g in roots.ToArray()) DestroyNow(g);
			roots.Clear(); pendingDestroy.Clear(); invokes.Clear(); coroutines.Clear(); pendingAwake.Clear();
			pendingScene = -1; QuitRequested = false; FrameCount = 0;
			Time.time = 0; Time.deltaTime = 1f / 30f;
			Input.pressed = false;
			Resources.cache.Clear();
		}

		public static void SetMouse(bool pressed, Vector3 position) { Input.pressed = pressed; Input.mousePosition = position; }

		public static void Run(float seconds)
		{
			// Unity's frame time varies, but here every frame lasts 1/30 s, so a duration becomes
			// a whole count of Step calls: 1.0 s gives 30 and 0.1 s gives 3.
			int n = (int)Math.Round(seconds * 30f);
			for (int i = 0; i < n && !QuitRequested; i++) Step();
		}

		public static void Step(float dt = 1f / 30f)
		{
			inFrame = true;
			FrameCount++;
			Time.deltaTime = dt;
			Time.time += dt;
			try
			{
				List<Behaviour> live = Live();
				foreach (Behaviour b in live)
					if (Alive(b) && !b.started) { b.started = true; if (b is MonoBehaviour) Call(b, "Start"); }
				foreach (Behaviour b in live)
					if (Alive(b) && b.started) { if (b is MonoBehaviour) { Call(b, "FixedUpdate"); Call(b, "Update"); } else b.Tick(dt); }
				foreach (Timer t in invokes.ToArray())
				{
					int guard = 0;
					while (t.due <= Time.time + 1e-5f && invokes.Contains(t) && guard++ < 100)
					{
						if (t.owner.destroyed) { invokes.Remove(t); break; }
						if (t.rate > 0) t.due += t.rate; else invokes.Remove(t);
						Call(t.owner, t.method);
					}
				}
				Resume(false);
				Resume(true);
				for (int i = 0; i < pendingDestroy.Count; i++) DestroyNow(pendingDestroy[i]);
				pendingDestroy.Clear();
			}
			finally { inFrame = false; }
			coroutines.RemoveAll(c => c.done);
			if (pendingScene >= 0) LoadScene(pendingScene);
		}

		static bool Alive(Behaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }
		static List<Behaviour> Live()
		{
			List<Behaviour> l = new List<Behaviour>();
			foreach (GameObject g in AllObjects())
				foreach (Component c in g.components) if (c is Behaviour b) l.Add(b);
			return l;
		}

		internal static IEnumerable<GameObject> AllObjects()
		{
			Stack<GameObject> st = new Stack<GameObject>();
			for (int i = roots.Count - 1; i >= 0; i--) st.Push(roots[i]);
			while (st.Count > 0)
			{
				GameObject g = st.Pop();
				if (g.destroyed || !g.activeSelf) continue;
				yield return g;
				List<Transform> ch = g.transform.children;
				for (int i = ch.Count - 1; i >= 0; i--) st.Push(ch[i].gameObject);
			}
		}

		/// <summary>The active object at PATH: names from a root joined by '/'.</summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.Split('/');
			foreach (GameObject r in roots.ToArray())
			{
				GameObject g = FindIn(r, parts, 0);
				if (g != null) return g;
			}
			return null;
		}
		static GameObject FindIn(GameObject g, string[] parts, int i)
		{
			if (g.destroyed || !g.activeSelf || g.name != parts[i]) return null;
			if (i == parts.Length - 1) return g;
			foreach (Transform c in g.transform.children.ToArray())
			{
				GameObject f = FindIn(c.gameObject, parts, i + 1);
				if (f != null) return f;
			}
			return null;
		}

		// ---- messages ----
		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.ContainsGenericParameters) { m = mi; break; }
			methods[(type, name)] = m;
			return m;
		}

		/// <summary>Calls a message method by name (private too); returns false if the component has none.</summary>
		internal static bool Call(Component c, string name, object arg = null)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new object[] { arg != null && pt.IsInstanceOfType(arg) ? arg : (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try
			{
				object r = m.Invoke(c, args);
				if (r is IEnumerator e && c is MonoBehaviour mb) Start(mb, e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			return true;
		}

		internal static void Added(Component c)
		{
			if (!(c is Behaviour b) || !c.gameObject.inScene) return;
			if (building) pendingAwake.Add(b);
			else if (c.gameObject.activeInHierarchy) Awaken(b);
		}

		internal static void Awaken(Behaviour b)
		{
			b.awoken = true;
			Call(b, "Awake");
			if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (!go.inScene || building || go.destroyed || go.activeInHierarchy != nowActive) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is Behaviour b) || b.destroyed) continue;
				if (nowActive) { if (!b.awoken) Awaken(b); else if (b.enabled) Call(b, "OnEnable"); }
				else if (b.awoken)
				{
					if (b.enabled) Call(b, "OnDisable");
					if (b is MonoBehaviour mb) StopCoroutines(mb);
				}
			}
			foreach (Transform ch in go.transform.children.ToArray())
				if (ch.gameObject.activeSelf) ActiveChanged(ch.gameObject, nowActive);
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy && g.inScene) { g.SetActive(false); g.active = true; }
				Kill(g);
				Transform t = g.transform;
				if (t.parentT != null) t.parentT.children.Remove(t);
				roots.Remove(g);
			}
			else if (o is Component c)
			{
				// Unity refuses to destroy a Transform and logs an error; here the call just
				// returns with nothing changed.
				if (c is Transform) return;
				if (c is Behaviour b && b.awoken)
				{
					if (b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
					Call(b, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour mb) { StopCoroutines(mb); invokes.RemoveAll(t => t.owner == mb); }
			}
			else o.destroyed = true;
		}

		static void Kill(GameObject g)
		{
			foreach (Transform ch in g.transform.children.ToArray()) Kill(ch.gameObject);
			foreach (Component c in g.components.ToArray())
				if (c is Behaviour b && b.awoken) Call(b, "OnDestroy");
			foreach (Component c in g.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour mb) { StopCoroutines(mb); invokes.RemoveAll(t => t.owner == mb); }
			}
			g.destroyed = true;
		}

		// ---- coroutines ----
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			Advance(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour mb) { foreach (Coroutine c in coroutines) if (c.owner == (object)mb) c.done = true; }

		static void Advance(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { c.done = true; Debug.LogException(e); return; }
			c.frame = FrameCount;
			c.wait = c.routine.Current;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				object w = c.wait;
				bool go;
				// Any other yielded value, null or any yield instruction, resumes on the next
				// frame; in Unity a WaitForSeconds waits out its time and a yielded Coroutine
				// waits for that routine to finish.
				if (w is WaitForEndOfFrame) go = endOfFrame;
				else if (endOfFrame) go = false;
				else if (w is WWW www) go = www.isDone;
				else go = FrameCount > c.frame;
				if (go) Advance(c);
			}
		}
	}

	/// <summary>Instantiate: copies a hierarchy; references that pointed inside it point at the copies.</summary>
	static class Copier
	{
		internal static Object Copy(Object original)
		{
			if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
			// Only a GameObject can be copied here: any other Object fails this cast, while
			// Unity's Instantiate also takes a component and returns the matching component of the
			// copy.
			GameObject src = (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject root = Clone(src, map, pairs);
			root.name = src.name + "(Clone)";
			for (int i = 0; i < pairs.Count; i += 2) Fields(pairs[i], pairs[i + 1], map);
			bool inScene = !EngineHost.makingTemplate;
			foreach (Object o in map.Values) if (o is GameObject g) g.inScene = inScene;
			if (inScene) EngineHost.roots.Add(root);
			if (inScene)
				foreach (Object o in map.Values)
					if (o is Behaviour b && b.gameObject.activeInHierarchy && !b.awoken) EngineHost.Added(b);
			return map[original];
		}

		static GameObject Clone(GameObject g, Dictionary<Object, Object> map, List<Component> pairs)
		{
			bool was = EngineHost.makingTemplate;
			EngineHost.makingTemplate = true;
			GameObject n = new GameObject(g.name);
			EngineHost.makingTemplate = was;
			n.tag = g.tag; n.active = g.activeSelf;
			map[g] = n;
			Transform t = g.transform, nt = n.transform;
			map[t] = nt;
			nt.localPosition = t.localPosition; nt.localScale = t.localScale;
			foreach (Component c in g.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = n;
				n.components.Add(nc);
				map[c] = nc;
				pairs.Add(c); pairs.Add(nc);
			}
			foreach (Transform ch in t.children)
			{
				GameObject cc = Clone(ch.gameObject, map, pairs);
				cc.transform.parentT = nt;
				nt.children.Add(cc.transform);
			}
			return n;
		}

		static void Fields(Component from, Component to, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (t.Assembly != engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			// Only Objects and arrays are remapped; any other value, including a List or an
			// instance of a serializable class, stays one instance shared by the original and the
			// copy, whereas Unity's Instantiate gives the copy its own.
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			if (v is Array a)
			{
				Array b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
				return b;
			}
			return v;
		}
	}
}
