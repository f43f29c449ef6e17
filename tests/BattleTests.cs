using System.Reflection;
using GameDefine;
using StaticData;
using UnityEngine;
using Xunit;

/// <summary>The battle scene (stage select, the run, the HUD, the result), driven like example/.</summary>
[Collection("Game")]
public class BattleTests
{
	const string Select = "UI/PanelSelectStage(Clone)/";
	const string Hud = "UI/m_panelPlayFrame/m_panelPlay/";
	const string Result = "UI/PanelResult(Clone)/";

	public BattleTests()
	{
		Host.Setup();
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		EngineHost.LoadScene("GameTitle");
		EngineHost.Step();
		UIPanelPlayBack._SelectWorld = 0;
		typeof(UIPanelSelectStage).GetField("_LastSelectIndex", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
	}

	static string Do(params string[] lines)
	{
		string text = "";
		foreach(string line in lines)
			text += Host.Execute(line);
		return text;
	}

	static string Text(string path)
	{
		GameObject go = EngineHost.Find(path);
		Assert.True(go != null, "no active object " + path);
		return go.GetComponent<UILabel>().text;
	}

	static void ToBattle()
	{
		EngineHost.LoadScene("GamePlay");
		Do("wait 1");
	}

	[Fact]
	public void Explore()
	{
		ToBattle();
		System.Console.WriteLine(Do("show"));
		Do("click " + Select + "m_btnBattleFrame/m_btnBattle");
		System.Console.WriteLine(Do("show"));
	}
}
