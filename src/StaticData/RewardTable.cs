/*
 * Loads the stage reward rows once, sorts them by StageNo, and finds a stage's reward by a scan.
 * Whether a reward was taken is a flag in Define._stageReward, which is set and saved under the Bs
 * key.
 */
using System.Collections.Generic;
using System;

namespace StaticData
{
	//! 스테이지 보상 테이블 (행은 StageNo 순; 플래그는 Define._stageReward 의 ID - 1 번)
	public class RewardTable
	{
		public static RewardTable Instance = new RewardTable();

		List<iReward> m_arrInfo = new List<iReward>();
		public List<iReward> GetInfo { get { return m_arrInfo; } }

		public void Load()
		{
			if (m_arrInfo.Count > 0)
			{
				return;
			}

			foreach (Dictionary<string, string> row in TableLoader.Read("Tables/Reward"))
			{
				iReward info = new iReward();
				info.ID = TableLoader.GetInt(row, "ID");
				info.StageNo = TableLoader.GetInt(row, "StageNo");
				info.WrdRType = TableLoader.GetInt(row, "WrdRType");
				// A missing WrdReward field reads as "0" through TableLoader.Get, so it parses to
				// 0.
				info.WrdReward = long.Parse(TableLoader.Get(row, "WrdReward"));
				m_arrInfo.Add(info);
			}
			// List.Sort is not stable, so two rows with the same StageNo may end up in either
			// order, and GetReward returns whichever comes first.
			m_arrInfo.Sort((a, b) => ((int)a.StageNo).CompareTo((int)b.StageNo));
		}

		//! 스테이지의 보상 (없으면 false, data 는 그대로)
		public bool GetReward(int stage, ref iReward data)
		{
			for (int i = 0; i < m_arrInfo.Count; i++)
			{
				if (m_arrInfo[i].StageNo == stage)
				{
					data = m_arrInfo[i];
					return true;
				}
			}
			return false;
		}

		public bool isReceived(int index)
		{
			return GameDefine.Define._stageReward.At(index) != 0;
		}

		public void EnableReceived(int index)
		{
			GameDefine.Define._stageReward.SetAt(index, 1);
			GameDefine.Define.Instance.save_information("Bs", false);
		}
	}
}
