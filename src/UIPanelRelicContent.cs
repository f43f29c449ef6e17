/*
 * One row of the relic list. Initialize binds the row to a relic index, reads that relic's saved
 * level and table entry, and fills the portrait, name, stat text, cost and the reinforce button's
 * enabled state. Clicking reinforce re-checks cost and level, pays in gold or gems, and raises the
 * level by one. It then applies side effects for relic IDs 6 and 7, saves each change and reopens
 * the lobby's relic tab.
 */
using UnityEngine;

public class UIPanelRelicContent : MonoBehaviour
{
	//============================================================
	//	Interface Method
	//============================================================
	//	internal method
	//	external method
	//	component event
	
	//============================================================
	//	Define
	//============================================================
	
	//============================================================
	//	Variable
	//============================================================
	//	Private	
	private int		m_index;
	 
	//	Inspector
	[SerializeField] private	GameObject	m_btnReinforce;
	[SerializeField] private	UISprite	m_portrait;
	[SerializeField] private	UILabel		m_strCoin;
	[SerializeField] private	UISprite	m_sprCoin;
	[SerializeField] private	UILabel		m_strReinforce;
	[SerializeField] private	UILabel		m_strName;
	[SerializeField] private	UILabel		m_strDesc;
	[SerializeField] private	UILabel		m_strStatPoint;
	
	//============================================================
	//	MonoBehaviour function
	//============================================================
	void Awake ()
	{
		GameDefine.Define.Instance.AddClickEventListener(
			m_btnReinforce, new UIEventListener.VoidDelegate(onClickReinforce));
	}
	
	//	Use this for initialization
	void Start ()
	{
	}
	
	//============================================================
	//	Method
	//============================================================
	public void Initialize(int index)
	{
		m_index = index;
		
		var iLv = GameDefine.Define._relicLv.At(index);
		var iRelic = StaticData.RelicTable.Instance.GetInfo[m_index];
		// Cost and stat value are for the current level; the next level's value is fetched
		// separately below.
		var iCost = iRelic.GetReinforceCost(iLv);
		var iPoint = iRelic.GetPoint(iLv);
		
		// Sprite and localization keys use the relic ID in two digits, so ID 6 gives
		// "treasure_icon06" and "RelicName06".
		m_portrait.spriteName = "treasure_icon" + iRelic.ID.ToString("D2");
		
		m_strName.text = Localization.Get("RelicName" + iRelic.ID.ToString("D2"));
		if(iLv > 0) {
			m_strName.text += " Lv" + iLv;
		}
		
		m_strDesc.text = Localization.Get("RelicDesc" + iRelic.ID.ToString("D2"));
		// PointType 0 is a percentage stored in hundredths, so 250 shows "2.5%"; the row at index
		// 10 instead shows a multiplier in thousandths, so 250 shows "x1.25".
		if(iRelic.PointType == 0) {
			if(iLv >= iRelic.MaxLv) {
				if(m_index == 10) {
					m_strStatPoint.text = string.Format("x{0:0.00}", 1.0f + (iPoint * 0.001f));
				}
				else {
					m_strStatPoint.text = string.Format("{0:0.0}%", iPoint * 0.01f);
				}
			}
			else {
				// Below max level the text shows the current and next values joined by an arrow.
				var iPointNext = iRelic.GetPoint(iLv + 1);
				if(m_index == 10) {
					m_strStatPoint.text = string.Format("x{0:0.00} -> x{1:0.00}",
						1.0f + (iPoint * 0.001f), 1.0f + (iPointNext * 0.001f));
				}
				else {
					m_strStatPoint.text = string.Format("{0:0.0}% -> {1:0.0}%", iPoint * 0.01f, iPointNext * 0.01f);
				}
			}
		}
		else if(iRelic.PointType == 1) {
			// PointType 1 shows the raw value, for example "5 -> 6".
			if(iLv >= iRelic.MaxLv) {
				m_strStatPoint.text = string.Format("{0}", iPoint);
			}
			else {
				var iPointNext = iRelic.GetPoint(iLv + 1);
				m_strStatPoint.text = string.Format("{0} -> {1}", iPoint, iPointNext);
			}
		}
		else if(iRelic.PointType == 2) {
			// PointType 2 is milliseconds shown as seconds, so 1500 shows "1.5sec".
			if(iLv >= iRelic.MaxLv) {
				m_strStatPoint.text = string.Format("{0:0.0}sec", iPoint * 0.001f);
			}
			else {
				var iPointNext = iRelic.GetPoint(iLv + 1);
				m_strStatPoint.text = string.Format("{0:0.0}sec -> {1:0.0}sec", iPoint * 0.001f, iPointNext * 0.001f);
			}
		}
	
		// At max level the cost label reads "Max" instead of a number.
		m_strCoin.text = (iLv >= iRelic.MaxLv) ? "Max" : GameDefine.Define.Instance.NumberToSpecialUnit(iCost.ToString());
		// CostType 1 is paid in gems; any other type shows the gold icon.
		m_sprCoin.spriteName = (iRelic.CostType == 1) ? "lobby_small_gem" : "lobby_small_gold";
		
		
		bool bEnable = true;
		// The button is disabled when the matching currency is short; cost types other than 0 and
		// 1 pass this check.
		switch(iRelic.CostType) {
		case 0:
			if(GameDefine.Define._coin < iCost) {
				bEnable = false;
			}
			break;
			
		case 1:
			if(GameDefine.Define._gemCount.Int < iCost) {
				bEnable = false;
			}
			break;
		}
		
		// Max level always disables the button, whatever the balance.
		if(iLv >= iRelic.MaxLv) {
			bEnable = false;
		}
		
		GameDefine.Define.Instance.SetButtonEnable(m_btnReinforce, bEnable);
	}
	
