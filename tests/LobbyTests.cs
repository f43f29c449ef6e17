/*
 * Plays the title, the lobby tabs, the field, the message boxes and the anti-cheat check by
 * clicking through console commands. A typical test sets a value in Define, writes it to
 * PlayerPrefs with Define.Instance.save_information and a key, and then goes to the lobby, where
 * the game reads the saved data. After playing, Restart loads the title again without clearing
 * PlayerPrefs, so the values read afterwards show what was saved, not what stayed in memory. Some
 * tests change a value in memory and reopen a tab with Tab, which refreshes the rows it shows.
 */
using System;
using System.Reflection;
using GameDefine;
using StaticData;
using UnityEngine;
using Xunit;

/// <summary>The title, the lobby and its tabs, the field, message boxes and anti-cheat, driven like example/.</summary>
[Collection("Game")]
public class LobbyTests : GameDriver
{
	const string Field = "UI/PanelField(Clone)/";

	// A new start: the title loads the saved data again.
	static void Restart()
	{
		// Unlike GameDriver's constructor, this does not call PlayerPrefs.DeleteAll, so the new
		// title loads what the test saved.
		EngineHost.Reset();
		EngineHost.LoadScene("GameTitle");
		ToLobby();
	}

	[Fact]
	public void Title_PromptBlinksAndNextFadesToLobby()
	{
		Assert.True(Active("UI/UIPanelTitle"));
		string prompt = "UI/UIPanelTitle/m_obPressTabFrame/m_obPressTab";
		Assert.True(Active(prompt));
		Do("wait 0.75");
		// After 0.75 s the blinking prompt is in its hidden phase.
		Assert.False(Active(prompt));
		Assert.True(WeaponTable.Instance.GetInfo.Count > 0 && TableLoader.PolyExp != null);

		Do("click UI/UIPanelTitle/m_btnNextFrame/m_btnNext", "wait 0.5");
		// Half a second after Next the title is still showing. The lobby appears only when two
		// seconds have passed in all.
		Assert.True(Active("UI/UIPanelTitle"));
		Do("wait 1.5");
		Assert.True(Active(L));
		Assert.Equal("10/10", Text(L + "m_strEnergyFrame/m_strEnergy"));
		Assert.Equal("ATK 100%", Text(L + "m_panelMainFrame/m_panelMain/m_strPoint0Frame/m_strPoint0"));
		// Each manager is found as an active root object by its name.
		foreach(string manager in new[] { "AudioManager", "AntiCheatManager", "AdMobManager", "GoogleIABEventListener", "UnityAdsManager" })
			Assert.True(Active(manager), manager);
		Assert.True(AudioManager.Instance != null);
	}

	[Fact]
	public void Lobby_EachTabShowsItsRows()
	{
		ToLobby();
		Tab("Weapon");
		Assert.Equal("Wooden Sword", Text(Weapon + "00/m_strNameFrame/m_strName"));
		Assert.Equal("Wooden Sword (craft)", Text(Weapon + "01/m_strNameFrame/m_strName"));
		Assert.Equal("Weapon slot", Text(Weapon + "02/m_strNameFrame/m_strName"));
		Assert.False(Active(L + "m_panelMainFrame/m_panelMain"));
		Tab("Magic");
		Assert.Equal("Wooden Sword", Text(L + "m_panelMagicFrame/m_panelMagic/m_obContentFrame/00/m_strNameFrame/m_strName"));
		Tab("Skill");
		Assert.Equal("Sword Rush Lv1", Text(L + "m_panelSkillFrame/m_panelSkill/m_obContentFrame/00/m_strNameFrame/m_strName"));
		// GetPanel(1) must return the skill panel itself, not a copy.
		Assert.Same(GameLobby.Instance.panelLobby.GetPanel(1), EngineHost.Find(L + "m_panelSkillFrame/m_panelSkill"));
		Tab("Relic");
		Assert.True(Active(L + "m_panelRelicFrame/m_panelRelic/m_obContentFrame/00"));
		Tab("Shop");
		Assert.True(Active(L + "m_panelShopFrame/m_panelShop/m_obContentFrame/00"));
		Tab("Mission");
		Assert.True(Active(L + "m_panelMissionFrame/m_panelMission/m_obContentFrame/00"));
		Tab("Main");
		Assert.True(Active(L + "m_panelMainFrame/m_panelMain/m_obContentFrame/00"));
	}

