/*
 * Shows one weapon slot's magic state and rolls new magic for it. Initialize reads the slot's id,
 * level and magic type from StaticData.iWeapon and fills the portrait, stamina bar and stat
 * labels. It previews the next upgrade's stats and enables the apply button only while at least
 * one stone is held. A click spends one stone and draws two different magic types from those whose
 * linked skill is unlocked. It stores them with rolled points and full stamina, saves, and opens
 * PanelMagicRun for the slot index that Initialize stored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameDefine;

public class UIPanelMagicContent : MonoBehaviour
{
    [SerializeField] GameObject m_btnApplyMagic = null;
    [SerializeField] UISprite   m_portrait      = null;
    [SerializeField] UISprite   m_sprMagicStamina = null;
    [SerializeField] UILabel    m_strReinforce  = null;
    [SerializeField] UILabel    m_strName       = null;
    [SerializeField] UILabel    m_strAttPoint   = null;
    [SerializeField] UILabel    m_strDefPoint   = null;
    [SerializeField] UILabel    m_strMagPoint1  = null;
    [SerializeField] UILabel    m_strMagPoint2  = null;

    /// <summary>
    /// Slot index set by Initialize; the click handler reads and writes magic data for this slot,
    /// so Initialize has to run before the button is used.
    /// </summary>
    int m_index = 0;
    void Awake()
	{
        Define.Instance.AddClickEventListener(m_btnApplyMagic, onClickApplyMagic);
    }

	void Start()
    {
    }

    public void Initialize( int index )
    {
        m_index = index;

        int idnr = StaticData.iWeapon.GetIdnr( index );
        int level = StaticData.iWeapon.GetLv( index );
        int magicType = StaticData.iWeapon.GetMagicTypeA( index );

        StaticData.iWeapon data = StaticData.WeaponTable.Instance.GetWeapon( idnr );
        // The stamina bar's parent is hidden when magic type A is 0 or less; stamina is kept on a
        // 0 to 100 scale, so a stored 75 becomes a fill of 0.75.
        m_sprMagicStamina.transform.parent.gameObject.SetActive( magicType > 0 );
        if ( magicType > 0 ) m_sprMagicStamina.fillAmount = StaticData.iWeapon.GetMagicStamina( index ) / 100.0f;
        // The sprite name pads the zero-based table id and the Magical or Normal variant to two
        // digits each, so data.ID 3 gives a first part of 02.
        m_portrait.spriteName = string.Format( "weapon_{0:00}_{1:00}", (data.ID - 1), (magicType > 0) ? (int)StaticData.GlobalDefine.eWeaponSpecial.Magical : (int)StaticData.GlobalDefine.eWeaponSpecial.Normal );
        m_portrait.MakePixelPerfect();
        StaticData.iWeapon.SetName( m_strName, idnr, level, magicType );

        m_strAttPoint.text = Localization.Get( "AttPoint", Define.Instance.NumberToSpecialUnit(data.GetAttPoint(level))  );
        m_strDefPoint.text = Localization.Get( "DefPoint", Define.Instance.NumberToSpecialUnit(data.GetDefPoint(level))  );
        m_strMagPoint1.text = StaticData.iWeapon.GetMagicDesc(index, 0);
        m_strMagPoint2.text = StaticData.iWeapon.GetMagicDesc(index, 1);

        // Below level 9 the preview shows the next level; at level 9 it shows level 0 stats of the
        // next weapon id, and only while idnr is below the table count.
        if ( level < 9 )
        {
            m_strAttPoint.text += " -> " + Define.Instance.NumberToSpecialUnit(data.GetAttPoint(level + 1));
            m_strDefPoint.text += " -> " + Define.Instance.NumberToSpecialUnit(data.GetDefPoint(level + 1));
        }
        else if ( idnr < StaticData.WeaponTable.Instance.GetInfo.Count )
        {
            StaticData.iWeapon next = StaticData.WeaponTable.Instance.GetWeapon( idnr + 1 );
            m_strAttPoint.text += " -> " + Define.Instance.NumberToSpecialUnit(next.GetAttPoint(0));
            m_strDefPoint.text += " -> " + Define.Instance.NumberToSpecialUnit(next.GetDefPoint(0));
        }

        // Stone count is checked here only for the button state; the click handler checks it again
        // before spending.
        Define.Instance.SetButtonEnable(m_btnApplyMagic, Define._stoneCount.Int >= 1);
    }

    /// <summary>
    /// Random.Range with int arguments excludes its upper bound, so (10, 101) yields 10 to 100 and
    /// (1, 11) yields 1 to 10. The two on-attack types always get 5, and any type not listed gets
    /// 0.
    /// </summary>
    private int GetRandomMagicPoint(int type)
    {
        int point = 0;
        switch ( (StaticData.iWeapon.eMagic)type )
        {
            case StaticData.iWeapon.eMagic.AttPoint:   point  = UnityEngine.Random.Range(10, 101); break;
            case StaticData.iWeapon.eMagic.Critical:   point  = UnityEngine.Random.Range(1, 11); break;
            case StaticData.iWeapon.eMagic.CriticalDmg:point  = UnityEngine.Random.Range(10, 101); break;
            case StaticData.iWeapon.eMagic.Speed:      point  = UnityEngine.Random.Range(10, 101); break;
            case StaticData.iWeapon.eMagic.EnemyCoin:  point  = UnityEngine.Random.Range(10, 101); break;
            case StaticData.iWeapon.eMagic.MeteoWhenAttack: point = 5; break;
            case StaticData.iWeapon.eMagic.AuraBladeTime:   point = UnityEngine.Random.Range(10, 101); break;
            case StaticData.iWeapon.eMagic.EagleEyeTime:    point = UnityEngine.Random.Range(10, 101); break;
            case StaticData.iWeapon.eMagic.MotalBladeTime:  point = UnityEngine.Random.Range(10, 101); break;
            case StaticData.iWeapon.eMagic.LightningStormWhenAttack: point = 5; break;
            default: break;
        }

        return point;
    }

    void onClickApplyMagic(GameObject go)
    {
        int idnr = StaticData.iWeapon.GetIdnr( m_index );
        if (Define._stoneCount.Int >= 1)
        {
            List<int> rand = new List<int>();
            // Candidates start at 1, so type 0 is never drawn, and stop before MaxCount; each
            // skill-linked type is left out while its skill level is 0.
            for (int i = 1; i < (int)StaticData.iWeapon.eMagic.MaxCount; ++i)
            {
                if (i == (int)StaticData.iWeapon.eMagic.AuraBladeTime && StaticData.SkillTable.Instance.GetLv(1) == 0)
                    continue;
                if (i == (int)StaticData.iWeapon.eMagic.LightningStormWhenAttack && StaticData.SkillTable.Instance.GetLv(2) == 0)
                    continue;
                if (i == (int)StaticData.iWeapon.eMagic.EagleEyeTime && StaticData.SkillTable.Instance.GetLv(3) == 0)
                    continue;
                if (i == (int)StaticData.iWeapon.eMagic.MotalBladeTime && StaticData.SkillTable.Instance.GetLv(4) == 0)
                    continue;
                if (i == (int)StaticData.iWeapon.eMagic.MeteoWhenAttack && StaticData.SkillTable.Instance.GetLv(5) == 0)
                    continue;

                rand.Add(i);
            }

            // Removing the first pick from the list makes typeB differ from typeA; this needs at
            // least two candidates to remain after the skill filter.
            int r = UnityEngine.Random.Range(0, rand.Count);
            int typeA = rand[r]; rand.RemoveAt(r);
            r = UnityEngine.Random.Range(0, rand.Count);
            int typeB = rand[r]; rand.RemoveAt(r);

            StaticData.iWeapon.SetMagicTypeA( m_index, typeA );
            StaticData.iWeapon.SetMagicPointA( m_index, GetRandomMagicPoint(typeA) );
            StaticData.iWeapon.SetMagicTypeB( m_index, typeB );
            StaticData.iWeapon.SetMagicPointB( m_index, GetRandomMagicPoint(typeB) );
            // Stamina restarts at 100, which Initialize shows as a full bar.
            StaticData.iWeapon.SetMagicStamina( m_index, 100 );

            // The stone is deducted only after both magic entries are stored, and the two save
            // keys are written afterwards.
            Define._stoneCount.Int = Define._stoneCount.Int - 1;
            Define.Instance.save_information("Bc", false);
            Define.Instance.save_information("Be", false);

            // Raises the lobby panel's static _UpdateLabel flag after the stone count changes.
            UIPanelLobby._UpdateLabel = true;
            
            UIPanelMagicRun dialog = GameLobby.Instance.GetPanel<UIPanelMagicRun>("PanelMagicRun");
            // The run dialog gets the slot index and this panel; when it finishes it opens the
            // confirm panel for the same index.
            dialog.Show( m_index, this);
        }
    }
}
