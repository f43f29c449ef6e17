/*
 * Holds one weapon type's static data (attack and defence per level, collectible materials) and
 * computes reinforce cost and success chance. Static helpers read and write one weapon's state,
 * packed as eight one-byte fields in the 64-bit value that GameDefine.Define._weapon holds at an
 * index. From the top byte down, these fields are IDNR, level, magic type A, magic point A, magic
 * type B, magic point B, stamina and reinforce fail count. Each setter clears only its byte with a
 * mask and ORs in the shifted value, so callers must pass 0 to 255.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

namespace StaticData
{
	//! 무기 정보 클래스
	public class iWeapon
	{
		//! SID
		public int ID;
	
		//! 수집 이전 총 공격력
		public AntiHackLongArray AttPoint;

		//! 수집 이전 총 방어력
		public AntiHackLongArray DefPoint;

		//! 수집 가능 재료
		public List<GameDefine.iPoint> Material;

		//! 수집되어야 강화 가능한 무기 레벨
		public int MaterialLv;

		//! 강화 보정 값
		public int BonusReinforce;

		//! 생성자
		public iWeapon()
		{
			// Stats are sized for levels 0 to 9, and Material starts with room for three entries.
			AttPoint = new AntiHackLongArray(10);
			DefPoint = new AntiHackLongArray(10);
			Material = new List<GameDefine.iPoint>(3);
		}

		////////////////////////////////////////////////////////////////////////////////////
		//! 공격력, 방어력 얻어오기
		public long GetAttPoint(int lv)
		{
			return AttPoint.At(lv);
		}
		public long GetDefPoint(int lv)
		{
			return DefPoint.At(lv);
		}

		////////////////////////////////////////////////////////////////////////////////////
		//! 강화 비용 계산
		public long GetReinforceCost(int lv)
		{
			// For example, an attack of 1000 gives a base cost of 5000; a discount of 20 subtracts
			// 5000*0.2+0.5 truncated to 1000, leaving 4000. Discounts over 100 are clamped to a
			// cost of 0.
			long retn = GetAttPoint(lv) * 5;
			int discount = CommonDefine.GetLastDiscountReinforceCost();
			if (discount > 0)
			{
				retn -= (long)(retn * (discount * 0.01) + 0.5);
			}

			if (retn < 0)
			{
				retn = 0;
			}

			return retn;
		}
		
		public float GetReinforceProb(int lv, int index)
		{
			// Chance falls by 10 per level, from 100 at level 0 (and any negative level) to 20 at
			// level 8; levels 9 and up keep this starting 50. Level 3 gives 70, a BonusReinforce
			// of 5 makes it 75, an extra 10 from CommonDefine makes 85, and the result is capped
			// at 100.
			float prob = 50.0f;
			if (lv < 1)
			{
				prob = 100.0f;
			}
			else if (lv < 2)
			{
				prob = 90.0f;
			}
			else if (lv < 3)
			{
				prob = 80.0f;
			}
			else if (lv < 4)
			{
				prob = 70.0f;
			}
			else if (lv < 5)
			{
				prob = 60.0f;
			}
			else if (lv < 6)
			{
				prob = 50.0f;
			}
			else if (lv < 7)
			{
				prob = 40.0f;
			}
			else if (lv < 8)
			{
				prob = 30.0f;
			}
			else if (lv < 9)
			{
				prob = 20.0f;
			}

			if (BonusReinforce > 0)
			{
				prob += BonusReinforce;
			}

			prob += CommonDefine.GetLastReinforceProb(index);

			if (prob > 100.0f)
			{
				prob = 100.0f;
			}

			return prob;
		}
		
		////////////////////////////////////////////////////////////////////////////////////
		// IDNR (상위 8비트)
		public static int GetIdnr(int index)
		{
			// The value is cast to ulong before shifting so the sign bit is not copied down: a top
			// byte of 0xFF reads as 255, not -1.
			return (int)((ulong)(GameDefine.Define._weapon.At(index) & unchecked((Int64)0xFF00000000000000uL)) >> 56);
		}

		public static void SetIdnr( int index,  long idnr)
		{
			UInt64 tempOriginBit = 0x00FFFFFFFFFFFFFFuL;
			GameDefine.Define._weapon.SetAt(index, (GameDefine.Define._weapon.At(index) & (Int64)tempOriginBit) | (idnr << 56));
		}
		// LV
		public static int GetLv(int index)
		{
			return (int)((GameDefine.Define._weapon.At(index) & 0xFF000000000000) >> 48);
		}
		
		public static void SetLv(int index, long lv)
		{
			UInt64 tempOriginBit = 0xFF00FFFFFFFFFFFFuL;		
			GameDefine.Define._weapon.SetAt(index, (GameDefine.Define._weapon.At(index) & (Int64)tempOriginBit) | (lv << 48));
		}
		

		public enum eMagic
		{
			None = 0,
			AttPoint,			// 1 위력
			Critical,			// 2 치명타율
			CriticalDmg,		// 3 치명타 피해량
			Speed,				// 4 속도
			EnemyCoin,			// 5 적 코인
			MeteoWhenAttack,	// 6 공격 시 메테오
			AuraBladeTime,		// 7 오라 블레이드 지속
			EagleEyeTime,		// 8 이글 아이 지속
			MotalBladeTime,		// 9 모탈 블레이드 지속
			LightningStormWhenAttack,//10 공격 시 라이트닝 스톰
			MaxCount,
		};

		// Magic Type A
		public static int GetMagicTypeA(int index)
		{
			return (int)((GameDefine.Define._weapon.At(index) & 0xFF0000000000) >> 40);
		}
		public static void SetMagicTypeA(int index, long magic)
		{
			UInt64 tempOriginBit = 0xFFFF00FFFFFFFFFFuL;		
			GameDefine.Define._weapon.SetAt(index, (GameDefine.Define._weapon.At(index) & (Int64)tempOriginBit) | (magic << 40));
		}
		public static int GetMagicPointA(int index)
		{
			return (int)((GameDefine.Define._weapon.At(index) & 0xFF00000000) >> 32);
		}
		public static void SetMagicPointA(int index, long magic)
		{
			UInt64 tempOriginBit = 0xFFFFFF00FFFFFFFFuL;
			GameDefine.Define._weapon.SetAt(index, (GameDefine.Define._weapon.At(index) & (Int64)tempOriginBit) | (magic << 32));
		}
		// 스탯 Magic Type B
		public static int GetMagicTypeB(int index)
		{
			return (int)((GameDefine.Define._weapon.At(index) & 0xFF000000) >> 24);
		}
		public static void SetMagicTypeB(int index, long magic)
		{
			UInt64 tempOriginBit = 0xFFFFFFFF00FFFFFFuL;
			GameDefine.Define._weapon.SetAt(index, (GameDefine.Define._weapon.At(index) & (Int64)tempOriginBit) | (magic << 24));
		}
		public static int GetMagicPointB(int index)
		{
			return (int)((GameDefine.Define._weapon.At(index) & 0xFF0000) >> 16);
		}
		public static void SetMagicPointB(int index, long magic)
		{
			UInt64 tempOriginBit = 0xFFFFFFFFFF00FFFFuL;
			GameDefine.Define._weapon.SetAt(index, (GameDefine.Define._weapon.At(index) & (Int64)tempOriginBit) | (magic << 16));
		}
		//Magic Stamina (8비트)
		public static int GetMagicStamina(int index)
		{
			return (int)((GameDefine.Define._weapon.At(index) & 0xFF00) >> 8);
		}		
		public static void SetMagicStamina(int index, long stamina)
		{
			UInt64 tempOriginBit = 0xFFFFFFFFFFFF00FFuL;
			GameDefine.Define._weapon.SetAt(index, (GameDefine.Define._weapon.At(index) & (Int64)tempOriginBit) | (stamina << 8));
		}

		//강화 실패 횟수 누적 (마지막 8비트)
		public static int GetReinforceFailCount(int index)
		{
			return (int)(GameDefine.Define._weapon.At(index) & 0xFF);
		}

		public static void SetReinforceFailCount(int index, long point)
		{
			UInt64 tempOriginBit = 0xFFFFFFFFFFFFFF00uL;
			// No shift is needed because the fail count occupies the lowest byte.
			GameDefine.Define._weapon.SetAt(index, (GameDefine.Define._weapon.At(index) & (Int64)tempOriginBit) | point);
		}
		
		//! 인자로 받은 종류와 성장에 따른 무기 이름을 인자로 받은 방식으로 작성하여 등록
		public static void SetName(	UILabel strName,	int idx,	int lv,	int magicType)
		{
			// A magicType above zero prefixes the localized "ApplyMagic" text and colours the
			// label purple. An idx of 3 looks up "WeaponName03", and lv 5 appends " +5".
			string strMsg = string.Empty;
			if (magicType > 0)
			{
				strMsg += Localization.Get("ApplyMagic") + " ";
	
				strName.color = new Color(0.75f, 0.0f, 1.0f);
			}
			else
			{
				strName.color = Color.white;
			}
	
			strMsg += Localization.Get(string.Format("WeaponName{0}", (idx).ToString("D2")));
	
			if (lv > 0)
			{
				strMsg = strMsg + " +" + lv;
			}
	
			strName.text = strMsg;
		}
		
		//! 매직 설명 Text 얻어오기.
		public static string GetMagicDesc(int index, int magicNo)
		{
			string desc = string.Empty;
			// A magicNo of 0 reads slot A and any other value reads slot B. A magic type of 0
			// returns an empty string; otherwise a key such as "MagicDesc07" is looked up with the
			// slot's point value passed along.
			int magic = (magicNo == 0)? GetMagicTypeA(index): GetMagicTypeB(index);	
			if (magic > 0)
			{
				int point = (magicNo == 0)? GetMagicPointA(index): GetMagicPointB(index);

				desc = Localization.Get ("MagicDesc" + magic.ToString ("D2"), point);
			}

			return desc;
		}
	}
}
