/*
 * Defines game static-data records for rewards, skills, shop items, enemies, stages and missions
 * as public fields. Only iSkill and iMission add logic. iMission keeps each mission's state and
 * progress count packed into one int in a shared table keyed by its ID, and both setters save
 * after writing.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using GameDefine;


namespace StaticData
{
	public class iReward { 
		
		public enum eType : int
		{
			Gold = 0,
			Gem = 1,
			Stone = 2,
		}
		
		public int ID;
		
		public int WrdRType;
	    
	    public ObscuredInt StageNo;
	    
	    public BigInteger WrdReward;

        public int GetRewardType()
	    {
	        return WrdRType;
	    }

        public BigInteger GetRewardCoin()
	    {
            return WrdReward;
	    }
	}
	
	public class iSkill { 
	    
	    public int ID;

		public ObscuredInt MaxLv;

		public ObscuredInt Cooltime;

		public ObscuredInt GetLv;
	    
		public AntiHackIntArray Point;

		public BigInteger[] Cost;

        public AntiHackIntArray ManaPoint;

        /// <summary>
        /// Clamps the index into the array's bounds, so -2 reads entry 0 and 9 with four costs
        /// reads entry 3. Cost must hold at least one entry.
        /// </summary>
        public BigInteger GetCost(int ix)
	    {
	        if (ix < 0)
	            ix = 0;

	        if (ix >= Cost.Length)
	            ix = Cost.Length - 1;

            return Cost[ix];
	    }
	}
	
	public class iShop { 
	    
	    public int ID;

		public int CostType;

		public ObscuredInt Cost;
		
	}
	
	// 몬스터
	public class iEnemyInfo { 
		
		public int ID;

		public BigInteger	HPPoint;

        public double       HPQuality;
		public double 		DEFQuality;

    }

	// 스테이지 정보
	public class iStageInfo { 
		
		public int No;
		
		public double[] EnemyDef;
		public double[] TotalHP;
		public double[] TotalCoin;
		
	}
	
	public class iMission { 
	    
	    public enum eState : int
	    {
	        Going,
            GetReward,
            Complete,
	    }
	    
	    public int ID;
	    
	    public int Type;
        
	    public ObscuredInt Count;
	    
        public ObscuredInt Reward;

        /// <summary>
        /// The state sits in the high 16 bits, so a stored 0x00020005 yields state 2, Complete.
        /// </summary>
        public eState GetState()
        {
            var state = GameDefine.Define._mission.At(ID);
            return (eState)((state & 0xFFFF0000) >> 16);
        }

        /// <summary>
        /// Keeps the low 16-bit count and replaces the state bits, so 0x00000007 set to GetReward
        /// becomes 0x00010007.
        /// </summary>
        public void SetState(eState state)
        {
            int value = (int)state;
            var old_state = GameDefine.Define._mission.At(ID);
            var cur = old_state & 0x0000FFFF;
            GameDefine.Define._mission.SetAt(ID, cur | (value << 16));
            GameDefine.Define.Instance.save_information("Bx", false);
        }

        /// <summary>
        /// The count is the low 16 bits, independent of the state.
        /// </summary>
        public int GetCount()
        {
            return GameDefine.Define._mission.At(ID) & 0x0000FFFF;
        }

        /// <summary>
        /// Keeps the state bits and ORs in cnt unmasked, so cnt must stay within 0 to 65535 to
        /// leave the state intact.
        /// </summary>
        public void SetCount(int cnt)
        {
            var state = GameDefine.Define._mission.At(ID);
            var ret = (int)((state & 0xFFFF0000) | cnt);
            GameDefine.Define._mission.SetAt(ID, ret);
            GameDefine.Define.Instance.save_information("Bx", false);
        }
	}
}
