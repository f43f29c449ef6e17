using UnityEngine;

/// <summary>
/// One ability slot of the battle HUD. Its button is enabled while the mana covers the skill's
/// mana cost at its level; a click spends the mana and runs the skill for its Cooltime seconds.
/// </summary>
public class UIAbility : MonoBehaviour
{
	private float	m_timerRun;
	// Sword hits since the click (Lightning Storm and Meteor roll at this count).
	public int		attCount;
	
	//	Inspector
	[SerializeField] private	int			m_index;
	[SerializeField] private	GameObject	m_btnAbility;
	[SerializeField] private	UISprite	m_sprRunTime;
	
	public bool isRunning {
		get { return m_timerRun > 0.0f; }
	}
	
	// Seconds since the click while running.
	public float runTime {
		get { return StaticData.SkillTable.Instance.GetInfo[m_index].Cooltime - m_timerRun; }
	}
	
	void Awake ()
	{
		GameDefine.Define.Instance.AddClickEventListener(m_btnAbility, onClickAbility);
		m_sprRunTime.fillAmount = 0.0f;
	}
	
	void Update ()
	{
		if(m_timerRun <= 0.0f || GameDefine.Define._isPause == true) {
			return;
		}
		
		m_timerRun -= Time.deltaTime;
		m_sprRunTime.fillAmount = Mathf.Max(m_timerRun, 0.0f) / StaticData.SkillTable.Instance.GetInfo[m_index].Cooltime;
		if(m_timerRun <= 0.0f) {
			ActivityAbilityButton();
		}
	}
	
	private int GetManaPoint ()
	{
		int lv = StaticData.SkillTable.Instance.GetLv(m_index);
		return (lv > 0) ? StaticData.SkillTable.Instance.GetInfo[m_index].ManaPoint.At(lv - 1) : int.MaxValue;
	}
	
	public void ActivityAbilityButton ()
	{
		GameDefine.Define.Instance.SetButtonEnable(m_btnAbility,
			isRunning == false && GameDefine.Define._manaPoint.Int >= GetManaPoint());
	}
	
	private void onClickAbility (GameObject go)
	{
		int mana = GetManaPoint();
		if(isRunning == true || GameDefine.Define._manaPoint.Int < mana) {
			return;
		}
		
		GameDefine.Define._manaPoint.Int -= mana;
		GameDefine.Define.Instance.save_information("Bk", false);
		m_timerRun = StaticData.SkillTable.Instance.GetInfo[m_index].Cooltime;
		attCount = 0;
		m_sprRunTime.fillAmount = 1.0f;
		GamePlay.Instance.play_wave("skill", 1.0f);
		MissionManager.Instance.IncreaseEventCount((int)StaticData.MissionTable.EventType.ABILITY);
		GamePlay.Instance.panelPlay.ActivityAbilityButton();
		if(m_index == 0) {
			GamePlay.Instance.SwordRush();
		}
	}
}
