/*
 * Shows one skill row: its level, current and next point values, upgrade cost and the level of the
 * previous skill needed to unlock it. Level 0 means locked, and such a row is drawn gray with no
 * upgrade button. An upgrade spends coin, raises the level and saves. It then checks whether the
 * next skill's unlock level has been reached, and if so unlocks that skill at level 1.
 */
using UnityEngine;

public class UIPanelSkillContent : MonoBehaviour 
{
    [SerializeField]
    private GameObject m_btnReinforce;
	
	[SerializeField]
	private UISprite m_portrait;
    [SerializeField]
    private UILabel m_strCost;
    [SerializeField]
    private UILabel m_strName;
    [SerializeField]
    private UILabel m_strDesc;
    [SerializeField]
    private UILabel m_strPoint;
    [SerializeField]
    private UILabel m_strCooltime;
    [SerializeField]
    private UILabel m_strImportant;

    private int m_index;


    void Awake()
    {
        GameDefine.Define.Instance.AddClickEventListener(m_btnReinforce, onClickReinforce);
    }

    void Start()
    {
    }

    public void Initialize(int index)
    {
        m_index = index;
        int lv = StaticData.SkillTable.Instance.GetLv(m_index);
        StaticData.iSkill info = StaticData.SkillTable.Instance.GetInfo[m_index];

        int curValue = 0, nextValue = 0;

        // Point holds one value per level. At level 2 the current value is Point[1] and the next
        // is Point[2]; at MaxLv no next value is read.
        if (lv > 0 && curValue <= info.MaxLv)
            curValue = info.Point.At(lv - 1);

        if (lv < info.MaxLv)
            nextValue = info.Point.At(lv);

        m_strName.text = Localization.Get("SkillName" + m_index.ToString("D2"));
        m_portrait.spriteName = string.Format("skill_icon{0:00}", m_index);
        m_strDesc.text = Localization.Get("SkillDesc" + m_index.ToString("D2"));
        m_strCooltime.text = Localization.Get("CooltimeSec", info.Cooltime);

        // Skill 0 shows plain numbers and the other skills show percentages. While nextValue stays
        // 0, as at max level, only the current value is shown.
        if (m_index == 0)
            m_strPoint.text = nextValue > 0 ? string.Format("{0} -> {1}", curValue, nextValue) : string.Format("{0}", curValue);
        else
            m_strPoint.text = nextValue > 0 ? string.Format("{0}% -> {1}%", curValue, nextValue) : string.Format("{0}%", curValue);

        m_portrait.color = lv > 0 ? Color.white : Color.gray;
        if( lv > 0 )
            m_strName.text += " Lv" + lv;

        m_btnReinforce.SetActive(lv > 0);
        if (m_btnReinforce.activeSelf)
        {
            // Going from level lv to lv + 1 costs GetCost(lv - 1), the same index that
            // onClickReinforce charges. At max level the button stays visible but is disabled and
            // shows "MAX".
            GameDefine.BigInteger gold = info.GetCost(lv - 1);
            bool check = (GameDefine.Define._coin >= gold && lv > 0 && lv < info.MaxLv);
            GameDefine.Define.Instance.SetButtonEnable(m_btnReinforce, check);
            m_strCost.text = (lv >= info.MaxLv) ? "MAX" : GameDefine.Define.Instance.NumberToSpecialUnit(gold.ToString());
        }

        if (m_index == 0)
            m_strImportant.text = string.Empty;
        else
        {
            // Each skill after the first is unlocked when the previous skill reaches info.GetLv,
            // so the requirement text names skill m_index - 1.
            string name = Localization.Get("SkillName" + (m_index-1).ToString("D2"));
            m_strImportant.text = Localization.Get("SkillGetLv", name, info.GetLv);
        }
    }

    /// <summary>
    /// Unlocks the next skill at level 1 when it is still locked, has an unlock level above zero,
    /// and this skill's level has reached that value. It then saves and redraws the whole skill
    /// list.
    /// </summary>
    void InspectionOpenNextSkill()
    {
        int lv = StaticData.SkillTable.Instance.GetLv(m_index + 1);
        if (lv == 0)
        {
            StaticData.iSkill nextInfo = StaticData.SkillTable.Instance.GetInfo[m_index + 1];
            if (nextInfo.GetLv > 0)
            {
                if (StaticData.SkillTable.Instance.GetLv(m_index) >= nextInfo.GetLv)
                {
                    StaticData.SkillTable.Instance.SetLv(m_index + 1, 1);
                    GameDefine.Define.Instance.save_information("Bq");

                    GameObject go = GameLobby.Instance.panelLobby.GetPanel((int)UIPanelLobby.eTab.Skill);
                    go.GetComponent<UIPanelSkill>().Show();
                }
            }
        }
    }

    void onClickReinforce(GameObject go)
    {
        StaticData.iSkill info = StaticData.SkillTable.Instance.GetInfo[m_index];
        int lv = StaticData.SkillTable.Instance.GetLv(m_index);

        // Locked or maxed skills cannot be upgraded. If the price is not met, the branch below
        // only plays a different sound.
        if (lv <= 0 || lv >= info.MaxLv)
            return;

        if (GameDefine.Define._coin >= info.GetCost(lv - 1))
        {
            GameLobby.Instance.play_wave("upgrade");
            GameDefine.Define._coin -= info.GetCost(lv - 1);
            StaticData.SkillTable.Instance.SetLv(m_index, lv + 1);
            GameDefine.Define.Instance.save_information("Bq");
            GameDefine.Define.Instance.save_information("Bb");
            UIPanelLobby._UpdateLabel = true;

            GameLobby.Instance.panelLobby.EnablePanel(UIPanelLobby.eTab.Skill);

            // The last skill has no next one, so the check is skipped to keep m_index + 1 inside
            // the table.
            if (m_index < StaticData.SkillTable.Instance.GetInfo.Count - 1)
                InspectionOpenNextSkill();
        }
        else
        {
            GameLobby.Instance.play_wave("click_none");
        }
    }
}
