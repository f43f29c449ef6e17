using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>What the scene tests share: a new game at the title, driven like example/.</summary>
public abstract class GameDriver
{
	protected const string L = "UI/m_panelLobbyFrame/m_panelLobby/";
	protected const string Weapon = L + "m_panelWeaponFrame/m_panelWeapon/m_obContentFrame/";
	protected const string Box = "UI/PanelMessagebox(Clone)/";
	protected const string Message = Box + "m_strContentFrame/m_strContent";

	static StringWriter output;
	// What the game printed since the test began.
	protected static string Output { get { return output.ToString(); } }

	protected GameDriver()
	{
		output = new StringWriter();
		Console.SetOut(output);
		Console.SetError(output);
		Host.Setup();
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		EngineHost.LoadScene("GameTitle");
		EngineHost.Step();
	}

	// Runs the lines as typed at the console and returns what they printed; no script may fail.
	protected static string Do(params string[] lines)
	{
		int from = output.GetStringBuilder().Length;
		foreach(string line in lines)
			Host.Execute(line);
		Assert.DoesNotContain("Exception: ", output.ToString());
		return output.ToString().Substring(from);
	}

	protected static string Text(string path)
	{
		GameObject go = EngineHost.Find(path);
		Assert.True(go != null, "no active object " + path);
		return go.GetComponent<UILabel>().text;
	}

	protected static bool Active(string path)
	{
		return EngineHost.Find(path.TrimEnd('/')) != null;
	}

	protected static void ToLobby()
	{
		Do("click UI/UIPanelTitle/m_btnNextFrame/m_btnNext", "wait 2");
		Assert.True(Active(L));
	}

	protected static void Tab(string name)
	{
		Do("click " + L + "m_btn" + name + "Frame/m_btn" + name);
	}
}
