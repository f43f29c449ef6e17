using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part (what the Unity editor's scenes and prefabs give the scripts): scene registration,
/// prefab templates, filling empty serialized fields, and the typed commands.
/// </summary>
public static class Host
{
	static readonly Assembly game = typeof(LevelLoadFade).Assembly;

	public static void Setup()
	{
		EngineHost.RegisterScene("GameTitle", Scenes.BuildTitle);
		EngineHost.RegisterScene("GameLobby", Scenes.BuildLobby);
		EngineHost.RegisterScene("GamePlay", Scenes.BuildPlay);
		EngineHost.PrefabResolver = Resolve;
	}

	/// <summary>Prefabs/UI/PanelX: object "PanelX" with component UIPanelX, filled; other paths: blank placeholders.</summary>
	static UnityEngine.Object Resolve(string path, Type type)
	{
		string last = path.Substring(path.LastIndexOf('/') + 1);
		if(type == typeof(AudioClip))
			return new AudioClip { name = last };
		GameObject go = new GameObject(last);
		Type panel = path.StartsWith("Prefabs/UI/") ? game.GetType("UI" + last) : null;
		if(panel != null && typeof(Component).IsAssignableFrom(panel))
			Fill(go.AddComponent(panel));
		if(last == "PanelMakingDone") // the prefab's share buttons sit inside its share board
		{
			Component done = go.GetComponent(panel);
			Transform board = Scenes.Field<GameObject>(done, "m_shareBoard").transform;
			foreach(string b in new[] { "m_btnFacebook", "m_btnTwitter" })
				Scenes.Field<GameObject>(done, b).transform.parent.parent = board;
		}
		return go;
	}

	/// <summary>Creates an object named NAME under PARENT (a root when null) carrying COMPONENTS, each filled.</summary>
	public static GameObject Add(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if(parent != null)
			go.transform.parent = parent.transform;
		foreach(Type t in components)
			Fill(go.AddComponent(t));
		return go;
	}

	public static T Add<T>(GameObject parent, string name) where T : Component
	{
		return (T)Add(parent, name, typeof(T)).GetComponent(typeof(T));
	}

	/// <summary>
	/// Fills every still-null [SerializeField] field of C (GameObject, component and arrays of them) with a
	/// new child object named after the field, inside a frame object "FIELDFrame" of its own:
	/// C/m_btnOKFrame/m_btnOK. Arrays get 8 elements m_x0..m_x7, each in m_xNFrame. A component field gets a
	/// child carrying that component; a GameObject m_obContent gets the component OWNERContent; a GameObject
	/// named m_btn* gets a UIButton. Game components on new children are filled in turn.
	/// </summary>
	public static void Fill(Component c)
	{
		Fill(c, 0);
	}

	static void Fill(Component c, int depth)
	{
		if(c == null || depth > 6)
			return;
		for(Type t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
		{
			foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if(!f.IsDefined(typeof(SerializeField)) || !IsNull(f.GetValue(c)))
					continue;
				Type ft = f.FieldType;
				if(ft.IsArray && Fillable(ft.GetElementType()))
				{
					Array a = Array.CreateInstance(ft.GetElementType(), 8);
					for(int i = 0; i < 8; i++)
						a.SetValue(Child(c, f.Name + i, ft.GetElementType(), depth), i);
					f.SetValue(c, a);
				}
				else if(Fillable(ft))
					f.SetValue(c, Child(c, f.Name, ft, depth));
				else if(typeof(UnityEngine.Object).IsAssignableFrom(ft) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
				{
					UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(ft);
					asset.name = f.Name;
					f.SetValue(c, asset);
				}
			}
		}
	}

	static bool IsNull(object v)
	{
		return v == null || (v is UnityEngine.Object o && o == null);
	}

	static bool Fillable(Type t)
	{
		return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Transform));
	}

	static object Child(Component owner, string name, Type type, int depth)
	{
		GameObject frame = new GameObject(name + "Frame");
		frame.transform.parent = owner.transform;
		GameObject go = new GameObject(name);
		go.transform.parent = frame.transform;
		if(type == typeof(GameObject))
		{
			if(name.StartsWith("m_btn"))
				go.AddComponent<UIButton>();
			if(name == "m_obContent")
			{
				Type content = game.GetType(owner.GetType().Name + "Content");
				if(content != null && typeof(Component).IsAssignableFrom(content))
					Fill(go.AddComponent(content), depth + 1);
			}
			return go;
		}
		Component c = go.AddComponent(type);
		Fill(c, depth + 1);
		return c;
	}

	/// <summary>Runs one command: click PATH (an NGUI click, then 1 frame), tap X Y (pressed for 1 frame,
	/// released for 1), wait SECONDS (frames of 1/30 s), show (active labels and sprites with their paths), quit.</summary>
	public static void Execute(string line)
	{
		line = line.Trim();
		string[] parts = line.Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch(parts[0])
		{
		case "click":
			GameObject go = EngineHost.Find(arg);
			if(go == null)
				Console.WriteLine("no active object: " + arg);
			else if(!NGUITools.Click(go))
				Console.WriteLine("ignored: " + arg);
			EngineHost.Step();
			break;
		case "tap":
			string[] xy = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			float x, y;
			if(xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				|| !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
			{
				Console.WriteLine("usage: tap X Y");
				break;
			}
			EngineHost.SetMouse(true, new Vector3(x, y, 0));
			EngineHost.Step();
			EngineHost.SetMouse(false, new Vector3(x, y, 0));
			EngineHost.Step();
			break;
		case "wait":
			float s;
			if(!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out s))
				Console.WriteLine("usage: wait SECONDS");
			else
				EngineHost.Run(s);
			break;
		case "show":
			foreach(GameObject root in EngineHost.Roots)
				Show(root, root.name);
			break;
		case "quit":
			EngineHost.QuitRequested = true;
			break;
		default:
			Console.WriteLine("unknown command: " + line + " (click PATH, tap X Y, wait SECONDS, show, quit)");
			break;
		}
	}

	static void Show(GameObject go, string path)
	{
		if(!go.activeSelf)
			return;
		foreach(UILabel l in go.GetComponents<UILabel>())
			Console.WriteLine(path + ": " + (l.text ?? "").Replace("\n", "\\n"));
		foreach(UISprite s in go.GetComponents<UISprite>())
			Console.WriteLine(path + ": [" + s.spriteName + " " + s.fillAmount.ToString("0.###", CultureInfo.InvariantCulture) + "]");
		foreach(Transform t in go.transform)
			Show(t.gameObject, path + "/" + t.name);
	}
}
