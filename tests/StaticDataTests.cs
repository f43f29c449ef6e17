using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using StaticData;

[Collection("Game")]
public class StaticDataTests
{
	public StaticDataTests()
	{
		TableLoader.LoadAll();
	}

	[Fact]
	public void TableReaderKeepsRowFieldsAndIgnoresFieldsOutsideRows()
	{
		var rows = TableLoader.Parse("<T><ID>9</ID><Table1><ID>1</ID><Name/><Cost>5</Cost></Table1><Cost>7</Cost><Table1><ID>2</ID></Table1></T>");
		Assert.Equal(2, rows.Count);
		Assert.Equal("1", rows[0]["ID"]);
		Assert.Equal("5", rows[0]["Cost"]);
		Assert.Equal(string.Empty, rows[0]["Name"]);
		Assert.False(rows[1].ContainsKey("Cost"));
		Assert.Equal(0, TableLoader.GetInt(rows[1], "Cost"));
	}

	[Fact]
	public void WeaponsLoadInIdOrderAndEveryWeaponHasARecipe()
	{
		var info = WeaponTable.Instance.GetInfo;
		Assert.True(info.Count >= 10);
		for (int i = 0; i < info.Count; i++)
		{
			Assert.Equal(i + 1, info[i].ID);
			Assert.NotEmpty(info[i].Material);
			// A recipe only names materials the previous weapon has opened.
			int open = i == 0 ? 1 : info[i - 1].MaterialLv;
			Assert.All(info[i].Material, m => Assert.InRange(m.x, 1, open));
		}
		// The next weapon at +0 is stronger than this one at +9.
		Assert.True(WeaponTable.Instance.GetWeapon(2).GetAttPoint(0) > WeaponTable.Instance.GetWeapon(1).GetAttPoint(9));
		Assert.Same(info[2], WeaponTable.Instance.GetWeapon(3));
		Assert.Null(WeaponTable.Instance.GetWeapon(0));
		Assert.Null(WeaponTable.Instance.GetWeapon(info.Count + 1));
		Assert.True(WeaponTable.Instance.m_costAddWeapon.Length > 0);
	}

	[Fact]
	public void RelicPointFollowsThePlayersLevel()
	{
		int saved = GameDefine.Define._relicLv.At(0);
		iRelic relic = RelicTable.Instance.GetInfo[0];
		// The level clamp itself is PlayerDataTests.PlayerData_RelicAndSkillBounds.
		try
		{
			GameDefine.Define._relicLv.SetAt(0, 1);
			Assert.Equal(relic.Point.At(0), RelicTable.Instance.GetPoint(0));
			Assert.True(RelicTable.Instance.GetPoint(0) > 0);
		}
		finally
		{
			GameDefine.Define._relicLv.SetAt(0, saved);
		}
		Assert.Equal(13, RelicTable.Instance.GetInfo.Count);
		Assert.Equal(0, RelicTable.Instance.GetPoint(13));
	}

	[Fact]
	public void RewardIsFoundOnlyOnItsStage()
	{
		var info = RewardTable.Instance.GetInfo;
		for (int i = 1; i < info.Count; i++)
		{
			Assert.True(info[i - 1].StageNo < info[i].StageNo);
		}

		iReward data = null;
		Assert.True(RewardTable.Instance.GetReward(info[0].StageNo, ref data));
		Assert.Same(info[0], data);
		Assert.InRange(data.GetRewardType(), 0, 2);

		iReward none = null;
		Assert.False(RewardTable.Instance.GetReward(info[0].StageNo + 1, ref none));
		Assert.Null(none);
	}

	[Fact]
	public void EnemyHpAndCoinGrowWithTheStage()
	{
		Assert.True(StageInfoTable.Instance.GetEnemyHP(0) > 0);
		Assert.True(StageInfoTable.Instance.GetEnemyCoin(0) > 0);
		for (int x = 1; x < 3000; x++)
		{
			Assert.True(StageInfoTable.Instance.GetEnemyHP(x) > StageInfoTable.Instance.GetEnemyHP(x - 1), "HP at " + x);
			Assert.True(StageInfoTable.Instance.GetEnemyCoin(x) >= StageInfoTable.Instance.GetEnemyCoin(x - 1), "coin at " + x);
		}
		Assert.True(StageInfoTable.Instance.GetEnemyHP(2999) > (GameDefine.BigInteger)long.MaxValue);
	}

	[Fact]
	public void ShopAndMissionRowsSitWhereTheirPanelsLook()
	{
		var shop = ShopTable.Instance.GetInfo;
		Assert.Equal(13, shop.Count);
		for (int i = 0; i < shop.Count; i++)
		{
			Assert.Equal(i, shop[i].ID);
			Assert.Equal(i <= 1 ? 0 : i <= 5 ? 1 : 2, shop[i].CostType);
		}

		var mission = MissionTable.Instance.GetInfo;
		Assert.Equal(6, mission.Count);
		Assert.Equal(5, mission[(int)MissionTable.EventType.SHARE].ID);
		Assert.Equal(6, SkillTable.Instance.GetInfo.Count);
	}

	[Fact]
	public void LocalizationHasATextForEveryRow()
	{
		var keys = new HashSet<string>();
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization")))
		{
			int eq = line.IndexOf('=');
			if (!line.StartsWith("#") && eq > 0)
				Assert.True(keys.Add(line.Substring(0, eq)), "duplicate " + line);
		}

		var need = new List<string>();
		foreach (var w in WeaponTable.Instance.GetInfo)
		{
			need.Add("WeaponName" + w.ID.ToString("D2"));
			foreach (var m in w.Material)
				need.Add("Material" + (m.x - 1).ToString("D2"));
		}
		foreach (var r in RelicTable.Instance.GetInfo)
			need.AddRange(new[] { "RelicName" + r.ID.ToString("D2"), "RelicDesc" + r.ID.ToString("D2") });
		for (int i = 0; i < SkillTable.Instance.GetInfo.Count; i++)
			need.AddRange(new[] { "SkillName" + i.ToString("D2"), "SkillDesc" + i.ToString("D2") });
		for (int i = 0; i < ShopTable.Instance.GetInfo.Count; i++)
			need.AddRange(new[] { "ShopName" + i.ToString("D2"), "ShopDesc" + i.ToString("D2") });
		foreach (var m in MissionTable.Instance.GetInfo)
			need.AddRange(new[] { "MissionName" + m.Type.ToString("D2"), "MissionDesc" + m.Type.ToString("D2") });
		for (int i = 1; i < (int)iWeapon.eMagic.MaxCount; i++)
			need.Add("MagicDesc" + i.ToString("D2"));
		Assert.All(need, k => Assert.Contains(k, keys));
	}
}