	[Fact]
	public void Main_WeaponCellOpensAndClosesTheInfoPopup()
	{
		// Stage 10's reward is passed and unclaimed: the main tab shows the notice until it is claimed.
		const string notice = L + "m_panelMainFrame/m_panelMain/m_obNoticRewardFrame/m_obNoticReward";
		Define._stageNo.Int = 10;
		// "Bi" is the key of the best stage, as "Bi=100" in the battle tests shows. The saved
		// stage 10 puts the stage 10 reward behind the player.
		Define.Instance.save_information("Bi");
		// The sword sits in the second slot, behind an empty one.
		iWeapon.SetIdnr(0, 0);
		iWeapon.SetIdnr(1, 1);
		Define.Instance.save_information("Be");
		ToLobby();
		Assert.True(Active(notice));
		// Marks the first reward as received. Reopening Main then hides the notice.
		RewardTable.Instance.EnableReceived(0);
		Tab("Main");
		Assert.False(Active(notice));
		Do("click " + L + "m_panelMainFrame/m_panelMain/m_obContentFrame/00");
		Assert.Equal("Wooden Sword", Text("UI/PanelWeaponInfo(Clone)/m_strNameFrame/m_strName"));
		Assert.Equal("ATK 10", Text("UI/PanelWeaponInfo(Clone)/m_strAttPointFrame/m_strAttPoint"));
		Assert.True(GameLobby.Instance.isPanelEnable("PanelWeaponInfo"));
		Do("click UI/PanelWeaponInfo(Clone)/m_btnOKFrame/m_btnOK");
		Assert.False(GameLobby.Instance.isPanelEnable("PanelWeaponInfo"));
	}

	[Fact]
	public void Weapon_ReinforceSucceedsOrFailsAndCountsFailures()
	{
		Define._coin = 100000;
		Define.Instance.save_information("Bb");
		iWeapon.SetLv(0, 8);
		Define.Instance.save_information("Be");
		ToLobby();
		Tab("Weapon");
		UnityEngine.Random.InitState(7);
		bool success = false, failure = false;
		// With seed 7, up to 40 tries are allowed to see both a success and a failure. Each click
		// must change the coin shown.
		for(int i = 0; i < 40 && !(success && failure); i++)
		{
			string coin = Text(L + "m_strCoinFrame/m_strCoin");
			Do("click " + Weapon + "00/m_btnReinforceFrame/m_btnReinforce");
			Assert.NotEqual(coin, Text(L + "m_strCoinFrame/m_strCoin"));
			if(iWeapon.GetLv(0) == 9)
			{
				success = true;
				Assert.True(Active(L + "m_effReinforceSuccessFrame/m_effReinforceSuccess"));
				Assert.Equal(0, iWeapon.GetReinforceFailCount(0));
				Assert.Equal("Wooden Sword +9", Text(Weapon + "00/m_strNameFrame/m_strName"));
				// Puts the weapon back to +8 and reopens the tab, so the next try is a +8
				// reinforcement again.
				iWeapon.SetLv(0, 8);
				Tab("Weapon");
			}
			else
			{
				failure = true;
				Assert.True(Active(L + "m_effReinforceFailedFrame/m_effReinforceFailed"));
				Assert.True(iWeapon.GetReinforceFailCount(0) > 0);
			}
		}
		Assert.True(success && failure);
		// The success and failure effects are gone one second later.
		Do("wait 1");
		Assert.False(Active(L + "m_effReinforceFailedFrame/m_effReinforceFailed") || Active(L + "m_effReinforceSuccessFrame/m_effReinforceSuccess"));

		int fails = iWeapon.GetReinforceFailCount(0);
		BigInteger left = Define._coin;
		Restart();
		// The failure count and the coin both survive a restart, so both were saved.
		Assert.Equal(fails, iWeapon.GetReinforceFailCount(0));
		Assert.Equal(left, Define._coin);

		// The failures' bonus stops at 65: 20 at +8, plus 65.
		iWeapon.SetLv(0, 8);
		iWeapon.SetReinforceFailCount(0, 12);
		// Reopening the tab redraws the success rate with the twelve failures set above.
		Tab("Weapon");
		Assert.Equal("Success 85%", Text(Weapon + "00/m_strReinforceFrame/m_strReinforce"));
	}

