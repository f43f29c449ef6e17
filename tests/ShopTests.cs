/*
 * Drives the lobby's shop tab through GameDriver and checks gems, coin, stones, timers and buffs
 * in Define after each row's buttons, and checks the ad managers started at the title. ToShop
 * enters the lobby, sets the gem count and opens the tab. Click builds a button path from a row
 * number and a button name. Ago turns a seconds offset into a past DateTime binary, which tests
 * store in the time arrays to make timers look running or expired. Dispose resets the GoogleIAB
 * test switches and uninstalls Tool after each test, so neither carries into the next test.
 */
using System;
using GameDefine;
using UnityEngine;
using Xunit;

/// <summary>The shop tab (videos, gem buys, buffs, purchases) and the ad managers, driven like example/.</summary>
[Collection("Game")]
public class ShopTests : GameDriver, IDisposable
{
	const string Row = L + "m_panelShopFrame/m_panelShop/m_obContentFrame/";
	const string Gems = L + "m_strGemFrame/m_strGem";
	const string Tool = "cn.maocai.gamekiller";

	public void Dispose()
	{
		Prime31.GoogleIAB.TestReset();
		NativeBinding.Uninstall(Tool);
	}

	// The lobby's shop tab with this many gems.
	static void ToShop(int gems)
	{
		ToLobby();
		Define._gemCount.Int = gems;
		Tab("Shop");
	}

	static void Click(int row, string button)
	{
		// Click(6, "BuyDollar") becomes Row + "06/m_btnBuyDollarFrame/m_btnBuyDollar".
		Do("click " + Row + row.ToString("D2") + "/m_btn" + button + "Frame/m_btn" + button);
	}

	static long Ago(int seconds)
	{
		return DateTime.Now.AddSeconds(-seconds).ToBinary();
	}

	[Fact]
	public void GemVideo_PaysTenToFifteenGemsThenWaitsTenMinutes()
	{
		ToShop(0);
		Click(0, "FreeVideo");
		Assert.InRange(Define._gemCount.Int, 10, 15);
		Assert.Equal(Localization.Get("ReceiveVideo"), Text(Message));
		string timer = Row + "00/m_strRemainVideoTimeFrame/m_strRemainVideoTime";
		Do("wait 1.1");
		// About a second after the claim, the ten-minute timer reads 10:00 or 09:5x, and a second
		// click adds no gems.
		Assert.Matches("^(10:00|09:5[0-9])$", Text(timer));
		Assert.Equal(Define._gemCount.Int.ToString(), Text(Gems));
		int gems = Define._gemCount.Int;
		Click(0, "FreeVideo");
		Assert.Equal(gems, Define._gemCount.Int);

		// 601 seconds is one second past the ten minutes, so the label shows Free and the reload
		// clears the stored time to 0.
		Define._videoLastTime.SetAt(0, Ago(601));
		Do("wait 1.1");
		Assert.Equal(Localization.Get("Free"), Text(timer));
		Define.Instance.load_information();
		Assert.Equal(0L, Define._videoLastTime.At(0));
		Click(0, "FreeVideo");
		Assert.True(Define._gemCount.Int > gems);
	}

	[Fact]
	public void GoldVideo_PaysGold()
	{
		ToShop(0);
		Click(1, "FreeVideo");
		// The gold video pays 150 times the current stage's plain enemy coin.
		Assert.Equal(CommonDefine.GetEnemyCoin(Define._stageNo.Int, 1, 0, 0, 0, 0) * 150, Define._coin);
		Assert.NotEqual(0L, Define._videoLastTime.At(1));
	}

	[Fact]
	public void GemRows_SpendGemsForGoldStonesAndBuffs()
	{
		ToShop(150);
		BigInteger gold = CommonDefine.GetEnemyCoin(Define._stageNo.Int, 1, 0, 0, 0, 0) * 1000;
		// Rows 2 to 5 each ask for confirmation, and together they spend all 150 gems for 1000
		// times the enemy coin, 3 stones and both paid buffs.
		for(int row = 2; row <= 5; row++)
		{
			Click(row, "BuyStone");
			Do("click " + Box + "m_btnOKFrame/m_btnOK");
			// The OK callback's own message stays on screen.
			if(row == 3)
				Assert.Equal(Localization.Get("VideoStoneGet"), Text(Message));
		}
		Assert.Equal(0, Define._gemCount.Int);
		Do("wait 0.5");
		Assert.Equal("0", Text(Gems));
		Assert.Equal(gold, Define._coin);
		Assert.Equal(3, Define._stoneCount.Int);
		Assert.NotEqual(0L, Define._paidBufLastTime.At(0));
		Assert.NotEqual(0L, Define._paidBufLastTime.At(1));
	}

