/*
 * Builds the lobby's main view: one cell per owned weapon slot, a summary of combined stats, and a
 * marker for unclaimed battle rewards. Show scans every weapon slot and grows a pooled list of
 * cells cloned from the template. It initializes the visible cells, asks the grid to reposition,
 * fills eight stat labels and calls CheckBattleReward. The field button opens the field panel and
 * hides the lobby. The battle button loads the GamePlay scene with a fade when the weapon count is
 * above zero.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDefine;

public class UIPanelMain : MonoBehaviour
{
    [SerializeField] GameObject m_btnField      = null;
    [SerializeField] GameObject m_btnBattle     = null;
    [SerializeField] GameObject m_obNoticReward = null;
    /// <summary>
    /// Show writes indices 0 to 7 in a fixed order, so at least eight labels must be assigned.
    /// </summary>
    [SerializeField] UILabel  []m_strPoint      = null;

    [SerializeField] UIGrid     m_grid          = null;
    [SerializeField] GameObject m_obContent     = null;
    List<GameObject>            m_arrContent    = new List<GameObject>();

    public GameObject btnField
    {
        get { return m_btnField; }
    }
    public GameObject btnBattle
    {
        get { return m_btnBattle; }
    }

    void Awake()
	{
        Define.Instance.AddClickEventListener(m_btnField, onClickField);
        Define.Instance.AddClickEventListener(m_btnBattle, onClickBattle);
	}

	void Start()
	{
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    public void Show()
    {
        // 아이템 보유 갯수 만큼 활성화
        List<int> arrOwnedSlot = new List<int>();
    
        for (int i = 0; i < Define._weapon.GetSize(); ++i)
        {
            // Slots with weapon id 0 are treated as empty.
            int idnr = StaticData.iWeapon.GetIdnr(i);
            if (idnr > 0)
            {
                arrOwnedSlot.Add(i);
            }
        }
        // The template itself serves as cell 0, so it is hidden when no slot is owned.
        m_obContent.SetActive(arrOwnedSlot.Count > 0);
        // Cells are only ever added, never removed; cells past the owned count are hidden below.
        if (m_arrContent.Count < arrOwnedSlot.Count)
        {
            // 모자른 오브젝트는 생성
            for (int i = m_arrContent.Count; i < arrOwnedSlot.Count; ++i)
            {
                // The first cell is the template; later cells are clones under the same parent
                // with reset scale and position, named by two-digit index such as 05.
                GameObject obCell = (i == 0) ? m_obContent : Instantiate(m_obContent);
                obCell.name = i.ToString("D2");
                obCell.transform.parent = m_obContent.transform.parent;
                obCell.transform.localScale = Vector3.one;
                obCell.transform.localPosition = Vector3.zero;

                m_arrContent.Add(obCell);
            }
        }

        
        // Cell i shows the i-th owned slot.
        for (int i = 0; i < m_arrContent.Count; ++i)
        {
            m_arrContent[i].SetActive(i < arrOwnedSlot.Count);
            if (i < arrOwnedSlot.Count)
                m_arrContent[i].GetComponent<UIPanelMainContent>().Initialize(arrOwnedSlot[i]);
        }

        // 디바이스 width만큼 컨텐츠의 간격을 재설정한다.
        m_grid.repositionNow = true;

        // All stats are computed with zero extra bonuses. Attack adds 100, so a bonus of 20 shows
        // as 120%, and the critical damage multiplier is scaled by 100 and rounded, so 1.5 shows
        // as 150%.
        int attPoint = CommonDefine.GetLastAttProb(0, 0, 0, 0) + 100;
        int criPoint = CommonDefine.GetLastCriticalProb(false, 0, 0, 0, 0);
        int criDamage = Mathf.RoundToInt(CommonDefine.GetLastCriticalDamagePoint(false, 0, 0, 0, 0) * 100);
        int goldPoint = Define._weaponCount.Int;
        int energyPoint = CommonDefine.GetLastMaxEnergyPoint();
        int moveSpeed = CommonDefine.GetLastSwordMoveSpeed(0, 0, 0, 0);
        int reinCost = CommonDefine.GetLastDiscountReinforceCost();
        int maxMana = CommonDefine.GetLastMaxManaPoint();

        m_strPoint[0].text = Localization.Get("AttPoint", attPoint) + "%";
        m_strPoint[1].text = Localization.Get("CriPoint", criPoint) + "%";
        m_strPoint[2].text = Localization.Get("CriDmgPoint", criDamage) + "%";
        m_strPoint[3].text = Localization.Get("MoveSpeed", moveSpeed) + "%";
        m_strPoint[4].text = Localization.Get("GoldPoint", goldPoint) + "%";
        // Energy is shown as current over maximum, e.g. 30/50, without a percent sign.
        m_strPoint[5].text = Localization.Get("EnergyPoint", Define._energyPoint.Int + "/" + energyPoint );
        m_strPoint[6].text = Localization.Get("ReinforceCost", reinCost) + "%";
        m_strPoint[7].text = Localization.Get("ManaPoint", maxMana );

        CheckBattleReward();
    }

    /// <summary>
    /// Rewards are walked in table order, and the loop stops at the first whose StageNo is at or
    /// above _stageNo + 1, so it depends on the table being ordered by StageNo. With _stageNo 4,
    /// only rewards for stages below 5 are checked, and the first unclaimed one turns the marker
    /// on.
    /// </summary>
    private void CheckBattleReward()
    {
        int nowStageNo = Define._stageNo.Int + 1;
        bool isShowNotic = false;

        for ( int i = 0; i < StaticData.RewardTable.Instance.GetInfo.Count; ++i )
        {
            StaticData.iReward info = StaticData.RewardTable.Instance.GetInfo[i];
            if ( nowStageNo <= info.StageNo ) break;

            // isReceived takes a zero-based index, hence ID - 1.
            if ( !StaticData.RewardTable.Instance.isReceived(info.ID - 1) )
            {
                isShowNotic = true;
                break;
            }
        }

        m_obNoticReward.SetActive(isShowNotic);
    }

    void onClickField(GameObject go)
    {
        GameLobby.Instance.play_wave("button03", 1.0f);

        UIPanelField dialog = GameLobby.Instance.GetPanel<UIPanelField>("PanelField");
        dialog.Show();

        GameLobby.Instance.panelLobby.gameObject.SetActive(false);
    }

    void onClickBattle(GameObject go)
    {
        if (StaticData.WeaponTable.Instance.GetWeaponCount() > 0)
        {
            GameLobby.Instance.play_wave("button01", 1.0f);

            AutoFade.LoadLevel("GamePlay", 0.1f, 0.1f, Color.black);
        }
    }
}
