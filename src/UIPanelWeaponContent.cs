/*
 * Drives one weapon row in the lobby, which one of three setup methods puts into a mode: buying a
 * weapon slot for coin, crafting a weapon from materials, or showing an owned weapon with a
 * reinforce or evolution button. The crafting and evolution setups record up to three required
 * material ids and counts in m_matIdnr and m_matNum. The click handlers recheck those against held
 * materials before handing this row to UIPanelMaking, and CompleteMaking spends them and writes
 * the new weapon into slot m_index. Reinforcing and slot purchases are settled here directly
 * against the coin balance, followed by saves and a lobby refresh.
 */
using UnityEngine;

public class UIPanelWeaponContent : MonoBehaviour {
	[SerializeField] private GameObject m_btnReinforce;
	[SerializeField] private GameObject m_btnEvolution;
	[SerializeField] private GameObject m_btnProduction;
	[SerializeField] private GameObject m_btnAddWeapon;

	[SerializeField] private UISprite m_portrait;
	[SerializeField] private UISprite m_sprMagicStamina;
	[SerializeField] private UILabel m_strCoin;
	[SerializeField] private UILabel m_strReinforce;
	[SerializeField] private UILabel m_strName;
	[SerializeField] private UILabel m_strAttPoint;
	[SerializeField] private UILabel m_strDefPoint;
	[SerializeField] private UILabel m_strMagPoint1;
	[SerializeField] private UILabel m_strMagPoint2;
	[SerializeField] private UISprite[] m_sprCostType;
	[SerializeField] private UILabel[] m_strCostNum;
	[SerializeField] private UILabel m_strCostAddWeapon;

	[SerializeField] private UISprite[] m_sprProductionCostType;
	[SerializeField] private UILabel[] m_strProductionCostNum;

	private int m_index;
	/// <summary>
	/// Material ids stored here are the table's 1-based ids; 0 marks an unused slot.
	/// </summary>
	private AntiHackIntArray m_matIdnr = new AntiHackIntArray(3);
	private AntiHackIntArray m_matNum = new AntiHackIntArray(3);

	// Use this for initialization
	void Awake () {
		// Button
		GameDefine.Define.Instance.AddClickEventListener(m_btnReinforce, onClickReinforce);
		GameDefine.Define.Instance.AddClickEventListener(m_btnEvolution, onClickEvolution);
		GameDefine.Define.Instance.AddClickEventListener(m_btnProduction, onClickProduction);
		GameDefine.Define.Instance.AddClickEventListener(m_btnAddWeapon, onClickAddWeapon);
	}

	void Start () {
	}

	public GameObject btnProduction { get { return m_btnProduction; } }

	/// <summary>
	/// Takes the highest weapon id among owned slots, subtracts 10 and floors at Wooden_Sword; a
	/// best id of 25 gives 15 unless 15 is below Wooden_Sword.
	/// </summary>
	private int GetFinalProductionWeapon()
	{
		int idnr = (int)StaticData.WeaponNo.Wooden_Sword;
		for(int i=0;i<GameDefine.Define._weaponCount.Int;i++)
		{
			int id = StaticData.iWeapon.GetIdnr(i);
			if(id > idnr)
			{
				idnr = id;
			}
		}

		idnr -= 10;
		if(idnr < (int)StaticData.WeaponNo.Wooden_Sword)
		{
			idnr = (int)StaticData.WeaponNo.Wooden_Sword;
		}

		return idnr;
	}

	public void InitializeAddWeapon(int index)
	{
		///////////////////////////////////////////////////////////////////
		m_btnEvolution.SetActive(false);
		m_btnReinforce.SetActive(false);
		m_btnProduction.SetActive(false);
		m_btnAddWeapon.SetActive(true);

		// The cost table is indexed by owned slot count minus one, so with 3 slots the price is
		// m_costAddWeapon[2]; a count past the table's end shows Max and disables the button.
		int idx = GameDefine.Define._weaponCount.Int - 1;
		
		m_portrait.spriteName = "weapon_add";
		m_portrait.MakePixelPerfect();
		m_portrait.color = Color.white;

		m_strName.text = Localization.Get("WeaponAdd");
		m_strAttPoint.text = Localization.Get("WeaponAddDesc");
		m_strDefPoint.text = string.Empty;
		m_strMagPoint1.text = string.Empty;
		m_strMagPoint2.text = string.Empty;

		bool bEnable = true;
		if(idx >= StaticData.WeaponTable.Instance.m_costAddWeapon.Length)
		{
			m_strCostAddWeapon.text = "Max";
			bEnable = false;
		}
		else
		{
			GameDefine.BigInteger coin = StaticData.WeaponTable.Instance.m_costAddWeapon[idx];
			m_strCostAddWeapon.text = GameDefine.Define.Instance.NumberToSpecialUnit(coin);
			if(GameDefine.Define._coin < coin)
			{
				bEnable = false;
			}
		}
		GameDefine.Define.Instance.SetButtonEnable(m_btnAddWeapon, bEnable);
		
		// The level suffix appears only from idx 1 on, e.g. 4 owned slots append " Lv3".
		if(idx > 0)
		{
			m_strName.text += " Lv" + idx;
		}
		m_sprMagicStamina.transform.parent.gameObject.SetActive(false);
	}

