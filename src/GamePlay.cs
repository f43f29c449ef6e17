using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The battle scene's state. Opens with the stage select over the world background; Initialize
/// starts the run: one sword per owned weapon slot against the stage's enemy. Each kill gives coin
/// and the next stage; the run ends when a stage takes longer than autoBattleMaxTime.
/// </summary>
public class GamePlay : GameBasic
{
	//============================================================
	//	Variable
	//============================================================
	private static GamePlay	m_instance;
	
	private List<GClient>	m_arrClient = new List<GClient>();
	private GEnemy			m_enemy;
	private int				m_stageNo;
	private bool			m_isStarted;
	private float			m_timerAutoBattle;
	private int				m_killMobCount;
	private GameDefine.BigInteger	m_coin;
	private HashSet<GSword>	m_rushSwords = new HashSet<GSword>();
	
	//	Inspector
	[SerializeField] private	UIPanelPlay		m_panelPlay;
	[SerializeField] private	UIPanelPlayBack	m_panelPlayBack;
	[SerializeField] private	Camera			m_camera2d;
	[SerializeField] private	float			m_autoBattleMaxTime = 30.0f;
	
	//============================================================
	//	Accessor
	//============================================================
	public static GamePlay Instance { get { return m_instance; } }
	public UIPanelPlay panelPlay { get { return m_panelPlay; } }
	public UIPanelPlayBack panelPlayBack { get { return m_panelPlayBack; } }
	public Camera Camera2d { get { return m_camera2d; } }
	public int stageNo { get { return m_stageNo; } }
	public bool isStarted { get { return m_isStarted; } }
	public float timerAutoBattle { get { return m_timerAutoBattle; } }
	public float autoBattleMaxTime { get { return m_autoBattleMaxTime; } }
	public List<GClient> arrClient { get { return m_arrClient; } }
	public GEnemy enemy { get { return m_enemy; } }
	public int GetKillMobCount { get { return m_killMobCount; } }
	public GameDefine.BigInteger GetCoin { get { return m_coin; } }
	
	//============================================================
	//	MonoBehaviour function
	//============================================================
	void Awake ()
	{
		m_instance = this;
		GameDefine.Define._isPause = false;
		// The HUD shows once the run starts.
		m_panelPlay.gameObject.SetActive(false);
	}
	
	void Start ()
	{
		// The world of the last chosen stage is shown behind the stage select.
		m_panelPlayBack.ChangeLandscape(UIPanelPlayBack._SelectWorld);
		GetPanel<UIPanelSelectStage>("PanelSelectStage").Show();
	}
	
	void OnDestroy ()
	{
		if(m_instance == this) {
			m_instance = null;
		}
	}
	
	void Update ()
	{
		UpdatePaidBuffTime();
		if(m_isStarted == false || GameDefine.Define._isPause == true) {
			return;
		}
		
		m_timerAutoBattle += Time.deltaTime;
		if(m_timerAutoBattle >= m_autoBattleMaxTime) {
			m_timerAutoBattle = m_autoBattleMaxTime;
			EndBattle();
		}
	}
	
	//============================================================
	//	Method
	//============================================================
	public void Initialize (int stage)
	{
		m_stageNo = stage;
		m_killMobCount = 0;
		m_coin = 0;
		m_timerAutoBattle = 0.0f;
		
		for(int i = 0; i < m_arrClient.Count; i++) {
			m_arrClient[i].Kill();
		}
		m_arrClient.Clear();
		m_rushSwords.Clear();
		
		// Swords stand in rows of five along the bottom of the screen, one per owned weapon slot
		// (the 2D camera maps screen pixels to world units).
		for(int i = 0; i < GameDefine.Define._weaponCount.Int; i++) {
			if(StaticData.iWeapon.GetIdnr(i) <= 0) {
				continue;
			}
			var sword = CreateClient<GSword>("Sword" + i);
			sword.Initialize(i, new Vector3(120 + (m_arrClient.Count % 5) * 120, 260 - (m_arrClient.Count / 5) * 200, 0));
			m_arrClient.Add(sword);
		}
		
		SpawnEnemy();
		
		m_panelPlay.gameObject.SetActive(true);
		m_panelPlay.ActivityAbilityButton();
		m_isStarted = true;
	}
	
	//============================================================
	private T CreateClient<T> (string name) where T : GClient
	{
		var go = new GameObject(name);
		go.transform.parent = transform;
		return go.AddComponent<T>();
	}
	
	//============================================================
	private void SpawnEnemy ()
	{
		m_enemy = CreateClient<GEnemy>("Enemy" + m_stageNo);
		m_enemy.transform.position = new Vector3(360, 900, 0);
		m_enemy.Initialize(m_stageNo);
		m_arrClient.Add(m_enemy);
	}
	