	//============================================================
	//	Eevent process
	private void onClickReinforce(GameObject go)
	{
		// Everything is checked again at click time, since balances may have changed after
		// Initialize.
		var iRelic = StaticData.RelicTable.Instance.GetInfo[m_index];
		if(iRelic.CostType > 1) {
			return;
		}
		
		var iLv = GameDefine.Define._relicLv.At(m_index);
		var iCost = iRelic.GetReinforceCost(iLv);
		
		// && binds tighter than ||, so this reads: a gold relic short of coin, or a gem relic
		// short of gems.
		if(iRelic.CostType == 0 && GameDefine.Define._coin < iCost
		|| iRelic.CostType == 1 && GameDefine.Define._gemCount.Int < iCost) {
			return;
		}
		
		if(iLv >= iRelic.MaxLv) {
			return;
		}
		
		GameLobby.Instance.play_wave("upgrade", 1.0f);
		
		if(iRelic.CostType == 0) {
			// Each currency change is saved right away under its own key, before the level change
			// is saved.
			GameDefine.Define._coin -= iCost;
			GameDefine.Define.Instance.save_information("Bb", false);
		}
		else if(iRelic.CostType == 1) {
			GameDefine.Define._gemCount.Int -= (int)iCost;
			GameDefine.Define.Instance.save_information("Bd", false);
		}
		
		// The level goes up by exactly one per click.
		GameDefine.Define._relicLv.AddValue(m_index, 1);
		GameDefine.Define.Instance.save_information("Bl", false);
		
		// Relic ID 6 sets every weapon slot with id 0 to a Wooden_Sword at level 0.
		if(iRelic.ID == 6) {
			for(int i = 0; i < GameDefine.Define._weaponCount.Int; i++) {
				if(StaticData.iWeapon.GetIdnr(i) == 0) {
					StaticData.iWeapon.SetIdnr(i, (int)StaticData.WeaponNo.Wooden_Sword);
					StaticData.iWeapon.SetLv(i, 0);
				}
			}
			GameDefine.Define.Instance.save_information("Be", false);
		}
		else if(iRelic.ID == 7) {
			// The material timer starts only if it is unset (0), so buying more levels keeps the
			// existing start time.
			if(GameDefine.Define._materialTime == 0) {
				// Stored with DateTime.ToBinary so DateTime.FromBinary can restore it.
				GameDefine.Define._materialTime = System.DateTime.Now.ToBinary();
				GameDefine.Define.Instance.save_information("Bh", false);
			}
		}
		
		// Flags the lobby labels for refresh and reopens the relic tab so the new level and cost
		// are shown.
		UIPanelLobby._UpdateLabel = true;
			
		GameLobby.Instance.panelLobby.EnablePanel(UIPanelLobby.eTab.Relic);
	}
}