	[Fact]
	public void Weapon_EvolveAtPlus9ThroughMakingAndNewMaterialNotice()
	{
		// The card showed a two-material recipe first; the one-material recipe after it asks for no more.
		iWeapon.SetIdnr(0, 4);
		iWeapon.SetLv(0, 9);
		Define._materialCount.SetAt(0, 5);
		Define.Instance.save_information("Be");
		Define.Instance.save_information("Bg");
		ToLobby();
		Tab("Weapon");
		// Changes the weapon to 2 after the tab showed weapon 4, then reopens the tab so the card
		// shows weapon 2's recipe.
		iWeapon.SetIdnr(0, 2);
		Tab("Weapon");
		Do("click " + Weapon + "00/m_btnEvolutionFrame/m_btnEvolution", "wait 1");
		// After one second the crafting panel is still running, and three seconds later it has
		// given way to the result.
		Assert.StartsWith("Crafting.", Text("UI/PanelMaking(Clone)/m_strRunFrame/m_strRun"));
		Do("wait 3");
		Assert.False(Active("UI/PanelMaking(Clone)"));
		Assert.Equal("Iron Sword", Text("UI/PanelMakingDone(Clone)/m_strNameFrame/m_strName"));
		Assert.Equal("Iron Sword", Text(Weapon + "00/m_strNameFrame/m_strName"));
		Do("click UI/PanelMakingDone(Clone)/m_btnExitFrame/m_btnExit");
		Assert.Equal("A new material can be found in the field: Copper Ore", Text(Message));

		Restart();
		// Evolving gave weapon 3 at level 0. Four of the five materials were used, and the
		// material level went up to 2.
		Assert.Equal(3, iWeapon.GetIdnr(0));
		Assert.Equal(0, iWeapon.GetLv(0));
		Assert.Equal(1, Define._materialCount.At(0));
		Assert.Equal(2, Define._materialLv.Int);
	}

	[Fact]
	public void Weapon_ProduceIntoAFreeSlotOrWarnWithoutOne()
	{
		Define._materialCount.SetAt(0, 4);
		Define.Instance.save_information("Bg");
		ToLobby();
		Tab("Weapon");
		Do("click " + Weapon + "01/m_btnProductionFrame/m_btnProduction");
		// With only one slot, which is in use, producing fails with WarningMsg01 and leaves the
		// materials untouched.
		Assert.Equal(Localization.Get("WarningMsg01"), Text(Message));
		Do("click " + Box + "m_btnExitFrame/m_btnExit");

		// A second slot, saved under "Cd", gives the produced sword a place in row 01.
		Define._weaponCount.Int = 2;
		Define.Instance.save_information("Cd");
		Tab("Weapon");
		Do("click " + Weapon + "01/m_btnProductionFrame/m_btnProduction", "wait 4");
		Assert.Equal("Wooden Sword", Text("UI/PanelMakingDone(Clone)/m_strNameFrame/m_strName"));
		Assert.False(Active("UI/PanelMakingDone(Clone)/m_shareBoardFrame/m_shareBoard/m_btnTwitterFrame/m_btnTwitter"));
		Assert.Equal("Wooden Sword", Text(Weapon + "01/m_strNameFrame/m_strName"));
		Assert.Equal("Wooden Sword (craft)", Text(Weapon + "02/m_strNameFrame/m_strName"));

		Restart();
		Assert.Equal(1, iWeapon.GetIdnr(1));
		// The production used two of the four materials.
		Assert.Equal(2, Define._materialCount.At(0));
	}

	[Fact]
	public void Weapon_BuyASlot()
	{
		Define._coin = 600;
		Define.Instance.save_information("Bb");
		ToLobby();
		Tab("Weapon");
		Do("click " + Weapon + "02/m_btnAddWeaponFrame/m_btnAddWeapon");
		Assert.Equal(2, Define._weaponCount.Int);
		// Buying a slot takes 500 coin: 600 becomes 100.
		Assert.Equal("100", Text(L + "m_strCoinFrame/m_strCoin"));
		Assert.StartsWith("Weapon slot Lv1", Text(Weapon + "02/m_strNameFrame/m_strName"));
		// Too little coin for the next one: the button ignores the click.
		Assert.Contains("ignored", Do("click " + Weapon + "02/m_btnAddWeaponFrame/m_btnAddWeapon"));

		Restart();
		Assert.Equal(2, Define._weaponCount.Int);
	}