	//============================================================
	/// <summary>
	/// A sword reached the enemy: its weapon's attack at its level with its enchantments, doubled
	/// (or more) on a critical roll.
	/// </summary>
	public void OnSwordHit (GSword sword)
	{
		if(m_isStarted == false) {
			return;
		}
		
		int slot = sword.slot;
		int magType1 = StaticData.iWeapon.GetMagicTypeA(slot), magPoint1 = StaticData.iWeapon.GetMagicPointA(slot);
		int magType2 = StaticData.iWeapon.GetMagicTypeB(slot), magPoint2 = StaticData.iWeapon.GetMagicPointB(slot);
		long att = StaticData.WeaponTable.Instance.GetWeapon(StaticData.iWeapon.GetIdnr(slot)).GetAttPoint(StaticData.iWeapon.GetLv(slot));
		
		GameDefine.BigInteger damage = CommonDefine.GetLastAttPoint(att, magType1, magPoint1, magType2, magPoint2);
		if(m_rushSwords.Remove(sword) == true) {
			damage += GetSkillPoint(0);
		}
		if(isSkillEnable(1, StaticData.iWeapon.eMagic.AuraBladeTime, magType1, magPoint1, magType2, magPoint2)) {
			damage += damage * GetSkillPoint(1) / 100;
		}
		if(Random.Range(0, 100) < CommonDefine.GetLastCriticalProb(isSkillEnable(3, StaticData.iWeapon.eMagic.EagleEyeTime, magType1, magPoint1, magType2, magPoint2), magType1, magPoint1, magType2, magPoint2)) {
			damage = (GameDefine.BigInteger)((double)damage * CommonDefine.GetLastCriticalDamagePoint(isSkillEnable(4, StaticData.iWeapon.eMagic.MotalBladeTime, magType1, magPoint1, magType2, magPoint2), magType1, magPoint1, magType2, magPoint2));
		}
		damage += GetStrike(2, damage, magType1, magPoint1, magType2, magPoint2) + GetStrike(5, damage, magType1, magPoint1, magType2, magPoint2);
		
		if(m_enemy.Damage(damage) == true) {
			OnEnemyKilled(magType1, magPoint1, magType2, magPoint2);
		}
	}
	
	//============================================================
	// A timed ability counts for a hit while the time since its click is under its keep time,
	// longer by the hitting sword's time enchantment.
	private bool isSkillEnable (int ix, StaticData.iWeapon.eMagic keep, int magType1, int magPoint1, int magType2, int magPoint2)
	{
		UIAbility ability = m_panelPlay.GetAbilityButton(ix);
		return StaticData.SkillTable.Instance.GetLv(ix) > 0 && ability.isRunning &&
			ability.runTime < CommonDefine.GetLastAbilityKeeptime(keep, magType1, magPoint1, magType2, magPoint2);
	}
	
	private int GetSkillPoint (int ix)
	{
		return StaticData.SkillTable.Instance.GetInfo[ix].Point.At(StaticData.SkillTable.Instance.GetLv(ix) - 1);
	}
	
	// Lightning Storm (2) and Meteor (5): while running, each hit rolls their chance at the number
	// of hits since the click; a strike adds the skill's Point percent of the hit's damage.
	private GameDefine.BigInteger GetStrike (int ix, GameDefine.BigInteger damage, int magType1, int magPoint1, int magType2, int magPoint2)
	{
		UIAbility ability = m_panelPlay.GetAbilityButton(ix);
		if(ability.isRunning == false) {
			return 0;
		}
		int count = ++ability.attCount;
		int prob = (ix == 2) ? CommonDefine.GetLastLightningStormProb(count, magType1, magPoint1, magType2, magPoint2) : CommonDefine.GetLastMeteoProb(count, magType1, magPoint1, magType2, magPoint2);
		return (Random.Range(0, 100) < prob) ? damage * GetSkillPoint(ix) / 100 : 0;
	}
	
	//============================================================
	/// <summary>
	/// Sword Rush: every Ready sword attacks at once, and those hits deal the skill's Point more.
	/// </summary>
	public void SwordRush ()
	{
		foreach(GClient client in m_arrClient) {
			GSword sword = client as GSword;
			if(sword != null && sword.GetState == GSword.eState.Ready) {
				sword.BeginAttack();
				m_rushSwords.Add(sword);
			}
		}
	}
	
	//============================================================
	private void OnEnemyKilled (int magType1, int magPoint1, int magType2, int magPoint2)
	{
		m_arrClient.Remove(m_enemy);
		m_killMobCount++;
		MissionManager.Instance.IncreaseEventCount((int)StaticData.MissionTable.EventType.KILL);
		
		var coin = CommonDefine.GetEnemyCoin(m_stageNo, m_killMobCount, magType1, magPoint1, magType2, magPoint2);
		m_coin += coin;
		GameDefine.Define._coin += coin;
		GameDefine.Define.Instance.save_information("Bb", false);
		
		if(GameDefine.Define._manaPoint.Int < CommonDefine.GetLastMaxManaPoint() &&
		   Random.Range(0.0f, 100.0f) < CommonDefine.GetLastManaRestoreProb()) {
			GameDefine.Define._manaPoint.Int++;
			GameDefine.Define.Instance.save_information("Bk", false);
			m_panelPlay.ActivityAbilityButton();
		}
		
		play_wave("coin", 1.0f);
		
		m_timerAutoBattle = 0.0f;
		m_stageNo++;
		SpawnEnemy();
	}
	
	//============================================================
	private void EndBattle ()
	{
		m_isStarted = false;
		GetPanel<UIPanelResult>("PanelResult").Show();
	}
	
	//============================================================
	/// <summary>
	/// Instantiates the Resources prefab at path under parent.
	/// </summary>
	public GameObject CreateGameObject (string path, Transform parent, Vector3 position, Vector3 scale)
	{
		var ob = (GameObject)Instantiate(Resources.Load(path));
		ob.transform.parent = parent;
		ob.transform.localPosition = position;
		ob.transform.localScale = scale;
		return ob;
	}
}