	public void InitializeProduction(int index)
	{
		m_index = index;
		// Wipes material records left from an earlier setup of this row, so stale requirements are
		// not checked or spent.
		m_matIdnr.SetAt(new int[3]);
		m_matNum.SetAt(new int[3]);

		///////////////////////////////////////////////////////////////////
		m_btnEvolution.SetActive(false);
		m_btnReinforce.SetActive(false);
		m_btnProduction.SetActive(true);
		m_btnAddWeapon.SetActive(false);

		m_sprMagicStamina.transform.parent.gameObject.SetActive(false);

		// 재료 갯수 설정
		bool bEnable = true;

		int id = GetFinalProductionWeapon();
		int lv = 0;// 제작형은 무조건 강화수치를 0으로 처리
		int count = 0;
		
		StaticData.iWeapon info = StaticData.WeaponTable.Instance.GetInfo[id - 1];
		
		// Entries with a positive count are packed into display slots in order through count, so a
		// zero-count entry leaves no gap; slots whose index is past the material list are blanked.
		for(int i=0;i<3;i++)
		{
			if(i >= info.Material.Count)
			{
				m_sprProductionCostType[i].spriteName = string.Empty;
				m_strProductionCostNum[i].text = string.Empty;
				continue;
			}
			
			if(info.Material[i].y > 0)
			{
				int num = info.Material[i].y;
				// Material x is a 1-based id; sprite names and _materialCount use x - 1, e.g. x =
				// 3 shows lobby_small_material02.
				int idnrMat = info.Material[i].x - 1;
				m_sprProductionCostType[count].spriteName = "lobby_small_material" + idnrMat.ToString("D2");
				m_sprProductionCostType[count].MakePixelPerfect();
				m_strProductionCostNum[count].text = num.ToString();
				
				m_matIdnr.SetAt(count, info.Material[i].x);
				m_matNum.SetAt(count, num);
				
				// Any single shortfall disables the craft button, but every material is still
				// drawn.
				if(GameDefine.Define._materialCount.At(idnrMat) < num)
				{
					bEnable = false;
				}
				
				if(++count >= 3) // 3 재료까지만 처리
				{
					break;
				}
			}
		}
		GameDefine.Define.Instance.SetButtonEnable(m_btnProduction, bEnable);
		
		StaticData.iWeapon info2 = StaticData.WeaponTable.Instance.GetWeapon(id);
		m_portrait.spriteName = string.Format("weapon_{0:00}_00", id - 1);
		m_portrait.MakePixelPerfect();
		// Tinted black here, unlike the white portraits of the other two modes.
		m_portrait.color = Color.black;
		m_strName.text = Localization.Get("WeaponName" + id.ToString("D2")) + Localization.Get("Production");
		m_strAttPoint.text = Localization.Get("AttPoint", GameDefine.Define.Instance.NumberToSpecialUnit(info2.GetAttPoint(lv)));
		m_strDefPoint.text = Localization.Get("DefPoint", GameDefine.Define.Instance.NumberToSpecialUnit(info2.GetDefPoint(lv)));
		m_strMagPoint1.text = string.Empty;
		m_strMagPoint2.text = string.Empty;
	}

