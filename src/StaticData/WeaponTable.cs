/*
 * Loads the weapon rows once, then the slot-add costs from Tables/AddWeapon into m_costAddWeapon.
 * GetWeapon maps an ID to its row by position, and GetWeaponCount counts the owned slots in
 * Define._weapon.
 */
using System.Collections.Generic;
using System;

namespace StaticData
{
	//! 무기 번호
	public enum WeaponNo
	{
		Wooden_Sword = 1,
	}

	public class GlobalDefine
	{
		//! 무기 스프라이트 접미사
		public enum eWeaponSpecial
		{
			Normal = 0,
			Magical = 1,
		}
	}

	//! 무기 정보 테이블 (ID 1..N 순서)
	public class WeaponTable
	{
		public static WeaponTable Instance = new WeaponTable();

		List<iWeapon> m_arrInfo = new List<iWeapon>();
		public List<iWeapon> GetInfo { get { return m_arrInfo; } }

		//! 슬롯 추가 비용: (슬롯 수 - 1) 번째 값
		public GameDefine.BigInteger[] m_costAddWeapon = new GameDefine.BigInteger[0];

		public void Load()
		{
			if (m_arrInfo.Count > 0)
			{
				// Both tables load under this one check, so once weapons are in, the slot-add
				// costs are not read again either.
				return;
			}

			foreach (Dictionary<string, string> row in TableLoader.Read("Tables/Weapon"))
			{
				iWeapon info = new iWeapon();
				info.ID = TableLoader.GetInt(row, "ID");
				info.AttPoint.SetAt(StaticCommon.ParseToLongArray(TableLoader.Get(row, "AttPoint"), ','));
				info.DefPoint.SetAt(StaticCommon.ParseToLongArray(TableLoader.Get(row, "DefPoint"), ','));
				StaticCommon.ParseToPoint(TableLoader.Get(row, "Material"), ref info.Material);
				info.MaterialLv = TableLoader.GetInt(row, "MaterialLv");
				info.BonusReinforce = TableLoader.GetInt(row, "BonusReinforce");
				m_arrInfo.Add(info);
			}

			List<GameDefine.BigInteger> costs = new List<GameDefine.BigInteger>();
			foreach (Dictionary<string, string> row in TableLoader.Read("Tables/AddWeapon"))
			{
				costs.Add(long.Parse(TableLoader.Get(row, "Cost")));
			}
			// The empty array is replaced as a whole, in file order; a missing Cost field gives 0.
			m_costAddWeapon = costs.ToArray();
		}

		//! ID의 무기
		public iWeapon GetWeapon(int id)
		{
			// ID 1 gives m_arrInfo[0], which holds only while the rows list IDs 1..N in order.
			return m_arrInfo[id - 1];
		}

		//! 보유 무기 수 (idnr > 0 인 슬롯)
		public int GetWeaponCount()
		{
			int count = 0;
			for (int i = 0; i < GameDefine.Define._weapon.GetSize(); i++)
			{
				// A slot with an idnr of 0 or less is empty, so idnrs {3, 0, 5} count as 2.
				if (iWeapon.GetIdnr(i) > 0)
				{
					count++;
				}
			}
			return count;
		}
	}
}
