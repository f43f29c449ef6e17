using UnityEngine;

/// <summary>The scene builders (one per scene, in build order). Each scene's helper fills its own.</summary>
public static class Scenes
{
	/// <summary>UI (GameState: GameTitle loads tables and player data) / UIPanelTitle, and the managers that live across scenes.</summary>
	public static void BuildTitle()
	{
		GameObject ui = Host.Add(null, "UI", typeof(GameTitle));
		ui.tag = "GameState";
		UIPanelTitle title = Host.Add<UIPanelTitle>(ui, "UIPanelTitle");
		Field<GameObject>(title, "m_obPressTab").AddComponent<UILabel>().text = "Touch to start";
		foreach(System.Type t in new[] { typeof(AudioManager), typeof(AntiCheatManager), typeof(AdMobManager), typeof(GoogleIABEventListener), typeof(UnityAdsManager) })
			Host.Add(null, t.Name, t);
	}

	/// <summary>UI (GameState: GameLobby) / m_panelLobbyFrame/m_panelLobby with the tabs; popups are made under UI.</summary>
	public static void BuildLobby()
	{
		GameObject ui = Host.Add(null, "UI", typeof(GameLobby));
		ui.tag = "GameState";
		UIPanelLobby lobby = Field<UIPanelLobby>(ui.GetComponent<GameLobby>(), "m_panelLobby");
		foreach(string name in new[] { "m_effReinforceSuccess", "m_effReinforceFailed" })
		{
			OnceAnimation eff = Field<OnceAnimation>(lobby, name);
			typeof(OnceAnimation).GetField("m_lifetime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(eff, 0.5f);
			eff.gameObject.AddComponent<UISprite>().spriteName = name.Substring(5);
		}
		// The main tab's stage-reward notice is a sprite, so `show` prints it while it is on.
		Field<GameObject>(Field<UIPanelMain>(lobby, "m_panelMain"), "m_obNoticReward").AddComponent<UISprite>().spriteName = "lobby_notice";
	}

	internal static T Field<T>(Component c, string name)
	{
		return (T)c.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(c);
	}

	/// <summary>
	/// UI (GameState: GamePlay) / m_panelPlayFrame/m_panelPlay (HUD), m_panelPlayBackFrame/m_panelPlayBack
	/// (landscape), m_camera2dFrame/m_camera2d, UIPanelTutorial/m_obWindow/{m_strText, m_btnNext}; the
	/// swords (Sword0.. at screen 120+120*(n%5), 260-200*(n/5)) and the enemy (Enemy<stage>) are made
	/// under UI by the run, popups (PanelSelectStage, PanelResult, PanelMessagebox) by GetPanel.
	/// </summary>
	public static void BuildPlay()
	{
		const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
		System.Action<Component, string, object> set = (c, name, value) => c.GetType().GetField(name, Private).SetValue(c, value);
		GameObject ui = Host.Add(null, "UI", typeof(GamePlay));
		ui.tag = "GameState";
		UIPanelPlay play = Field<UIPanelPlay>(ui.GetComponent<GamePlay>(), "m_panelPlay");

		// The flying letter: it drifts while FlyWordMission00 loops; the catch clip FlyWordMission01 raises
		// onAnimationEvent, which AnimationEvent (named obWordMission) hands to the panel.
		Animation fly = Field<Animation>(play, "m_animFlyWord");
		fly.gameObject.name = "obWordMission";
		fly.gameObject.AddComponent<UILabel>();
		set(fly.gameObject.AddComponent<AnimationEvent>(), "m_sender", play.gameObject);
		AnimationClip drift = new AnimationClip { length = 1f, wrapMode = WrapMode.Loop };
		AnimationClip caught = new AnimationClip { length = 0.5f };
		caught.AddEvent(0.2f, "onAnimationEvent");
		fly.AddClip(drift, "FlyWordMission00");
		fly.AddClip(caught, "FlyWordMission01");

		// Two paid buff icons (2x attack, 2x gold), six ability slots (each knowing its index), five letters.
		UIBuff[] buff = Field<UIBuff[]>(play, "m_buff");
		UIAbility[] ability = Field<UIAbility[]>(play, "m_obAbility");
		for(int i = 0; i < buff.Length; i++)
		{
			Field<UILabel[]>(play, "m_strWordEnable")[i].transform.parent.gameObject.SetActive(i < 5);
			Field<UILabel[]>(play, "m_strWordDisable")[i].transform.parent.gameObject.SetActive(i < 5);
			set(buff[i], "m_index", i < 2 ? i : 0);
			buff[i].gameObject.AddComponent<UISprite>().spriteName = i == 0 ? "buff_att2x" : "buff_gold2x";
			buff[i].transform.parent.gameObject.SetActive(i < 2);
			set(ability[i], "m_index", i);
			ability[i].transform.parent.gameObject.SetActive(i < 6);
		}

		GameObject tutorial = Host.Add(ui, "UIPanelTutorial");
		GameObject window = Host.Add(tutorial, "m_obWindow");
		UIPanelTutorial panel = tutorial.AddComponent<UIPanelTutorial>();
		set(panel, "m_obWindow", window);
		set(panel, "m_strText", Host.Add<UILabel>(window, "m_strText"));
		set(panel, "m_btnNext", Host.Add(window, "m_btnNext", typeof(UIButton)));
	}
}
