/*
 * Loads each skill row once, sizing its per-level Point and ManaPoint arrays by MaxLv and turning
 * the Cost list into BigInteger values. The player's skill levels live in Define._skillLv, and
 * SetLv writes a level there and saves it at once.
 */
using System.Collections.Generic;
using System;

namespace StaticData
{
	//! 스킬 정보 테이블 (레벨은 Define._skillLv 에 두고 Bq 로 저장)
	public class SkillTable
	{
		public static SkillTable Instance = new SkillTable();

		List<iSkill> m_arrInfo = new List<iSkill>();
		public List<iSkill> GetInfo { get { return m_arrInfo; } }

		public void Load()
		{
			if (m_arrInfo.Count > 0)
			{
				return;
			}

			foreach (Dictionary<string, string> row in TableLoader.Read("Tables/Skill"))
			{
				iSkill info = new iSkill();
				info.ID = TableLoader.GetInt(row, "ID");
				info.MaxLv = TableLoader.GetInt(row, "MaxLv");
				info.Cooltime = TableLoader.GetInt(row, "Cooltime");
				info.GetLv = TableLoader.GetInt(row, "GetLv");
				info.Point = new AntiHackIntArray(info.MaxLv);
				info.Point.SetAt(StaticCommon.ParseToIntArray(TableLoader.Get(row, "Point"), ','));
				info.ManaPoint = new AntiHackIntArray(info.MaxLv);
				info.ManaPoint.SetAt(StaticCommon.ParseToIntArray(TableLoader.Get(row, "ManaPoint"), ','));
				// Cost is sized by how many values its field holds, not by MaxLv as Point and
				// ManaPoint are.
				long[] cost = StaticCommon.ParseToLongArray(TableLoader.Get(row, "Cost"), ',');
				info.Cost = new GameDefine.BigInteger[cost.Length];
				for (int i = 0; i < cost.Length; i++)
				{
					info.Cost[i] = cost[i];
				}
				m_arrInfo.Add(info);
			}
		}

		/// <summary>
		/// GamePlay treats level 0 as not learned and reads a skill's Point at index level - 1, so
		/// level 1 uses the first entry.
		/// </summary>
		public int GetLv(int index)
		{
			return GameDefine.Define._skillLv.At(index);
		}

		public void SetLv(int index, int lv)
		{
			GameDefine.Define._skillLv.SetAt(index, lv);
			GameDefine.Define.Instance.save_information("Bq", false);
		}
	}
}
