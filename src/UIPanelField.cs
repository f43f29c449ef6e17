using UnityEngine;
using GameDefine;

/// <summary>
/// The field, opened over the lobby: each gathering spends one energy for one material (two on a
/// lucky roll) of a kind the player has reached.
/// </summary>
public class UIPanelField : UIPanelBasic
{
	[SerializeField] private GameObject m_btnGather;
	[SerializeField] private GameObject m_btnExit;
	[SerializeField] private UILabel m_strEnergy;
	[SerializeField] private UILabel m_strGet;
	[SerializeField] private UILabel[] m_strMaterial;

	private int m_shownEnergy = -1;

	void Awake()
	{
		Define.Instance.AddClickEventListener(m_btnGather, onClickGather);
		Define.Instance.AddClickEventListener(m_btnExit, onClickExit);
	}

	void Update()
	{
		// GameLobby brings energy back over time while the field is open.
		if(m_shownEnergy != Define._energyPoint.Int)
			Refresh();
	}

	public void Show()
	{
		m_strGet.text = string.Empty;
		Refresh();
		OnIn();
	}

	private void Refresh()
	{
		m_shownEnergy = Define._energyPoint.Int;
		m_strEnergy.text = Localization.Get("EnergyPoint", m_shownEnergy + "/" + CommonDefine.GetLastMaxEnergyPoint());
		for(int i = 0; i < m_strMaterial.Length; ++i)
		{
			m_strMaterial[i].text = i < Define._materialLv.Int ? Localization.Get("Material" + i.ToString("D2")) + " " + Define._materialCount.At(i) : string.Empty;
		}
	}

	private void onClickGather(GameObject go)
	{
		if(Define._energyPoint.Int <= 0)
		{
			GameLobby.Instance.play_wave("click_none", 1f);
			GameLobby.Instance.ShowNoticMessagebox(Localization.Get("NotEnoughEnergy"));
			return;
		}

		Define._energyPoint.Int = Define._energyPoint.Int - 1;
		// The timer starts when energy drops below the cap; a running timer keeps its start.
		if(Define._energyPoint.Int < CommonDefine.GetLastMaxEnergyPoint() && Define._materialTime == 0L)
		{
			Define._materialTime = System.DateTime.Now.ToBinary();
			Define.Instance.save_information("Bh", false);
		}

		int type = Random.Range(0, Define._materialLv.Int);
		int num = Random.Range(0f, 100f) < CommonDefine.GetLastMaterialDoubleHitProb() ? 2 : 1;
		Define._materialCount.AddValue(type, num);
		Define.Instance.save_information("Bj", false);
		Define.Instance.save_information("Bg");

		GameLobby.Instance.play_wave("drop_stone", 1f);
		m_strGet.text = Localization.Get("FieldGet", Localization.Get("Material" + type.ToString("D2")), num);
		Refresh();
	}

	private void onClickExit(GameObject go)
	{
		GameLobby.Instance.play_wave("button03", 1f);
		OnOut();
		GameLobby.Instance.panelLobby.gameObject.SetActive(true);
		GameLobby.Instance.panelLobby.EnablePanel(UIPanelLobby.eTab.Main);
	}
}