	[Fact]
	public void Magic_ApplyForAStoneThenConfirmShowsBothEnchantments()
	{
		Define._stoneCount.Int = 1;
		Define.Instance.save_information("Bc");
		ToLobby();
		Tab("Magic");
		string row = L + "m_panelMagicFrame/m_panelMagic/m_obContentFrame/00/";
		Do("click " + row + "m_btnApplyMagicFrame/m_btnApplyMagic");
		Assert.Equal("0", Text(L + "m_strStoneFrame/m_strStone"));
		Assert.True(Active("UI/PanelMagicRun(Clone)"));
		// The enchanting panel closes within 3.5 s and gives way to the confirm panel.
		Do("wait 3.5");
		Assert.False(Active("UI/PanelMagicRun(Clone)"));
		string confirm = "UI/PanelMagicConfirm(Clone)/";
		Assert.Equal("Enchanted Wooden Sword", Text(confirm + "m_strNameFrame/m_strName"));
		Assert.Equal(iWeapon.GetMagicDesc(0, 0), Text(confirm + "m_strMagPoint1Frame/m_strMagPoint1"));
		Assert.NotEqual("", Text(confirm + "m_strMagPoint2Frame/m_strMagPoint2"));
		// The lobby row shows the same first enchantment as the confirm panel.
		Assert.Equal(Text(confirm + "m_strMagPoint1Frame/m_strMagPoint1"), Text(row + "m_strMagPoint1Frame/m_strMagPoint1"));
		// No stone left: the apply button is off.
		Assert.Contains("ignored", Do("click " + row + "m_btnApplyMagicFrame/m_btnApplyMagic"));
		Do("click " + confirm + "m_btnOKFrame/m_btnOK");
		Assert.False(Active(confirm));

		int type = iWeapon.GetMagicTypeA(0);
		Restart();
		// A drawn enchantment has a type above 0, and the restart must give back the same type.
		Assert.True(type > 0);
		Assert.Equal(type, iWeapon.GetMagicTypeA(0));
		Assert.Equal(0, Define._stoneCount.Int);

		// At +9 the preview is the next weapon's level 0.
		iWeapon.SetLv(0, 9);
		Tab("Magic");
		Assert.Equal("ATK 28 -> 30", Text(row + "m_strAttPointFrame/m_strAttPoint"));
	}

	[Fact]
	public void Skill_UpgradeWithCoinUntilTheNextSkillUnlocks()
	{
		Define._coin = 100000;
		Define.Instance.save_information("Bb");
		ToLobby();
		Tab("Skill");
		string rows = L + "m_panelSkillFrame/m_panelSkill/m_obContentFrame/";
		// The second skill's button stays hidden until Sword Rush reaches Lv3. Two upgrades take
		// it from 1 to 3 and unlock Aura Blade at Lv1.
		Assert.False(Active(rows + "01/m_btnReinforceFrame/m_btnReinforce"));
		Do("click " + rows + "00/m_btnReinforceFrame/m_btnReinforce");
		Assert.Equal("Sword Rush Lv2", Text(rows + "00/m_strNameFrame/m_strName"));
		Assert.Equal(0, SkillTable.Instance.GetLv(1));
		Do("click " + rows + "00/m_btnReinforceFrame/m_btnReinforce");
		Assert.Equal(1, SkillTable.Instance.GetLv(1));
		Assert.Equal("Aura Blade Lv1", Text(rows + "01/m_strNameFrame/m_strName"));
		Assert.True(Active(rows + "01/m_btnReinforceFrame/m_btnReinforce"));

		Restart();
		Assert.Equal(3, SkillTable.Instance.GetLv(0));
		Assert.Equal(1, SkillTable.Instance.GetLv(1));
	}

	[Fact]
	public void Relic_BuyALevelRaisesTheStats()
	{
		Define._coin = 1000;
		Define.Instance.save_information("Bb");
		ToLobby();
		Tab("Relic");
		Do("click " + L + "m_panelRelicFrame/m_panelRelic/m_obContentFrame/00/m_btnReinforceFrame/m_btnReinforce");
		Assert.Equal(1, Define._relicLv.At(0));
		// One relic level costs 100 coin (1000 becomes 900) and raises ATK from 100% to 105%.
		Assert.Equal("900", Text(L + "m_strCoinFrame/m_strCoin"));
		Tab("Main");
		Assert.Equal("ATK 105%", Text(L + "m_panelMainFrame/m_panelMain/m_strPoint0Frame/m_strPoint0"));

		Restart();
		Assert.Equal(1, Define._relicLv.At(0));
	}

