using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

namespace StaticData
{
	//! 유물 정보 클래스
	public class iRelic
	{
		//! SID
		public int ID;
		
		//! PointType 
		public int PointType;
		
		//! CostType
		public int CostType;

		//! 효과 포인트 배열
		public AntiHackIntArray Point;
		
		//! 강화 비용 배열
		public AntiHackLongArray Cost;
		
		//! 최대 레벨
		public ObscuredInt MaxLv;

		public void Create(int maxLv)
		{
			MaxLv = maxLv;

			Point = new AntiHackIntArray(MaxLv);
			Cost = new AntiHackLongArray(MaxLv);
		}

		////////////////////////////////////////////////////////////////////////////////////
		//! 강화 비용 계산 작업
		public long GetReinforceCost(int lv)
		{
			// Levels at or beyond MaxLv reuse the last cost entry.
			if (lv >= MaxLv)									
			{																			
				return Cost.At(MaxLv - 1);												
			}
			return Cost.At(lv);	
		}

		public int GetPoint(int lv)			
		{
			// Level 0 or below gives no effect. Entries are 1-based, so level 1 maps to Point[0].
			if (lv <= 0)
			{
				return 0;
			}
			// 최대 레벨 이상이면 배열의 마지막 값을 사용
			if (lv >= MaxLv)
			{
				lv = MaxLv;
			}
			return Point.At(lv - 1);													//배열에서 1번째 값은 1-1의 0번째 인덱스 참조  

		}
	}
}
