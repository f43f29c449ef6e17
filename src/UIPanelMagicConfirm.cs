/*
 * Shows a weapon's name and its enchantment descriptions for slots 0 and 1, all read by index from
 * StaticData.iWeapon. Show fills the labels before OnIn makes the panel visible. OK plays the
 * click sound and hides the panel.
 */
using UnityEngine;

/// <summary>
/// Shows the weapon and the two enchantments it just got; OK closes it.
/// </summary>
public class UIPanelMagicConfirm : UIPanelBasic
{
	[SerializeField] private GameObject m_btnOK;
	[SerializeField] private UILabel m_strName;
	[SerializeField] private UILabel m_strMagPoint1;
	[SerializeField] private UILabel m_strMagPoint2;

	void Awake()
	{
		GameDefine.Define.Instance.AddClickEventListener(m_btnOK, onClickOK);
	}

	public void Show(int index)
	{
		StaticData.iWeapon.SetName(m_strName, StaticData.iWeapon.GetIdnr(index), StaticData.iWeapon.GetLv(index), StaticData.iWeapon.GetMagicTypeA(index));
		m_strMagPoint1.text = StaticData.iWeapon.GetMagicDesc(index, 0);
		m_strMagPoint2.text = StaticData.iWeapon.GetMagicDesc(index, 1);
		OnIn();
	}

	private void onClickOK(GameObject go)
	{
		GameLobby.Instance.play_wave("button03", 1f);
		OnOut();
	}
}
