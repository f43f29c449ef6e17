using System.Collections.Generic;
using System;

namespace StaticData
{
	//! 유물 정보 테이블 (row k = relic slot k of Define._relicLv)
	public class RelicTable
	{
		public static RelicTable Instance = new RelicTable();

		List<iRelic> m_arrInfo = new List<iRelic>();
		public List<iRelic> GetInfo { get { return m_arrInfo; } }

		public void Load()
		{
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

		//! 유물 k의 현재 레벨 효과 (없는 유물은 0)
		public int GetPoint(int k)
		{
			if (k < 0 || k >= m_arrInfo.Count)
			{
				return 0;
			}
			return m_arrInfo[k].GetPoint(GameDefine.Define._relicLv.At(k));
		}
	}
}
