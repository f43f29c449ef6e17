using System.Collections.Generic;
using System;

namespace StaticData
{
	//! 상점 정보 테이블 (ID = 행 번호; CostType 0 동영상, 1 젬, 2 현금; Cost 는 1/100 단위)
	public class ShopTable
	{
		public static ShopTable Instance = new ShopTable();

		List<iShop> m_arrInfo = new List<iShop>();
		public List<iShop> GetInfo { get { return m_arrInfo; } }

		public void Load()
		{
			if (m_arrInfo.Count > 0)
			{
				return;
			}

			foreach (Dictionary<string, string> row in TableLoader.Read("Tables/Shop"))
			{
				iShop info = new iShop();
				info.ID = TableLoader.GetInt(row, "ID");
				info.CostType = TableLoader.GetInt(row, "CostType");
				info.Cost = TableLoader.GetInt(row, "Cost");
				m_arrInfo.Add(info);
			}
		}
	}
}
