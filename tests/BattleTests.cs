/*
 * Plays the battle scene by typing console commands through GameDriver.Do, with each test starting
 * from the fresh title that GameDriver's constructor sets up. The constructor also resets two
 * static values of the stage select. Most tests first set saved values in Define, then call
 * ToBattle, and play the run through Start, Arm and Attack. Outcomes that depend on chance are
 * fixed by seeding Random.InitState, and the test's own loops are bounded so that a run that goes
 * wrong fails instead of hanging. The last tests also call GamePlay.OnSwordHit directly, so they
 * can measure single hits without flight or timing.
 */
using System.Reflection;
using GameDefine;
using StaticData;
using UnityEngine;
using Xunit;

/// <summary>The battle scene (stage select, the run, the HUD, the result), driven like example/.</summary>
[Collection("Game")]
public class BattleTests : GameDriver
{
	const string Select = "UI/PanelSelectStage(Clone)/";
	const string Hud = "UI/m_panelPlayFrame/m_panelPlay/";
	const string Result = "UI/PanelResult(Clone)/";

	public BattleTests()
	{
		// The selected world and the last selected button are static, so without this reset they
		// would carry the previous test's choice into this one's stage select. The button index is
		// private, so it is reset through reflection.
		UIPanelPlayBack._SelectWorld = 0;
		typeof(UIPanelSelectStage).GetField("_LastSelectIndex", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
	}

	static void ToBattle()
	{
		EngineHost.LoadScene("GamePlay");
		// Gives the newly loaded scene one second of game time before the test reads it.
		Do("wait 1");
	}

	static void Start(int button)
	{
		// The button index is padded to four digits to match the children's names: 9 gives "0009"
		// and 12 gives "0012".
		Do("click " + Select + "m_obContentFrame/" + button.ToString("D4"), "click " + Select + "m_btnBattleFrame/m_btnBattle");
	}

	// Slots 0..count-1 hold weapon idnr (10 kills any enemy below stage ~120 in one hit).
	static void Arm(int idnr, int count)
	{
		Define._weaponCount.Int = count;
		for(int i = 0; i < count; i++)
			iWeapon.SetIdnr(i, idnr);
	}

	// Taps every sword (rows of five from 120,260) once, then waits for them to be ready again.
	static void Attack(int swords)
	{
		for(int i = 0; i < swords; i++)
			Do("tap " + (120 + i % 5 * 120) + " " + (260 - i / 5 * 200));
		Do("wait 3.2");
	}

	[Fact]
	public void Battle_StageSelectButtonsCover10Then20Stages()
	{
		ToBattle();
		Assert.Equal("41", Text(Select + "m_obContentFrame/0004/m_strNoFrame/m_strNo"));
		Assert.Null(EngineHost.Find(Select + "m_obContentFrame/0005"));

		// At the start, five buttons cover ten stages each (1, 11 … 41). At best stage 100,
		// buttons 0–9 still start at 1 … 91, and from button 10 each covers twenty: 10 starts at
		// 101, 11 at 121 and 12 at 141, so button 13 does not exist.
		Define._stageNo.Int = 100;
		ToBattle();
		Assert.Equal("91", Text(Select + "m_obContentFrame/0009/m_strNoFrame/m_strNo"));
		Assert.Equal("101", Text(Select + "m_obContentFrame/0010/m_strNoFrame/m_strNo"));
		Assert.Equal("141", Text(Select + "m_obContentFrame/0012/m_strNoFrame/m_strNo"));
		Assert.Null(EngineHost.Find(Select + "m_obContentFrame/0013"));
	}

	[Fact]
	public void Battle_StageRewardClaimedOnce()
	{
		iReward reward = RewardTable.Instance.GetInfo.Find(r => r.StageNo < 100 ? r.StageNo % 10 == 0 : (r.StageNo - 100) % 20 == 0);
		Assert.True(reward != null, "no reward on a stage button's first stage");
		int stage = reward.StageNo;
		Define._stageNo.Int = stage;
		ToBattle();
		// Turns the stage into its button: stage 40 gives 40/10 = 4, so "0004", and stage 140
		// gives 10 + 40/20 = 12, so "0012".
		string row = Select + "m_obContentFrame/" + (stage < 100 ? stage / 10 : 10 + (stage - 100) / 20).ToString("D4") + "/";
		int gem = Define._gemCount.Int, stone = Define._stoneCount.Int;
		BigInteger coin = Define._coin;
		Do("click " + row + "m_btnGetFrame/m_btnGet");
		// The reward type picks which balance to compare: 0 is coin, 1 is gems, and any other type
		// is stones. The gain is measured against the balances read before the click.
		BigInteger got = reward.GetRewardType() == 0 ? Define._coin - coin : reward.GetRewardType() == 1 ? Define._gemCount.Int - gem : Define._stoneCount.Int - stone;
		Assert.Equal(reward.GetRewardCoin(), got);
		Assert.Null(EngineHost.Find(row + "m_btnGetFrame/m_btnGet"));
		Assert.NotNull(EngineHost.Find(row + "m_strRewardCompleteFrame/m_strRewardComplete"));
		// The received flags are indexed by ID - 1, so a reward with ID 1 sits at index 0.
		Assert.True(RewardTable.Instance.isReceived(reward.ID - 1));
	}

	[Fact]
	public void Battle_WorldChangeSwapsBackground()
	{
		Define._stageNo.Int = 1000;
		ToBattle();
		const string back = "UI/m_panelPlayBackFrame/m_panelPlayBack/";
		// The stage select opens on the best stage's button: stage 1000 is world 1.
		Assert.NotNull(EngineHost.Find(back + "Landscape01(Clone)"));
		Assert.Null(EngineHost.Find(back + "Landscape00(Clone)"));
		Assert.Equal("Dark Forest", Text(Select + "m_strFieldNameFrame/m_strFieldName"));
		Do("click " + Select + "m_obContentFrame/0000");
		Assert.NotNull(EngineHost.Find(back + "Landscape00(Clone)"));
		Assert.Null(EngineHost.Find(back + "Landscape01(Clone)"));
		Assert.Equal("Green Plains", Text(Select + "m_strFieldNameFrame/m_strFieldName"));
	}

	[Fact]
	public void Battle_BattleButtonStartsTheRun()
	{
		Arm(1, 2);
		ToBattle();
		// The HUD does not exist until the battle button is clicked. Slot count 2 then shows up as
		// the swords Sword0 and Sword1.
		Assert.Null(EngineHost.Find(Hud));
		Do("click " + Select + "m_btnBattleFrame/m_btnBattle");
		Assert.Null(EngineHost.Find(Select));
		Assert.True(GamePlay.Instance.isStarted);
		Assert.Equal("STAGE 1", Text(Hud + "m_strStageNoFrame/m_strStageNo"));
		Assert.NotNull(EngineHost.Find("UI/Sword0"));
		Assert.NotNull(EngineHost.Find("UI/Sword1"));
		Assert.Equal("HP 30", Text("UI/Enemy0"));
	}

	[Fact]
	public void Battle_TapReadySwordKillsEnemiesForCoinAndStages()
	{
		Random.InitState(1);
		ToBattle();
		Start(0);
		// The half second lets the tapped sword reach the enemy, so the first hit shows in the
		// enemy's HP label.
		Do("tap 120 260", "wait 0.5");
		string hp = Text("UI/Enemy0");
		Assert.NotEqual("HP 30", hp);
		// Not ready yet: the second tap does nothing; a miss beside the sword neither.
		Do("tap 120 260", "tap 300 260", "wait 0.5");
		Assert.Equal(hp, Text("UI/Enemy0"));
		// At most four more rounds, stopping as soon as the first enemy is dead. stageNo 0 is the
		// stage shown as "STAGE 1".
		for(int i = 0; i < 4 && GamePlay.Instance.stageNo == 0; i++)
			Attack(1);
		Assert.Equal(1, GamePlay.Instance.stageNo);
		Assert.Equal(1, GamePlay.Instance.GetKillMobCount);
		Assert.Equal(1, StaticData.MissionTable.Instance.GetInfo[(int)StaticData.MissionTable.EventType.KILL].GetCount());
		// The kill's coin is checked three times: in Define, in the run's own total, and in the
		// text saved under "Bb".
		Assert.Equal((BigInteger)5, Define._coin);
		Assert.Equal((BigInteger)5, GamePlay.Instance.GetCoin);
		Assert.Equal("5", PlayerPrefs.GetString("Bb"));
		Assert.Equal("HP 32", Text("UI/Enemy1"));
	}

	[Fact]
	public void Battle_SkillShowHideRemembered()
	{
		ToBattle();
		Start(0);
		const string ability = Hud + "m_obAbility0Frame/m_obAbility0";
		Assert.NotNull(EngineHost.Find(ability));
		Do("click " + Hud + "m_btnSkillHideFrame/m_btnSkillHide");
		Assert.Null(EngineHost.Find(ability));
		ToBattle();
		Start(0);
		Assert.Null(EngineHost.Find(ability));
		Assert.NotNull(EngineHost.Find(Hud + "m_btnSkillShowFrame/m_btnSkillShow"));
		Do("click " + Hud + "m_btnSkillShowFrame/m_btnSkillShow");
		Assert.NotNull(EngineHost.Find(ability));
		Assert.Equal(1, PlayerPrefs.GetInt("isShowAbility", -1));

		Define._manaPoint.Int = 50;
		GamePlay.Instance.panelPlay.ActivityAbilityButton();
		Do("click " + ability + "/m_btnAbilityFrame/m_btnAbility");
		Assert.True(Define._manaPoint.Int < 50);
		Assert.Equal(1, StaticData.MissionTable.Instance.GetInfo[(int)StaticData.MissionTable.EventType.ABILITY].GetCount());
	}

	// The enemy's HP as its label shows it (exact below 1000).
	static double HP()
	{
		// Drops the "HP " prefix of the label, so "HP 30" gives 30.
		return double.Parse(GamePlay.Instance.enemy.GetComponent<UILabel>().text.Substring(3));
	}

	// One hit of the sword on the enemy, as GSword sends it; returns the HP it took.
	static double Hit(GSword sword)
	{
		double hp = HP();
		GamePlay.Instance.OnSwordHit(sword);
		return hp - HP();
	}

	[Fact]
	public void Battle_AbilitiesRushStrikeAndKeepTime()
	{
		Random.InitState(3);
		Define._stageNo.Int = 99;
		Arm(1, 2);
		iWeapon.SetMagicTypeA(0, (int)iWeapon.eMagic.AuraBladeTime);
		iWeapon.SetMagicPointA(0, 25);
		for(int i = 0; i < 6; i++)
			SkillTable.Instance.SetLv(i, 10);
		Define._manaPoint.Int = 100;
		ToBattle();
		Start(4);
		GSword sword0 = (GSword)GamePlay.Instance.arrClient[0], sword1 = (GSword)GamePlay.Instance.arrClient[1];
		System.Func<int, string> ability = i => "click " + Hud + "m_obAbility" + i + "Frame/m_obAbility" + i + "/m_btnAbilityFrame/m_btnAbility";

		// Sword Rush sends every ready sword; each of those hits deals 10 + Point 100.
		double hp = HP();
		Do(ability(0));
		Assert.Equal(GSword.eState.Attack, sword1.GetState);
		Do("wait 0.5");
		// Two ready swords each hit for 10 + 100, so the HP falls by 2 × 110 = 220. After the
		// rush, a plain hit of sword 0 is back to 10.
		Assert.Equal(220, hp - HP());
		Assert.Equal(10, Hit(sword0));

		// Lightning Storm strikes only at a multiple of ten hits since its click (110: certain).
		Do(ability(2));
		// With the count set to 108, the next hit is a plain 10, and the one after reaches 110 and
		// deals 20.
		GamePlay.Instance.panelPlay.GetAbilityButton(2).attCount = 108;
		Assert.Equal(10, Hit(sword1));
		Assert.Equal(20, Hit(sword1));

		// Aura Blade (+100%) stays on 20 s, 25 s for sword 0 with its 25% time enchantment.
		Do(ability(1), "wait 22");
		// After 22 s, sword 1's 20 s aura is over while sword 0's 25 s aura still doubles its hit.
		// Four seconds later (26 s in all) sword 0 is back to 10 as well.
		Assert.Equal(10, Hit(sword1));
		Assert.Equal(20, Hit(sword0));
		Do("wait 4");
		Assert.Equal(10, Hit(sword0));
	}

	[Fact]
	public void Battle_FlyingLetterCaughtIntoWord()
	{
		Random.InitState(2);
		Arm(10, 1);
		ToBattle();
		Start(0);
		const string letter = Hud + "m_animFlyWordFrame/obWordMission";
		// A letter may fly by after each minute of the run.
		for(int i = 0; i < 150 && EngineHost.Find(letter) == null; i++)
			Attack(1);
		Assert.NotNull(EngineHost.Find(letter));
		// Its one-time tutorial pauses the game until Next.
		Do("wait 2");
		Assert.Equal(Localization.Get("Tutorial20"), Text("UI/UIPanelTutorial/m_obWindow/m_strText"));
		Assert.True(Define._isPause);
		Do("click UI/UIPanelTutorial/m_obWindow/m_btnNext");
		Assert.False(Define._isPause);
		// Clicking Next records tutorial 1 as seen, so the pause is not shown again.
		Assert.Equal(1, UIPanelTutorial.Instance.GetTutorialEnableOfIndex(1));
		Do("click " + letter, "wait 1");
		Assert.Null(EngineHost.Find(letter));
		Assert.Equal("1/5 letters", Text(Hud + "m_strWordQuestProgressFrame/m_strWordQuestProgress"));
		Assert.Equal(1, WordMission.Instance.GetCurrentWordEnableCount());
	}

	[Fact]
	public void Battle_ExitAsksThenReturnsToLobby()
	{
		ToBattle();
		Start(0);
		Do("click " + Hud + "m_btnExitFrame/m_btnExit");
		Assert.Equal("Leave the battle?", Text(Message));
		Do("click " + Box + "m_btnOKFrame/m_btnOK", "wait 2");
		Assert.True(Active(L));
	}

	[Fact]
	public void Battle_TimerOutShowsResultSavesBestSendsSaveAndExits()
	{
		// Deletes the files of earlier runs, so that Assert.Single below only sees the file this
		// run sends.
		foreach(string old in System.IO.Directory.GetFiles(".", "ServerSave_*_guest.txt"))
			System.IO.File.Delete(old);
		Define._stageNo.Int = 99;
		Arm(10, 5);
		ToBattle();
		// Button 9 starts at stage 91, which is stageNo 90. Ten one-hit kills from two rounds of
		// five swords bring stageNo to 100.
		Start(9);
		Attack(5);
		Attack(5);
		Assert.Equal(100, GamePlay.Instance.stageNo);
		// Waits until the run's timer has run out. The returned output is then checked for the
		// score line that is posted.
		string shown = Do("wait 31");
		Assert.False(GamePlay.Instance.isStarted);
		Assert.Equal("100", Text(Result + "m_strLastStageFrame/m_strLastStage"));
		Assert.Equal("10", Text(Result + "m_strKillMobCountFrame/m_strKillMobCount"));
		Assert.Equal(100, Define._stageNo.Int);
		Assert.Equal(100, PlayerPrefs.GetInt("Bi"));
		Assert.Contains("PlayGameServices: score 100 to", shown);
		string[] sent = System.IO.Directory.GetFiles(".", "ServerSave_*_guest.txt");
		Assert.Single(sent);
		// The sent file must hold exactly the compressed form of the save string, and that string
		// includes the best stage as "Bi=100".
		Assert.Equal(Define.GetCompressed(UIPanelOption.onDataSaveToServe()), System.IO.File.ReadAllText(sent[0]));
		Assert.Contains("Bi=100", UIPanelOption.onDataSaveToServe());

		Do("click " + Result + "m_btnExitFrame/m_btnExit", "wait 2");
		Assert.True(Active(L));
	}
}
