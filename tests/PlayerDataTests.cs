/*
 * Checks player data in Define and the helpers built on it: starting values, a save and reload
 * round trip, CommonDefine formulas, energy refill over time, fields packed into a weapon's long,
 * relic and skill lookup bounds, and the gzip and AES text helpers. The constructor clears
 * PlayerPrefs, loads every table and runs load_information, so each test starts from a new
 * player's values with tables ready. Tests change Define's fields directly and read them back
 * through the accessors the game uses.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using GameDefine;
using StaticData;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class PlayerDataTests
{
	public PlayerDataTests()
	{
		PlayerPrefs.DeleteAll();
		TableLoader.LoadAll();
		Define.Instance.load_information();
	}

	[Fact]
	public void PlayerData_NewPlayerGetsStartingValues()
	{
		// A new player has weapon 1 at level 0 in slot 0, an empty slot 1, and energy 10 equal to
		// the maximum with no relic.
		Assert.Equal(1, iWeapon.GetIdnr(0));
		Assert.Equal(0, iWeapon.GetLv(0));
		Assert.Equal(0, iWeapon.GetIdnr(1));
		Assert.Equal(1, Define._weaponCount.Int);
		Assert.Equal(CommonDefine.GetLastMaxEnergyPoint(), Define._energyPoint.Int);
		Assert.Equal(10, Define._energyPoint.Int);
		Assert.Equal(1, Define._materialLv.Int);
		Assert.Equal(1, Define._skillLv.At(0));
		Assert.Equal(0, Define._skillLv.At(1));
		Assert.Equal((BigInteger)0, Define._coin);
		Assert.Equal(0, Define._gemCount.Int);
	}

	[Fact]
	public void PlayerData_SavedCodesComeBackAfterReload()
	{
		// This 30-digit coin is beyond the range of long, so the round trip checks that BigInteger
		// values are saved in full.
		BigInteger coin = BigInteger.Parse("123456789012345678901234567890");
		long time = DateTime.Now.ToBinary();
		Define._coin = coin;
		Define._coinTotal = coin * 2;
		Define._gemCount.Int = 77;
		Define._stoneCount.Int = 5;
		Define._stageNo.Int = 205;
		Define._weaponCount.Int = 3;
		iWeapon.SetIdnr(1, 12);
		iWeapon.SetLv(1, 9);
		iWeapon.SetMagicTypeA(1, 4);
		Define._relicLv.SetAt(7, 2);
		Define._skillLv.SetAt(2, 3);
		Define._materialCount.SetAt(4, 8);
		Define._materialTime = time;
		Define._paidBufLastTime.SetAt(1, time);
		Define._stageReward.SetAt(3, 1);
		Define._isPurchase = 1;
		MissionTable.Instance.GetInfo[2].SetCount(4);
		// Each listed code is saved with false; the asserts after reload show that these codes
		// cover every value set above.
		foreach (string code in new[] { "Bb", "Cb", "Bd", "Bc", "Bi", "Cd", "Be", "Bl", "Bq", "Bg", "Bh", "Bu", "Bs", "Bo" })
			Define.Instance.save_information(code, false);

		// Everything changed in memory, then read back from the file.
		Define._coin = 0;
		Define._coinTotal = 0;
		Define._gemCount.Int = 0;
		// Only some fields are cleared in memory: weapons become an all-zero array of the same
		// size, relics and missions become null, and the others keep their values. For those
		// others the asserts show only that loading leaves them unchanged.
		Define._weapon.SetAt(new long[Define._weapon.GetSize()]);
		Define._relicLv.SetArray(null);
		Define._mission.SetArray(null);
		Define._materialTime = 0;
		Define._isPurchase = 0;
		Define.Instance.load_information();

		Assert.Equal(coin, Define._coin);
		Assert.Equal(coin * 2, Define._coinTotal);
		Assert.Equal(77, Define._gemCount.Int);
		Assert.Equal(5, Define._stoneCount.Int);
		Assert.Equal(205, Define._stageNo.Int);
		Assert.Equal(3, Define._weaponCount.Int);
		// Slot 0 was never set here and comes back as the starting weapon 1.
		Assert.Equal(1, iWeapon.GetIdnr(0));
		Assert.Equal(12, iWeapon.GetIdnr(1));
		Assert.Equal(9, iWeapon.GetLv(1));
		Assert.Equal(4, iWeapon.GetMagicTypeA(1));
		Assert.Equal(2, Define._relicLv.At(7));
		Assert.Equal(3, Define._skillLv.At(2));
		Assert.Equal(8, Define._materialCount.At(4));
		Assert.Equal(time, Define._materialTime);
		Assert.Equal(time, Define._paidBufLastTime.At(1));
		Assert.Equal(1, Define._stageReward.At(3));
		Assert.Equal(1, Define._isPurchase);
		Assert.Equal(4, MissionTable.Instance.GetInfo[2].GetCount());
	}

	[Fact]
	public void PlayerData_CommonDefineFormulas()
	{
		Assert.Equal(60f, CommonDefine.GetLastEnergyTime());
		Define._relicLv.SetAt(7, 1);
		// Relic 7 at level 1 adds its first Point value to the base maximum of 10.
		Assert.Equal(10 + RelicTable.Instance.GetInfo[7].Point.At(0), CommonDefine.GetLastMaxEnergyPoint());
		Assert.True(CommonDefine.GetLastMaxEnergyPoint() > 10);
		Define._relicLv.SetAt(7, 0);

		// Coin: +15% from enchantment type 5 in slot 1 only, then doubled by the paid buff.
		BigInteger baseCoin = (BigInteger)StageInfoTable.Instance.GetEnemyCoin(100);
		Assert.True(baseCoin > 100);
		// Integer division truncates, so a base of 200 would give 200 + 30 = 230; the type-5 value
		// of 50 in the second slot adds nothing.
		Assert.Equal(baseCoin + baseCoin * 15 / 100, CommonDefine.GetEnemyCoin(100, 1, 5, 15, 5, 50));
		Define._paidBufLastTime.SetAt(1, DateTime.Now.ToBinary());
		Assert.Equal(baseCoin * 2, CommonDefine.GetEnemyCoin(100, 1, 0, 0, 0, 0));

		Assert.Equal(999L + 99, CommonDefine.GetLastAttPoint(999, 1, 10, 0, 0));
		Define._paidBufLastTime.SetAt(0, DateTime.Now.ToBinary());
		// With paid buff 0 active and no bonuses, attack 1000 is doubled to 2000.
		Assert.Equal(2000L, CommonDefine.GetLastAttPoint(1000, 0, 0, 0, 0));

		// Reinforce bonus: fail count 3 gives 2+3+4, and weapon 1 under open level 3 gives +10.
		iWeapon.SetReinforceFailCount(0, 3);
		Define._weaponOpenLv.Int = 3;
		Assert.Equal(19f, CommonDefine.GetLastReinforceProb(0));
	}

	[Fact]
	public void PlayerData_EnergyComesBackOverTime()
	{
		// At 60 seconds per point, 150 seconds give 2 points; the stored time moves forward by 120
		// seconds, leaving 30 seconds toward the next point, so the range 29 to 35 allows for run
		// time.
		Define._energyPoint.Int = 0;
		Define._materialTime = DateTime.Now.AddSeconds(-150).ToBinary();
		CommonDefine.UpdateEnergyTime();
		Assert.Equal(2, Define._energyPoint.Int);
		double left = Define.Instance.DeltaTime(Define._materialTime, DateTime.Now.ToBinary()).TotalSeconds;
		Assert.InRange(left, 29, 35);

		// An hour would give 60 points, but energy stops at the maximum of 10 and the timer is
		// reset to 0; the reload keeps 10.
		Define._materialTime = DateTime.Now.AddHours(-1).ToBinary();
		CommonDefine.UpdateEnergyTime();
		Assert.Equal(10, Define._energyPoint.Int);
		Assert.Equal(0L, Define._materialTime);
		Define.Instance.load_information();
		Assert.Equal(10, Define._energyPoint.Int);
	}

	[Fact]
	public void PlayerData_WeaponBitFieldsStayApart()
	{
		iWeapon.SetIdnr(2, 200);
		iWeapon.SetLv(2, 9);
		iWeapon.SetMagicTypeA(2, 3);
		iWeapon.SetMagicPointA(2, 40);
		iWeapon.SetMagicTypeB(2, 10);
		iWeapon.SetMagicPointB(2, 25);
		iWeapon.SetMagicStamina(2, 7);
		iWeapon.SetReinforceFailCount(2, 99);
		// Level is written a second time after every other field is set, to show that overwriting
		// one field leaves the others intact.
		iWeapon.SetLv(2, 10);
		Assert.Equal(unchecked((long)0xC80A03280A190763UL), Define._weapon.At(2));
		Assert.Equal(200, iWeapon.GetIdnr(2));
		Assert.Equal(10, iWeapon.GetLv(2));
		Assert.Equal(99, iWeapon.GetReinforceFailCount(2));
		// Slot 3 stays 0, so writes to slot 2 do not spill into the next long.
		Assert.Equal(0L, Define._weapon.At(3));
	}

	[Fact]
	public void PlayerData_RelicAndSkillBounds()
	{
		iRelic relic = new iRelic();
		relic.Create(3);
		relic.Point.SetAt(new[] { 10, 20, 30 });
		relic.Cost.SetAt(new long[] { 100, 200, 300 });
		// Level 0 gives 0, level 1 gives the first Point, and level 9 on a three-entry relic gives
		// the last one, 30.
		Assert.Equal(0, relic.GetPoint(0));
		Assert.Equal(10, relic.GetPoint(1));
		Assert.Equal(30, relic.GetPoint(9));
		Assert.Equal(300L, relic.GetReinforceCost(3));

		iSkill skill = new iSkill();
		skill.Cost = new BigInteger[] { 5, 50 };
		// Skill cost is clamped at both ends: -3 reads the first entry and 7 reads the last.
		Assert.Equal((BigInteger)5, skill.GetCost(-3));
		Assert.Equal((BigInteger)50, skill.GetCost(7));
	}

	[Fact]
	public void PlayerData_CompressedAndEncryptedTexts()
	{
		string text = "{\"Bb\":\"123\"}";
		// GetCompressed returns base64 of gzip data, so inflating the decoded bytes must give back
		// the original JSON.
		using (GZipStream gz = new GZipStream(new MemoryStream(Convert.FromBase64String(Define.GetCompressed(text))), CompressionMode.Decompress))
		using (StreamReader r = new StreamReader(gz))
			Assert.Equal(text, r.ReadToEnd());

		byte[] key = Encoding.UTF8.GetBytes("SET-THE-VERIFY-SERVER-KEY-HERE!!");
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			// The text is encrypted with CBC, using the key bytes as key and their first 16 bytes
			// as IV; AES_Decrypt recovering it shows it uses the same pair.
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes("{\"result\":\"true\"}"), key[..16]);
			Assert.Equal("{\"result\":\"true\"}", Define.AES_Decrypt(Convert.ToBase64String(cipher)));
		}
		// Input that is not base64 yields an empty string instead of an exception.
		Assert.Equal(string.Empty, Define.AES_Decrypt("not base64!"));
	}
}
