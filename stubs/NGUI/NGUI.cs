// Stands in for the NGUI kit: widgets (UIWidget, UILabel, UISprite), UIGrid, UIScrollBar, UIButton, UIEventListener, Localization, NGUITools.Click.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
	void Update() { repositionNow = false; }
}

public class UIScrollBar : MonoBehaviour
{
	public float value;
}

/// <summary>isEnabled false: NGUITools.Click ignores the object.</summary>
public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener l = go.GetComponent<UIEventListener>();
		return l != null ? l : go.AddComponent<UIEventListener>();
	}
	void OnClick() { if (onClick != null) onClick(gameObject); }
}

public static class NGUITools
{
	/// <summary>An NGUI click on go: ignored (false) unless go is active in the hierarchy and has no
	/// disabled UIButton; else go receives OnClick (UIEventListener.onClick runs) and true is returned.</summary>
	public static bool Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		UIButton b = go.GetComponent<UIButton>();
		if (b != null && !b.isEnabled) return false;
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}
}

/// <summary>Texts from the file Resources/Localization (lines "Key=Text", '#' starts a comment line, "\n" in a text is a line break).
/// A missing key returns the key; args go through string.Format.</summary>
public static class Localization
{
	static Dictionary<string, string> texts;

	public static string Get(string key, params object[] args)
	{
		if (texts == null) Load();
		string s;
		if (!texts.TryGetValue(key, out s)) return key;
		if (args == null || args.Length == 0) return s;
		return string.Format(s, args);
	}

	static void Load()
	{
		texts = new Dictionary<string, string>();
		TextAsset t = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		foreach (string raw in t.text.Split('\n'))
		{
			string line = raw.TrimEnd('\r');
			if (line.Length == 0 || line.StartsWith("#")) continue;
			int i = line.IndexOf('=');
			if (i <= 0) continue;
			texts[line.Substring(0, i).Trim()] = line.Substring(i + 1).Replace("\\n", "\n");
		}
	}
}