	public void Initialize(int index)
	{
		m_index = index;
		m_matIdnr.SetAt(new int[3]);
		m_matNum.SetAt(new int[3]);

		int id = StaticData.iWeapon.GetIdnr(index);
		// An id below 1 is an empty slot; labels and buttons are left as they were.
		if(id < 1)
		{
			return;
		}
		int lv = StaticData.iWeapon.GetLv(index);
		int magic = StaticData.iWeapon.GetMagicTypeA(index);

		// maxID is the id of the table's last row; a weapon at or past it hides the evolution
		// button below.
		int maxID = StaticData.WeaponTable.Instance.GetInfo[StaticData.WeaponTable.Instance.GetInfo.Count - 1].ID;
		
		m_sprMagicStamina.transform.parent.gameObject.SetActive(magic > 0);
		
		if(magic > 0)
		{
			m_sprMagicStamina.fillAmount = StaticData.iWeapon.GetMagicStamina(index) / 100f;
		}

		///////////////////////////////////////////////////////////////////
		m_btnEvolution.SetActive(lv >= 9);
		m_btnReinforce.SetActive(!m_btnEvolution.activeSelf);
		m_btnProduction.SetActive(false);
		m_btnAddWeapon.SetActive(false);
		
		if(m_btnEvolution.activeSelf && id >= maxID)
		{
			// 진화 무기까지 뽑은 상태이므로 더이상 홍보 버튼이 표시될 필요가 없다
			m_btnEvolution.SetActive(false);
		}
		
		StaticData.iWeapon info = StaticData.WeaponTable.Instance.GetWeapon(id);
		
		long cost = info.GetReinforceCost(lv);
		
		// Sprite name is id - 1 and then the Magical or Normal variant number, both two digits.
		m_portrait.spriteName = string.Format("weapon_{0:00}_{1:00}", info.ID - 1, magic > 0 ? (int)StaticData.GlobalDefine.eWeaponSpecial.Magical : (int)StaticData.GlobalDefine.eWeaponSpecial.Normal);
		m_portrait.MakePixelPerfect();
		m_portrait.color = Color.white;
		
		StaticData.iWeapon.SetName(m_strName, id, lv, magic);
		
		m_strAttPoint.text = Localization.Get("AttPoint", GameDefine.Define.Instance.NumberToSpecialUnit(info.GetAttPoint(lv)));
		m_strDefPoint.text = Localization.Get("DefPoint", GameDefine.Define.Instance.NumberToSpecialUnit(info.GetDefPoint(lv)));
		m_strMagPoint1.text = StaticData.iWeapon.GetMagicDesc(index,0);
		m_strMagPoint2.text = StaticData.iWeapon.GetMagicDesc(index,1);
		
		// Stat labels read current -> next: the next level of this weapon below 9, otherwise level
		// 0 of weapon id + 1 when id is below the table count.
		if(lv < 9)
		{
			m_strAttPoint.text += " -> " + GameDefine.Define.Instance.NumberToSpecialUnit(info.GetAttPoint(lv + 1));
			m_strDefPoint.text += " -> " + GameDefine.Define.Instance.NumberToSpecialUnit(info.GetDefPoint(lv + 1));
		}
		else if(id < StaticData.WeaponTable.Instance.GetInfo.Count)
		{
			StaticData.iWeapon nextInfo = StaticData.WeaponTable.Instance.GetWeapon(id + 1);
			m_strAttPoint.text += " -> " + GameDefine.Define.Instance.NumberToSpecialUnit(nextInfo.GetAttPoint(0));
			m_strDefPoint.text += " -> " + GameDefine.Define.Instance.NumberToSpecialUnit(nextInfo.GetDefPoint(0));
		}
		
		if(m_btnReinforce.activeSelf)
		{
			m_strCoin.text = GameDefine.Define.Instance.NumberToSpecialUnit(cost.ToString());
			m_strReinforce.text = Localization.Get("ReinforcePersent", info.GetReinforceProb(lv, index));
			// Only greys the button when coin is short; onClickReinforce checks the balance again
			// before charging.
			GameDefine.Define.Instance.UpdateButtonEnable(m_btnReinforce, GameDefine.Define._coin >= cost);
		}
		else if(m_btnEvolution.activeSelf)
		{
			// Evolution materials come from the next weapon's row, since this branch needs lv >=
			// 9.
			StaticData.iWeapon evolutionInfo = StaticData.WeaponTable.Instance.GetWeapon(lv == 0 ? id : id + 1);
			
			bool bEnable = true;
			
			int count = 0;
			for(int i=0;i<3;i++)
			{
				if(i >= evolutionInfo.Material.Count)
				{
					m_sprCostType[i].spriteName = string.Empty;
					m_strCostNum[i].text = string.Empty;
					continue;
				}
				
				if(evolutionInfo.Material[i].y > 0)
				{
					int num = evolutionInfo.Material[i].y;
					int idnr = evolutionInfo.Material[i].x - 1;
					
					m_sprCostType[count].transform.parent.gameObject.SetActive(num > 0);
					
					if(m_sprCostType[count].transform.parent.gameObject.activeSelf)
					{
						m_sprCostType[count].spriteName = "lobby_small_material" + idnr.ToString("D2");
						m_sprCostType[count].MakePixelPerfect();
						m_strCostNum[count].text = num.ToString();
						
						m_matIdnr.SetAt(count, evolutionInfo.Material[i].x);
						m_matNum.SetAt(count, num);
						
						if(GameDefine.Define._materialCount.At(idnr) < num)
						{
							bEnable = false;
						}
						
						if(++count >= 3) // 3 재료까지만 처리
						{
							break;
						}
					}
				}
			}
			GameDefine.Define.Instance.UpdateButtonEnable(m_btnEvolution, bEnable);
		}
	}