	[Fact]
	public void Field_GatherSpendsEnergyAndEnergyComesBack()
	{
		ToLobby();
		Do("click " + L + "m_panelMainFrame/m_panelMain/m_btnFieldFrame/m_btnField");
		Assert.False(Active(L));
		// Ten gathers spend all ten energy points. The wood gathered in all lies between 10 and
		// 20.
		for(int i = 0; i < 10; i++)
			Do("click " + Field + "m_btnGatherFrame/m_btnGather");
		Assert.Equal("Energy 0/10", Text(Field + "m_strEnergyFrame/m_strEnergy"));
		int wood = Define._materialCount.At(0);
		Assert.InRange(wood, 10, 20);
		Assert.Equal("Wood " + wood, Text(Field + "m_strMaterial0Frame/m_strMaterial0"));
		Assert.NotEqual(0L, Define._materialTime);
		Do("click " + Field + "m_btnGatherFrame/m_btnGather");
		// An eleventh gather with no energy only shows a message and gives no wood.
		Assert.Equal(Localization.Get("NotEnoughEnergy"), Text(Message));
		Assert.Equal(wood, Define._materialCount.At(0));
		Do("click " + Box + "m_btnExitFrame/m_btnExit");

		// Two energy intervals pass (the timer runs on the clock).
		Define._materialTime = DateTime.Now.AddSeconds(-2 * CommonDefine.GetLastEnergyTime() - 1).ToBinary();
		Do("wait 1.1");
		Assert.Equal("Energy 2/10", Text(Field + "m_strEnergyFrame/m_strEnergy"));
		Do("click " + Field + "m_btnExitFrame/m_btnExit");
		Assert.Equal("2/10", Text(L + "m_strEnergyFrame/m_strEnergy"));

		Restart();
		Assert.Equal(2, Define._energyPoint.Int);
		Assert.Equal(wood, Define._materialCount.At(0));
	}

	[Fact]
	public void Messagebox_NoticeOneAndTwoButtonsCallBack()
	{
		ToLobby();
		string called = "";
		GameLobby.Instance.ShowTwoButtonMessagebox("Sure?", () => called += "ok", () => called += "no");
		Assert.Equal("Sure?", Text(Message));
		// On a two-button box the exit button does nothing, and the box stays open.
		Do("click " + Box + "m_btnExitFrame/m_btnExit");
		Assert.True(Active(Box));
		Do("click " + Box + "m_btbCancelFrame/m_btbCancel");
		Assert.Equal("no", called);
		Assert.False(Active(Box));
		GameLobby.Instance.ShowOneButtonMessagebox("Done", () => called += "ok");
		Assert.False(Active(Box + "m_btbCancelFrame/m_btbCancel"));
		Do("click " + Box + "m_btnCenterOKFrame/m_btnCenterOK");
		// "nook" is the cancel callback's "no" followed by the OK callback's "ok". Each click ran
		// only its own callback.
		Assert.Equal("nook", called);
		GameLobby.Instance.ShowNoticMessagebox("Note");
		Assert.False(Active(Box + "m_btnCenterOKFrame/m_btnCenterOK"));
		Do("click " + Box + "m_btnExitFrame/m_btnExit");
		Assert.False(GameLobby.Instance.isPanelEnable("PanelMessagebox"));
	}

	[Fact]
	public void AntiCheat_TamperedValueShowsMessageThenQuits()
	{
		ToLobby();
		iSkill skill = SkillTable.Instance.GetInfo[0];
		// The skill table is static and is shared with later tests, so the original value is
		// restored in finally.
		object saved = skill.MaxLv;
		try
		{
			// A memory editor changes the visible copy of the value.
			object boxed = skill.MaxLv;
			FieldInfo fake = boxed.GetType().GetField("fake", BindingFlags.Instance | BindingFlags.NonPublic);
			fake.SetValue(boxed, 99);
			// MaxLv is read as a boxed value, so setting "fake" changes only the box. Writing the
			// box back into the field puts the changed value into the skill.
			typeof(iSkill).GetField("MaxLv").SetValue(skill, boxed);
			Tab("Skill");
			Assert.Equal(Localization.Get("eErrorCode_DetectedHack"), Text(Message));
			// The game shows its message first and asks to quit only after OK is clicked.
			Assert.False(EngineHost.QuitRequested);
			Do("click " + Box + "m_btnCenterOKFrame/m_btnCenterOK");
			Assert.True(EngineHost.QuitRequested);
		}
		finally
		{
			typeof(iSkill).GetField("MaxLv").SetValue(skill, saved);
		}
	}
}
