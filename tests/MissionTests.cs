/*
 * Drives the lobby through GameDriver's Tab, Do, Text and Active helpers and checks the mission
 * list and the daily word against the counters kept in Define, MissionTable and WordMission. Each
 * test sets player values, calls ToLobby so the panels show them, then reads labels by scene path
 * and compares them with those counters. OpenWord rebuilds the shown word from the word panel's
 * letter slots. CollectAll feeds every letter of the current word back to WordMission, so a test
 * can move from an empty word to a full one. The asserts after Define.Instance.load_information
 * check the same values again once it has run.
 */
using GameDefine;
using StaticData;
using UnityEngine;
using Xunit;

/// <summary>Missions and the daily word, driven like example/.</summary>
[Collection("Game")]
public class MissionTests : GameDriver
{
	/// <summary>
	/// Rows are addressed by appending a two-digit index to this prefix, such as "05".
	/// </summary>
	const string Rows = L + "m_panelMissionFrame/m_panelMission/m_obContentFrame/";
	const string W = "UI/PanelWordMission(Clone)/";

	// The word as the panel shows it, opened with the lobby's button.
	static string OpenWord()
	{
		Tab("WordMission");
		string word = "";
		// Five slots are read in order, which matches the "x/5 letters" progress label the tests
		// check.
		for(int i = 0; i < 5; i++)
		{
			// Each slot has an Enable and a Disable label, and the active one decides which label
			// the letter is read from, so caught and uncaught letters are both picked up.
			string state = Active(W + "m_strTodayWordEnable" + i + "Frame/m_strTodayWordEnable" + i) ? "Enable" : "Disable";
			word += Text(W + "m_strTodayWord" + state + i + "Frame/m_strTodayWord" + state + i);
		}
		return word;
	}

	static void CollectAll()
	{
		// SetCollectWord is called once for each char, so a letter that occurs twice is passed
		// twice.
		foreach(char c in WordMission.Instance.GetCurrentWord())
			WordMission.Instance.SetCollectWord(c);
	}

	[Fact]
	public void Mission_EvolveReinforceAndShareCountUpAndARewardIsClaimedOnce()
	{
		// Slot 0 gets weapon 2 at level 9, with five of material 0 and 100000 coin, before the
		// lobby opens, so that the evolve click below has what it needs.
		iWeapon.SetIdnr(0, 2);
		iWeapon.SetLv(0, 9);
		Define._materialCount.SetAt(0, 5);
		Define._coin = 100000;
		ToLobby();
		Tab("Weapon");
		Do("click " + Weapon + "00/m_btnEvolutionFrame/m_btnEvolution", "wait 4");
		// The Facebook button shows WarningMsg03 while the Twitter button shows "Shared!"; these
		// are the only share clicks made before the mission tab is read.
		Do("click UI/PanelMakingDone(Clone)/m_shareBoardFrame/m_shareBoard/m_btnFacebookFrame/m_btnFacebook");
		Assert.Equal(Localization.Get("WarningMsg03"), Text(Message));
		Do("click UI/PanelMakingDone(Clone)/m_shareBoardFrame/m_shareBoard/m_btnTwitterFrame/m_btnTwitter", "wait 1");
		Assert.Equal("Shared!", Text(Message));
		// A fixed seed makes reinforce results repeat between runs; the loop keeps clicking while
		// slot 0's level is still 0, so it stops at the first level-up or after 40 clicks.
		Random.InitState(7);
		for(int i = 0; i < 40 && iWeapon.GetLv(0) == 0; i++)
			Do("click " + Weapon + "00/m_btnReinforceFrame/m_btnReinforce");

		Tab("Mission");
		// Rows 01 and 05 are done at 1/1, but only row 05 is checked as claimable; row 02 stands
		// at 1 of 5 and stays In progress.
		Assert.Equal("1/1", Text(Rows + "01/m_strCountFrame/m_strCount"));
		Assert.Equal("1/5", Text(Rows + "02/m_strCountFrame/m_strCount"));
		Assert.Equal("In progress", Text(Rows + "02/m_strStateFrame/m_strState"));
		Assert.Equal("1/1", Text(Rows + "05/m_strCountFrame/m_strCount"));
		Assert.Equal("Get reward", Text(Rows + "05/m_strStateFrame/m_strState"));

		Do("click " + Rows + "05/m_btnRewardFrame/m_btnReward", "wait 0.1");
		Assert.Equal("50", Text(L + "m_strGemFrame/m_strGem"));
		Assert.Equal("Reward received", Text(Rows + "05/m_strStateFrame/m_strState"));
		// A second claim on row 05, a claim on unfinished row 02 and one more SHARE event must
		// change nothing: gems stay at 50 after reload, and mission 5 keeps state Complete and
		// count 1.
		Do("click " + Rows + "05/m_btnRewardFrame/m_btnReward", "click " + Rows + "02/m_btnRewardFrame/m_btnReward");
		MissionManager.Instance.IncreaseEventCount((int)MissionTable.EventType.SHARE);
		Define.Instance.load_information();
		Assert.Equal(50, Define._gemCount.Int);
		Assert.Equal(iMission.eState.Complete, MissionTable.Instance.GetInfo[5].GetState());
		Assert.Equal(1, MissionTable.Instance.GetInfo[5].GetCount());
	}

