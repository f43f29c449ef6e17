/*
 * Loads the relic rows from the Tables/Relic resource once, keeping file order, and answers a
 * relic's current effect by pairing row k with the level stored in Define._relicLv slot k.
 */
using System.Collections.Generic;
using System;

namespace StaticData
{
	//! 유물 정보 테이블 (k 번째 행 = Define._relicLv 의 유물 슬롯 k)
	public class RelicTable
	{
		public static RelicTable Instance = new RelicTable();

		List<iRelic> m_arrInfo = new List<iRelic>();
		public List<iRelic> GetInfo { get { return m_arrInfo; } }

		public void Load()
		{
			// Once the list holds rows, later calls return at once, so a second Load never adds
			// the rows twice.
			if (m_arrInfo.Count > 0)
			{
				return;
			}

			foreach (Dictionary<string, string> row in TableLoader.Read("Tables/Relic"))
			{
				iRelic info = new iRelic();
				info.ID = TableLoader.GetInt(row, "ID");
				info.PointType = TableLoader.GetInt(row, "PointType");
				info.CostType = TableLoader.GetInt(row, "CostType");
				info.Create(TableLoader.GetInt(row, "MaxLv"));
				info.Point.SetAt(StaticCommon.ParseToIntArray(TableLoader.Get(row, "Point"), ','));
				info.Cost.SetAt(StaticCommon.ParseToLongArray(TableLoader.Get(row, "Cost"), ','));
				m_arrInfo.Add(info);
			}
		}

		//! 유물 k의 현재 레벨 효과
		public int GetPoint(int k)
		{
			return m_arrInfo[k].GetPoint(GameDefine.Define._relicLv.At(k));
		}
	}
}
