using System.Collections.Generic;
using System;

namespace StaticData
{
	//! 스테이지 정보 테이블
	public class StageInfoTable
	{
		public static StageInfoTable Instance = new StageInfoTable();

		List<iStageInfo> m_arrInfo = new List<iStageInfo>();

		public void Load()
		{
			if (m_arrInfo.Count > 0)
			{
				return;
			}

			foreach (Dictionary<string, string> row in TableLoader.Read("Tables/StageInfo"))
			{
				iStageInfo info = new iStageInfo();
				info.No = TableLoader.GetInt(row, "No");
				info.TotalHP = StaticCommon.ParseToDoubleArray(TableLoader.Get(row, "TotalHP"), ',');
				info.TotalCoin = StaticCommon.ParseToDoubleArray(TableLoader.Get(row, "TotalCoin"), ',');
				m_arrInfo.Add(info);
			}
			m_arrInfo.Sort((a, b) => a.No.CompareTo(b.No));
		}

		//! 스테이지 x 는 No <= x 인 마지막 행을 읽고, 그 배열 {a, r} 로 a * r^(x - No) 를 내림한다
		//! (행은 No 순으로 정렬; 행이 없으면 0).
		static double Calc(List<iStageInfo> rows, int x, bool hp)
		{
			double retn = 0.0;
			for (int i = 0; i < rows.Count && rows[i].No <= x; i++)
			{
				double[] v = hp ? rows[i].TotalHP : rows[i].TotalCoin;
				retn = Math.Floor(v[0] * Math.Pow(v[1], x - rows[i].No));
			}
			return retn;
		}

		public GameDefine.BigInteger GetEnemyHP(int x)
		{
			return (GameDefine.BigInteger)Calc(m_arrInfo, x, true);
		}

		public double GetEnemyCoin(int x)
		{
			return Calc(m_arrInfo, x, false);
		}
	}
}
