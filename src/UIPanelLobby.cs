using UnityEngine;
using GameDefine;

/// <summary>
/// The lobby: a button and a panel per tab, the coin, gem, stone and energy labels, and the
/// reinforce effects.
/// </summary>
public class UIPanelLobby : MonoBehaviour
{
	// The order is the index of GetPanel; UIPanelSkillContent asks GetPanel for the skill list.
	public enum eTab
	{
		Weapon,
		Skill,
		Magic,
		Relic,
		Shop,
		Main,
		Mission,
	}

	// Set by whoever changes coin, gems, stones or energy; the labels refresh on the next frame.
	public static bool _UpdateLabel = false;
	// Set by whoever changes the stone count; the magic rows' apply buttons are redrawn.
	public static bool _UpdateStone = false;

	[SerializeField] private UIPanelWeapon	m_panelWeapon;
	[SerializeField] private UIPanelSkill	m_panelSkill;
	[SerializeField] private UIPanelMagic	m_panelMagic;
	[SerializeField] private UIPanelRelic	m_panelRelic;
	[SerializeField] private UIPanelShop	m_panelShop;
	[SerializeField] private UIPanelMain	m_panelMain;
	[SerializeField] private UIPanelMission	m_panelMission;

	[SerializeField] private GameObject m_btnWeapon;
	[SerializeField] private GameObject m_btnSkill;
	[SerializeField] private GameObject m_btnMagic;
	[SerializeField] private GameObject m_btnRelic;
	[SerializeField] private GameObject m_btnShop;
	[SerializeField] private GameObject m_btnMain;
	[SerializeField] private GameObject m_btnMission;
	[SerializeField] private GameObject m_btnWordMission;

	[SerializeField] private UILabel m_strCoin;
	[SerializeField] private UILabel m_strGem;
	[SerializeField] private UILabel m_strStone;
	[SerializeField] private UILabel m_strEnergy;
	[SerializeField] private UILabel m_strEnergyTime;

	[SerializeField] private OnceAnimation m_effReinforceSuccess;
	[SerializeField] private OnceAnimation m_effReinforceFailed;

	private GameObject[] m_arrPanel;
	private GameObject[] m_arrButton;

	void Awake()
	{
		_UpdateLabel = false;
		_UpdateStone = false;
		m_arrPanel = new GameObject[] { m_panelWeapon.gameObject, m_panelSkill.gameObject, m_panelMagic.gameObject,
			m_panelRelic.gameObject, m_panelShop.gameObject, m_panelMain.gameObject, m_panelMission.gameObject };
		m_arrButton = new GameObject[] { m_btnWeapon, m_btnSkill, m_btnMagic, m_btnRelic, m_btnShop, m_btnMain, m_btnMission };
		for(int i = 0; i < m_arrButton.Length; ++i)
		{
			Define.Instance.AddClickEventListener(m_arrButton[i], onClickTab);
		}
		Define.Instance.AddClickEventListener(m_btnWordMission, onClickWordMission);
		m_effReinforceSuccess.gameObject.SetActive(false);
		m_effReinforceFailed.gameObject.SetActive(false);
	}

	void Start()
	{
		EnablePanel(eTab.Main);
	}

	void OnEnable()
	{
		// Back from the field: its energy and materials changed.
		_UpdateLabel = true;
	}

	void Update()
	{
		if(_UpdateStone)
		{
			_UpdateStone = false;
			_UpdateLabel = true;
			if(m_panelMagic.gameObject.activeSelf)
				m_panelMagic.Show();
		}

		if(_UpdateLabel)
		{
			_UpdateLabel = false;
			UpdateLabel();
		}

		UpdateEnergyTimeLabel();
	}

	private void UpdateLabel()
	{
		m_strCoin.text = Define.Instance.NumberToSpecialUnit(Define._coin);
		m_strGem.text = Define._gemCount.Int.ToString();
		m_strStone.text = Define._stoneCount.Int.ToString();
		m_strEnergy.text = Define._energyPoint.Int + "/" + CommonDefine.GetLastMaxEnergyPoint();
	}

	/// <summary>
	/// Time left until the next energy point, empty while energy is full.
	/// </summary>
	private void UpdateEnergyTimeLabel()
	{
		string text = string.Empty;
		if(Define._materialTime != 0L && Define._energyPoint.Int < CommonDefine.GetLastMaxEnergyPoint())
		{
			double passed = Define.Instance.DeltaTime(Define._materialTime, System.DateTime.Now.ToBinary()).TotalSeconds;
			int left = Mathf.Max(0, Mathf.CeilToInt(CommonDefine.GetLastEnergyTime() - (float)passed));
			text = string.Format("{0}:{1:00}", left / 60, left % 60);
		}
		m_strEnergyTime.text = text;
	}

	public GameObject GetPanel(int index)
	{
		return m_arrPanel[index];
	}

	/// <summary>
	/// Shows the tab's panel, hides the others and refreshes the shown one.
	/// </summary>
	public void EnablePanel(eTab tab)
	{
		for(int i = 0; i < m_arrPanel.Length; ++i)
		{
			m_arrPanel[i].SetActive(i == (int)tab);
		}

		switch(tab)
		{
		case eTab.Weapon:	m_panelWeapon.Show();	break;
		case eTab.Skill:	m_panelSkill.Show();	break;
		case eTab.Magic:	m_panelMagic.Show();	break;
		case eTab.Relic:	m_panelRelic.Show();	break;
		case eTab.Shop:		m_panelShop.Show();		break;
		case eTab.Main:		m_panelMain.Show();		break;
		case eTab.Mission:	m_panelMission.Show();	break;
		}
	}

	void onClickTab(GameObject go)
	{
		GameLobby.Instance.play_wave("button03", 1f);
		EnablePanel((eTab)System.Array.IndexOf(m_arrButton, go));
	}

	// The daily word panel.
	void onClickWordMission(GameObject go)
	{
		GameLobby.Instance.play_wave("button03", 1f);
		GameLobby.Instance.GetPanel<UIPanelWordMission>("PanelWordMission").Show();
	}

	public void ActiveReinforceSuccess()
	{
		PlayEffect(m_effReinforceSuccess, m_effReinforceFailed);
	}

	public void ActiveReinforceFailed()
	{
		PlayEffect(m_effReinforceFailed, m_effReinforceSuccess);
	}

	// The effect hides itself after its lifetime.
	private void PlayEffect(OnceAnimation effect, OnceAnimation other)
	{
		other.gameObject.SetActive(false);
		effect.gameObject.SetActive(true);
		effect.initialize(false);
	}
}