	/// <summary>
	/// Spends the recorded materials, picks the resulting weapon id, returns it through idnr and
	/// stores it at level 0 in slot m_index.
	/// </summary>
	public void CompleteMaking(ref int idnr)
	{
		GameLobby.Instance.play_wave("Fanfare", 1f);
		for(int i=0;i<3;i++)
		{
			int num = m_matNum.At(i);
			int idx = m_matIdnr.At(i);
			if(idx > 0)
			{
				// A material is deducted only when enough is held; a shortfall is skipped rather
				// than driving the count negative.
				if(GameDefine.Define._materialCount.At(idx-1) >= num)
				{
					GameDefine.Define._materialCount.AddValue(idx-1, -num);
				}
			}
		}
		
		// When m_index is not below GetWeaponCount the result is the crafting weapon; otherwise
		// the slot's id rises by one, e.g. 12 to 13, and mission, unlock and analytics progress is
		// recorded.
		if(m_index >= StaticData.WeaponTable.Instance.GetWeaponCount())
		{
			idnr = GetFinalProductionWeapon();
		}
		else
		{
			idnr = StaticData.iWeapon.GetIdnr(m_index) + 1;
			MissionManager.Instance.IncreaseEventCount((int)StaticData.MissionTable.EventType.WEAPON);
			
			// _weaponOpenLv and _materialLv only move upward to the new weapon's values, and each
			// is saved when it changes.
			if(idnr > GameDefine.Define._weaponOpenLv.Int)
			{
				GameDefine.Define._weaponOpenLv.Int = idnr;
				GameDefine.Define.Instance.save_information("Ca", false);
			}
			
			StaticData.iWeapon info = StaticData.WeaponTable.Instance.GetWeapon(idnr);
			if(info.MaterialLv > GameDefine.Define._materialLv.Int)
			{
				GameDefine.Define._materialLv.Int = info.MaterialLv;
				GameDefine.Define.Instance.save_information("Br", false);
				
				UIPanelMakingDone._isNewMaterial = true;
			}
			
			GoogleAnalytics.SendEvent("Evolution", idnr.ToString());
		}

		// Level resets to 0 after both crafting and evolution.
		StaticData.iWeapon.SetIdnr(m_index, idnr);
		StaticData.iWeapon.SetLv(m_index, 0);
		
		// Compacting runs before the saves so the stored weapon list has no gaps.
		SortWeapon();
		
		GameDefine.Define.Instance.save_information("Be", false);
		GameDefine.Define.Instance.save_information("Bg", false);
		
		GameLobby.Instance.panelLobby.EnablePanel(UIPanelLobby.eTab.Weapon);
		UIPanelLobby._UpdateLabel = true;
	}
	
	/// <summary>
	/// Moves every nonzero packed weapon entry to the front, keeping their order, and writes the
	/// result back over _weapon.
	/// </summary>
	private void SortWeapon()
	{
		int size = GameDefine.Define._weapon.GetSize();
		LongArray l_temp = new LongArray(size);
		
		int count = 0;
		for(int i=0;i<size;i++)
		{
			long weapon = GameDefine.Define._weapon.At(i);
			if(weapon != 0)
			{
				l_temp.SetAt(count++, weapon);
			}
		}
		GameDefine.Define._weapon.SetAt(l_temp.ToLongArray());
	}

