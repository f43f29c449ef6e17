using UnityEngine;
using Xunit;

/// <summary>What the scene tests share: a new game at the title, driven like example/.</summary>
public abstract class GameDriver
{
	protected const string L = "UI/m_panelLobbyFrame/m_panelLobby/";
	protected const string Weapon = L + "m_panelWeaponFrame/m_panelWeapon/m_obContentFrame/";
	protected const string Box = "UI/PanelMessagebox(Clone)/";
	protected const string Message = Box + "m_strContentFrame/m_strContent";

	protected GameDriver()
	{
		Host.Setup();
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		EngineHost.LoadScene("GameTitle");
		EngineHost.Step();
	}

	// Runs the lines as typed at the console; no script may fail.
	protected static void Do(params string[] lines)
	{
		foreach(string line in lines)
			Host.Execute(line);
		Assert.Empty(EngineHost.Errors);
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
		Assert.Equal("GameLobby", EngineHost.CurrentSceneName);
	}

	protected static void Tab(string name)
	{
		Do("click " + L + "m_btn" + name + "Frame/m_btn" + name);
	}
}