	[Fact]
	public void PaidBuffs_EndAfterTheirTimeInLobbyAndBattle()
	{
		ToShop(0);
		int length = GameBasic.PAID_BUFF_SECONDS;
		// Buff 0 has 60 seconds left and buff 1 is one second over, so one lobby tick clears only
		// buff 1.
		Define._paidBufLastTime.SetAt(0, Ago(length - 60));
		Define._paidBufLastTime.SetAt(1, Ago(length + 1));
		Do("wait 1.1");
		Assert.NotEqual(0L, Define._paidBufLastTime.At(0));
		Assert.Equal(0L, Define._paidBufLastTime.At(1));

		EngineHost.LoadScene("GamePlay");
		EngineHost.Step();
		GamePlay.Instance.Initialize(0);
		EngineHost.Step();
		string icon = "UI/m_panelPlayFrame/m_panelPlay/m_buff";
		Assert.True(Active(icon + "0Frame/m_buff0"));
		Assert.False(Active(icon + "1Frame/m_buff1"));
		// In battle, expiring buff 0 hides its icon within two steps, and its time reads 0 after
		// reload.
		Define._paidBufLastTime.SetAt(0, Ago(length + 1));
		EngineHost.Step();
		EngineHost.Step();
		Assert.False(Active(icon + "0Frame/m_buff0"));
		Define.Instance.load_information();
		Assert.Equal(0L, Define._paidBufLastTime.At(0));
	}

	[Fact]
	public void BundleAndMoneyRow_EndUnpaid()
	{
		ToShop(0);
		Click(6, "BuyDollar");
		Do("click UI/PanelShopPackage(Clone)/m_btnBuyFrame/m_btnBuy");
		// Both money rows end with PurchaseFailed carrying the billing stub's unpaid message, and
		// they grant no gems and set no purchase flag.
		string unpaid = Localization.Get("PurchaseFailed", Prime31.GoogleIAB.UnpaidMessage);
		Assert.Equal(unpaid, Text(Message));
		Do("click " + Box + "m_btnExitFrame/m_btnExit");
		Click(8, "BuyDollar");
		Assert.Equal(unpaid, Text(Message));
		Assert.Equal(0, Define._gemCount.Int);
		Assert.Equal(0, Define._isPurchase);
	}

	[Fact]
	public void Purchase_GrantsTheRowWhenBillingSucceeds()
	{
		ToShop(0);
		Prime31.GoogleIAB.TestPurchaseSucceeds = true;
		// The store's receipt check is a web call: the listener sits it out, and the test consumes
		// the product as the check's "valid" answer does.
		GameObject listener = EngineHost.Find("GoogleIABEventListener");
		// Turning the listener off keeps the billing success events from running it until both
		// rows are clicked.
		listener.SetActive(false);
		Click(6, "BuyDollar");
		Do("click UI/PanelShopPackage(Clone)/m_btnBuyFrame/m_btnBuy");
		Click(8, "BuyDollar");
		listener.SetActive(true);
		Prime31.GoogleIAB.consumeProduct("shop_package01");
		Prime31.GoogleIAB.consumeProduct("shop_gem01");

		Define.Instance.load_information();
		// Both rows' grants add up in these totals; the package row then counts as bought once,
		// and its button is disabled.
		Assert.Equal(600 + 100, Define._gemCount.Int);
		Assert.Equal(3, Define._stoneCount.Int);
		Assert.Equal((BigInteger)100000, Define._coin);
		Assert.Equal(1, Define._buyPackageItem.At(0));
		Assert.Equal(1, Define._isPurchase);
		Assert.Equal(Localization.Get("PurchaseSuccess"), Text(Message));
		Assert.False(EngineHost.Find(Row + "06/m_btnBuyDollarFrame/m_btnBuyDollar").GetComponent<UIButton>().isEnabled);
	}

	[Fact]
	public void HackingTool_RefusesMoneyRows()
	{
		// The tool is installed before the shop opens; money row 8 then shows the hacking message
		// and opens no package panel.
		NativeBinding.Install(Tool);
		ToShop(0);
		Click(8, "BuyDollar");
		Assert.Equal("Hacking tools are found!", Text(Message));
		Assert.False(Active("UI/PanelShopPackage(Clone)"));
	}

	[Fact]
	public void AdManagers_StartAtTitle()
	{
		Assert.True(AdMobManager.Instance != null && UnityAdsManager.Instance != null);
		// These lines are read from the log captured in Output.
		Assert.Contains("AdMob: interstitial  loaded", Output);
		// AdMobManager._isForceDisableBanner keeps the banner off.
		Assert.Contains("AdMob: banner  hidden", Output);
		Assert.True(UnityEngine.Advertisements.Advertisement.isInitialized);
	}
}
