using System.Collections.Generic;
using System;

namespace StaticData
{
	//! 미션 정보 테이블 (ID = 행 번호 = 이벤트 종류 = Define._mission 의 칸)
	public class MissionTable
	{
		public enum EventType : int
		{
			WORD = 0,
			WEAPON = 1,
			WEAPON_UP = 2,
			KILL = 3,		// GamePlay: an enemy killed
			ABILITY = 4,	// UIAbility: an ability used
			SHARE = 5,
		}

		//! iMission.eState 와 같은 값
		public enum State : int
		{
			NONE = (int)iMission.eState.Going,
			GET_REWARD = (int)iMission.eState.GetReward,
			COMPLETE = (int)iMission.eState.Complete,
		}

		public static MissionTable Instance = new MissionTable();

		List<iMission> m_arrInfo = new List<iMission>();
		public List<iMission> GetInfo { get { return m_arrInfo; } }

		public void Load()
		{
			if (m_arrInfo.Count > 0)
			{
				return;
			}

			foreach (Dictionary<string, string> row in TableLoader.Read("Tables/Mission"))
			{
				iMission info = new iMission();
				info.ID = TableLoader.GetInt(row, "ID");
				info.Type = TableLoader.GetInt(row, "Type");
				info.Count = TableLoader.GetInt(row, "Count");
				info.Reward = TableLoader.GetInt(row, "Reward");
				m_arrInfo.Add(info);
			}
		}
	}
}