	private void onClickReinforce(GameObject go)
	{
		int id = StaticData.iWeapon.GetIdnr(m_index);
		int lv = StaticData.iWeapon.GetLv(m_index);

		StaticData.iWeapon info = StaticData.WeaponTable.Instance.GetWeapon(id);

		long cost = info.GetReinforceCost(lv);
		// Coin is taken before the roll, so a failed attempt still costs the full price.
		if(GameDefine.Define._coin < cost)
		{
			return;
		}

		GameDefine.Define._coin -= cost;

		GameDefine.Define.Instance.save_information("Bb", false);
		GameDefine.Define.Instance.save_information("Bc", false);

		// A roll below the percentage succeeds, e.g. a 35 percent chance succeeds on 20.4 and
		// fails on 35.0.
		if(Random.Range(0f, 100f) < info.GetReinforceProb(lv,m_index))
		{
			GameLobby.Instance.panelLobby.ActiveReinforceSuccess();
			GameLobby.Instance.play_wave("upgrade", 1f);
			StaticData.iWeapon.SetLv(m_index, lv + 1);
			StaticData.iWeapon.SetReinforceFailCount(m_index, 0);

			GameDefine.Define.Instance.save_information("Be", false);

			GameLobby.Instance.panelLobby.EnablePanel(UIPanelLobby.eTab.Weapon);

			MissionManager.Instance.IncreaseEventCount((int)StaticData.MissionTable.EventType.WEAPON_UP);
		}
		else
		{
			GameLobby.Instance.panelLobby.ActiveReinforceFailed();
			GameLobby.Instance.play_wave("click_none", 1f);
			int failCount = StaticData.iWeapon.GetReinforceFailCount(m_index);
			// The failure counter stops at 100; once there, further failures neither save nor
			// refresh the panel.
			if(failCount < 100)
			{
				StaticData.iWeapon.SetReinforceFailCount(m_index, ++failCount);
				
				GameDefine.Define.Instance.save_information("Be", false);
				
				GameLobby.Instance.panelLobby.EnablePanel(UIPanelLobby.eTab.Weapon);
			}
		}

		UIPanelLobby._UpdateLabel = true;
	}

	private void onClickEvolution(GameObject go)
	{
		// Slots with id 0 are unused and skipped; any shortfall returns without feedback.
		for(int i=0;i<3;i++)
		{
			int idnr = m_matIdnr.At(i);
			if(idnr <= 0)
			{
				continue;
			}

			if(GameDefine.Define._materialCount.At(idnr - 1) < m_matNum.At(i))
			{
				return;
			}
		}

		UIPanelMaking panel = GameLobby.Instance.GetPanel<UIPanelMaking>("PanelMaking");
		panel.Show(this);
	}

	private void onClickProduction(GameObject go)
	{
		for(int i=0;i<3;i++)
		{
			int idnr = m_matIdnr.At(i);
			if(idnr <= 0)
			{
				continue;
			}
			
			if(GameDefine.Define._materialCount.At(idnr - 1) < m_matNum.At(i))
			{
				return;
			}
		}

		// Only while the crafting button is shown: an index not below the owned slot count gets
		// the WarningMsg01 notice instead of the making panel.
		if(m_btnProduction.activeSelf)
		{
			if(m_index >= GameDefine.Define._weaponCount.Int)
			{
				GameLobby.Instance.ShowNoticMessagebox(Localization.Get("WarningMsg01"));
				return;
			}
		}
		
		UIPanelMaking panel = GameLobby.Instance.GetPanel<UIPanelMaking>("PanelMaking");
		panel.Show(this);
	}

	private void onClickAddWeapon(GameObject go)
	{
		int idx = GameDefine.Define._weaponCount.Int - 1;
		// idx is the same cost-table position that InitializeAddWeapon priced, so the charge
		// matches the displayed price.
		if(GameDefine.Define._coin >= StaticData.WeaponTable.Instance.m_costAddWeapon[idx])
		{
			GameLobby.Instance.play_wave("upgrade", 1f);

			// The slot count rises before the coin is deducted; both are saved and the weapon tab
			// is rebuilt.
			GameDefine.Define._weaponCount.Int += 1;
			GameDefine.Define._coin -= StaticData.WeaponTable.Instance.m_costAddWeapon[idx];
			GameDefine.Define.Instance.save_information("Cd", false);
			GameDefine.Define.Instance.save_information("Bb", false);

			UIPanelLobby._UpdateLabel = true;

			GameLobby.Instance.panelLobby.EnablePanel(UIPanelLobby.eTab.Weapon);
		}
	}
}
