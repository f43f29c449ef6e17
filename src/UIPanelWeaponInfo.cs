/*
 * Popup that fills read-only details for the weapon in a given slot, slides in through OnIn and
 * closes through OnOut when OK is pressed.
 */
using UnityEngine;

public class UIPanelWeaponInfo : UIPanelBasic {
	[SerializeField] private GameObject m_btnOK;

	[SerializeField] private UISprite m_portrait;
	[SerializeField] private UILabel m_strName;
	[SerializeField] private UILabel m_strAttPoint;
	[SerializeField] private UILabel m_strDefPoint;
	[SerializeField] private UILabel m_strMagicPoint1;
	[SerializeField] private UILabel m_strMagicPoint2;
	[SerializeField] private UISprite m_sprMagicStamina;

	// Use this for initialization
	void Awake () {
		GameDefine.Define.Instance.AddClickEventListener(m_btnOK, onClickOK);
	}

	void Start () {

	}

	public void Show(int index)
	{
		int id = StaticData.iWeapon.GetIdnr(index);
		int lv = StaticData.iWeapon.GetLv(index);
		int magic = StaticData.iWeapon.GetMagicTypeA(index);

		StaticData.iWeapon info = StaticData.WeaponTable.Instance.GetWeapon(id);

		StaticData.iWeapon.SetName(m_strName, id, lv, magic);
		// The portrait always uses the _00 variant, whatever the weapon's magic type.
		m_portrait.spriteName = string.Format("weapon_{0:00}_00", info.ID - 1);
		m_portrait.MakePixelPerfect();
		m_strAttPoint.text = Localization.Get("AttPoint", GameDefine.Define.Instance.NumberToSpecialUnit(info.GetAttPoint(lv)));
		m_strDefPoint.text = Localization.Get("DefPoint", GameDefine.Define.Instance.NumberToSpecialUnit(info.GetDefPoint(lv)));
		m_strMagicPoint1.text = StaticData.iWeapon.GetMagicDesc(index,0);
		m_strMagicPoint2.text = StaticData.iWeapon.GetMagicDesc(index,1);

		// The stamina bar's parent shows only for magical weapons; the 0–100 value maps to
		// fillAmount, e.g. 40 fills 0.4.
		m_sprMagicStamina.transform.parent.gameObject.SetActive(magic > 0);
		if(magic > 0)
		{
			m_sprMagicStamina.fillAmount = StaticData.iWeapon.GetMagicStamina(index) / 100f;
		}

		// Labels are filled before the panel animates in.
		OnIn();
	}

	private void onClickOK(GameObject go)
	{
		GameLobby.Instance.play_wave("button03", 1f);
		OnOut();
	}
}