	[Fact]
	public void WordMission_CaughtLettersShowInThePanelAndStay()
	{
		ToLobby();
		string word = OpenWord();
		Assert.Equal(WordMission.Instance.GetCurrentWord(), word);
		// '#' is passed as a letter too; the count of 1 below shows that it caught nothing.
		WordMission.Instance.SetCollectWord(word[0]);
		WordMission.Instance.SetCollectWord('#');
		Define.Instance.load_information();
		Assert.Equal(word, OpenWord());
		Assert.Equal("1/5 letters", Text(W + "m_strGoingPointFrame/m_strGoingPoint"));
		// Slot 0 shows its Enable label and hides its Disable one, matching the first letter
		// caught.
		Assert.True(Active(W + "m_strTodayWordEnable0Frame/m_strTodayWordEnable0"));
		Assert.False(Active(W + "m_strTodayWordDisable0Frame/m_strTodayWordDisable0"));
		Assert.Equal(1, WordMission.Instance.GetCurrentWordEnableCount());
	}

	[Fact]
	public void WordMission_EachTierIsClaimedOncePerWordAndANewWordFollows()
	{
		ToLobby();
		string reward = "click " + W + "m_btnRewardFrame/m_btnReward";
		// Each round fills the word and claims twice, and mission 0's count rises by exactly one,
		// so the second click claims nothing. After rounds 0 and 1 a new word starts at 0/5. After
		// round 2 the word stays full, shows "Reward received" and has state GetReward.
		for(int tier = 0; tier < 3; tier++)
		{
			CollectAll();
			string word = OpenWord();
			Assert.Equal("Get reward", Text(W + "m_strRewardStateFrame/m_strRewardState"));
			Do(reward, reward);
			Assert.Equal(tier + 1, MissionTable.Instance.GetInfo[0].GetCount());
			if(tier < 2)
			{
				Assert.NotEqual(word, OpenWord());
				Assert.Equal("0/5 letters", Text(W + "m_strGoingPointFrame/m_strGoingPoint"));
			}
		}
		// The three claimed tiers together give 1 stone, 20 gems and some coin.
		Assert.Equal(1, Define._stoneCount.Int);
		Assert.Equal(20, Define._gemCount.Int);
		Assert.True(Define._coin > 0);
		Assert.Equal("Reward received", Text(W + "m_strRewardStateFrame/m_strRewardState"));
		Assert.Equal("5/5 letters", Text(W + "m_strGoingPointFrame/m_strGoingPoint"));
		Assert.Equal(iMission.eState.GetReward, MissionTable.Instance.GetInfo[0].GetState());
	}

	[Fact]
	public void WordMission_ANewDayChangesTheWordAndRestartsTheWordMission()
	{
		ToLobby();
		string word = OpenWord();
		CollectAll();
		// Mission 0 is marked as finished at count 3, yet the word is unchanged until the day
		// value moves.
		MissionTable.Instance.GetInfo[0].SetCount(3);
		MissionTable.Instance.GetInfo[0].SetState(iMission.eState.GetReward);
		Assert.Equal(word, OpenWord());
		// Once element 6 of Define._wordMission is lowered by one, the panel shows a new word at
		// 0/5, In progress with reward point 1, and mission 0's count is back to 0.
		Define._wordMission.AddValue(6, -1);

		Assert.NotEqual(word, OpenWord());
		Assert.Equal("0/5 letters", Text(W + "m_strGoingPointFrame/m_strGoingPoint"));
		Assert.Equal("In progress", Text(W + "m_strRewardStateFrame/m_strRewardState"));
		Assert.Equal("1", Text(W + "m_strRewardPointFrame/m_strRewardPoint"));
		Assert.Equal(0, MissionTable.Instance.GetInfo[0].GetCount());
	}
}
