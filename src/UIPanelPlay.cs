/*
 * Drives the in-battle overlay. It refreshes the currency, stage and mana labels ten times a
 * second, and turns the start of each touch into an attack by the first ready sword under the
 * finger. It also runs the word-mission minigame: once the battle has started, a letter of the
 * current word can fly across the screen. Tapping the letter plays a catch clip whose animation
 * event records a start point and a target slot; UpdateFlyWord then slides the letter into that
 * slot and records it as collected. A show/hide pair toggles the ability buttons, and the choice
 * is kept in PlayerPrefs so Start can restore it.
 */
using UnityEngine;

public class UIPanelPlay : UIPanelBasic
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
	private bool m_isTouch;
	
	/// <summary>
	/// Seconds spent while no flying letter is shown; at 60 it resets and a spawn is rolled.
	/// </summary>
	private float	m_timerWordMissionAppear;
	/// <summary>
	/// Catch progress running from 1 down to 0; above zero it means a caught letter is sliding
	/// toward its slot.
	/// </summary>
	private float	m_timerWordMissionCatch;
	/// <summary>
	/// World positions (not local ones) that the caught letter is interpolated between, captured in
	/// onAnimationEvent.
	/// </summary>
	private Vector3	m_wordMissionSouc;
	private Vector3	m_wordMissionDest;
	/// <summary>
	/// Seconds the drag hint has been visible, advanced in steps of 0.1 by UpdateLabel.
	/// </summary>
	private	float	m_timerShowMessage;
	
	//	Inspector
	
	[SerializeField] private	GameObject	m_btnExit;
	[SerializeField] private	GameObject	m_btnAuto;
	[SerializeField] private	GameObject	m_btnFireSword;
	
	/// <summary>
	/// Only the first two entries are used by Start, one per paid buff slot.
	/// </summary>
	[SerializeField] private	UIBuff[]	m_buff;
	
	[SerializeField] private 	UILabel		m_strCoin;
	[SerializeField] private	UILabel		m_strStone;
	[SerializeField] private	UILabel		m_strGem;
	[SerializeField] private 	UILabel		m_strStageNo;

	[SerializeField] private	UISprite	m_progressAuto;
	[SerializeField] private	UISprite	m_sprManaPoint;
	[SerializeField] private	UILabel		m_strManaPoint;
	
	[SerializeField] private	GameObject	m_obWordQuest;
	[SerializeField] private	UILabel		m_strWordToday;
	[SerializeField] private	UILabel		m_strWordQuestProgress;
	/// <summary>
	/// Parallel arrays indexed by letter position in the current word; SetWordMissionLabel keeps
	/// one of each lit/unlit pair active.
	/// </summary>
	[SerializeField] private	UILabel[]	m_strWordEnable;
	[SerializeField] private	UILabel[]	m_strWordDisable;
	
	[SerializeField] private	UIAbility[]	m_obAbility;
	[SerializeField] private	GameObject	m_btnSkillShow;
	[SerializeField] private	GameObject	m_btnSkillHide;
	
	[SerializeField] private	Animation	m_animFlyWord;
	[SerializeField] private	GameObject	m_obDragMessage;
	
	//============================================================
	//	MonoBehaviour function
	//============================================================
	void Awake ()
	{
		GameDefine.Define.Instance.AddClickEventListener(
			m_btnExit, new UIEventListener.VoidDelegate(onClickButton));
		GameDefine.Define.Instance.AddClickEventListener(
			m_btnAuto, new UIEventListener.VoidDelegate(onClickButton));
		GameDefine.Define.Instance.AddClickEventListener(
			m_btnSkillShow, new UIEventListener.VoidDelegate(onClickButton));
		GameDefine.Define.Instance.AddClickEventListener(
			m_btnSkillHide, new UIEventListener.VoidDelegate(onClickButton));
		
		// The flying letter itself is the click target; a tap starts the catch sequence.
		GameDefine.Define.Instance.AddClickEventListener(
			m_animFlyWord.gameObject, new UIEventListener.VoidDelegate(onClickFlyWord));
	}
	//	Use this for initialization
	void Start ()
	{
		UpdateLabel();
		
		// A buff icon is shown only while its paid buff has a nonzero last-time entry.
		for(int i = 0; i < 2; i++) {
			m_buff[i].gameObject.SetActive(GameDefine.Define._paidBufLastTime.At(i) != 0);
		}
		
		// The default of 1 starts the ability buttons expanded, with the hide button shown and the
		// show button hidden.
		int isShowAbility = PlayerPrefs.GetInt("isShowAbility", 1);
		m_btnSkillShow.SetActive(isShowAbility == 0);
		m_btnSkillHide.SetActive(!m_btnSkillShow.activeSelf);
		
		// The word quest stays visible only while fewer than 5 letters of today's word are lit.
		m_obWordQuest.SetActive(StaticData.WordMission.Instance.GetCurrentWordEnableCount() < 5);
		
		SetWordMissionLabel();
		
		// Must follow the button setup above, because ShowAbilityButton reads
		// m_btnSkillHide.activeSelf.
		ShowAbilityButton();
		
		// Starts with no flying letter, so the appear timer in UpdateFlyWord begins counting.
		m_animFlyWord.gameObject.SetActive(false);
	}
	
	void OnEnable()
	{
		// Labels refresh every 0.1 s rather than every frame; UpdateLabel's hint timer counts
		// these calls, so this 0.1 and its 0.1 step must match.
		InvokeRepeating("UpdateLabel", 0.0f, 0.1f);
	}
	
	void OnDisable()
	{
		// Stops the repeating UpdateLabel so a disabled panel does no label work.
		CancelInvoke();
	}
	
	//============================================================
	void Update ()
	{
		if(GameDefine.Define._isPause == true) {	
			return;
		}
		
		// The fill runs from 0 to 1 as the auto-battle timer nears its maximum; for example, 3 of
		// 10 seconds gives 0.3.
		m_progressAuto.fillAmount = GamePlay.Instance.timerAutoBattle / GamePlay.Instance.autoBattleMaxTime;
		
		// Edge detection: m_isTouch stays true while the touch is held, so one press triggers one
		// attack and holding does not repeat it.
		if(InputHelper.IsPress == true) {
			if(m_isTouch == false) {
				m_isTouch = true;
				onClickWeaponArea(m_btnFireSword);
			}
		}
		else {
			m_isTouch = false;
		}
		
		// Runs after the pause check, so the fly-word timers also freeze while paused.
		UpdateFlyWord(Time.deltaTime);
	}
	
	private void UpdateFlyWord(float dt)
	{		
		// Nothing spawns or moves until the battle has started.
		if(GamePlay.Instance.isStarted == false) {	
			return;
		}
		
		if(m_animFlyWord.gameObject.activeSelf == false) {
			m_timerWordMissionAppear += dt;
			
			// A spawn is attempted after each 60 seconds of hidden time; the timer resets even
			// when the attempt is skipped, so the next try comes another 60 seconds later.
			if(m_timerWordMissionAppear >= 60.0f) {
				m_timerWordMissionAppear = 0;
				
				// result session cancle
				if(GamePlay.Instance.isPanelEnable("PanelResult") == true) {
					return;
				}
				
				// Range(0, 100) yields 0 to 99, and only 51 to 99 pass, a 49 in 100 chance per
				// attempt.
				if(Random.Range(0, 100) > 50) {
					if(m_obWordQuest.activeSelf == true &&
					   StaticData.WordMission.Instance.GetCurrentWordEnableCount() < 5) {	
						var arrWordFrom = StaticData.WordMission.Instance.GetCurrentWord().ToCharArray();
						// Picks one of the first five letters, so the current word is expected to
						// have at least five characters.
						var cWord = arrWordFrom[Random.Range(0, 5)];
					
						m_animFlyWord.GetComponentInChildren<UILabel>().text = cWord.ToString();
						// Spawns at local x 750; at 160 units per second it reaches the -100 exit
						// in about 5.3 seconds.
						m_animFlyWord.transform.localPosition = new Vector3(750, 0, 0);
						m_animFlyWord.gameObject.SetActive(true);
					
						// Sampling both clips at time 0 clears any pose left by a previous catch
						// before the flight clip plays.
						m_animFlyWord.GetClip("FlyWordMission01").SampleAnimation(m_animFlyWord.gameObject, 0.0f);
						m_animFlyWord.GetClip("FlyWordMission00").SampleAnimation(m_animFlyWord.gameObject, 0.0f);
						m_animFlyWord.Play("FlyWordMission00");
						
						GamePlay.Instance.play_wave("word_notic", 1.0f);
					}
				}
			}
		}
		else {
			// Flight phase: the letter moves left at a fixed speed set here, not by the clip.
			if(m_animFlyWord.IsPlaying("FlyWordMission00") == true) {
				var vPos = m_animFlyWord.transform.localPosition;
				vPos.x -= dt * 160.0f;
				m_animFlyWord.transform.localPosition = vPos;
				
				if(vPos.x < -100) {
					m_animFlyWord.gameObject.SetActive(false);
				}
				else if(UIPanelTutorial.Instance.GetTutorialEnableOfIndex(1) == 0 && vPos.x <= 570) {
					UIPanelTutorial.Instance.SetTutorialStep(20);
					UIPanelTutorial.Instance.ProgressTutorial();
				}
			}
			else {
				// Catch phase, entered once the flight clip has stopped; the timer drops 2.8 per
				// second, so the slide from 1 to 0 takes about 0.36 seconds.
				if(m_timerWordMissionCatch > 0.0f) {
					m_timerWordMissionCatch -= dt * 2.8f;
					
					if(m_timerWordMissionCatch <= 0.0f) {
						m_timerWordMissionCatch = 0.0f;
						m_animFlyWord.gameObject.SetActive(false);
						
						// The label holds a single letter, so its first character is the one
						// credited to the mission.
						var arrWordFrom = m_animFlyWord.GetComponentInChildren<UILabel>().text.ToCharArray();
						if(arrWordFrom.Length > 0) {
							StaticData.WordMission.Instance.SetCollectWord(arrWordFrom[0]);
							SetWordMissionLabel();
						}
					}
					
					// t = 1 - timer grows from 0 to 1, so a timer of 0.3 places the letter 70% of
					// the way to its slot; after the final step t is exactly 1.
					m_animFlyWord.transform.position = Vector3.Lerp(m_wordMissionSouc, m_wordMissionDest, 1 - m_timerWordMissionCatch);
				}
			}
		}
	}
	
	//============================================================
	//	Method
	//============================================================
	public void SetWordMissionLabel()
	{
		int iCount = 0;
		char[] arrWord = StaticData.WordMission.Instance.GetCurrentWord().ToCharArray();
		for(int i = 0; i < arrWord.Length; i++) {
			// Mission flags are read at i + 1, so letter 0 maps to entry 1.
			bool bEnable = GameDefine.Define._wordMission.At(i + 1) > 0;
			
			m_strWordEnable[i].gameObject.SetActive(bEnable);
			m_strWordDisable[i].gameObject.SetActive(!bEnable);
			
			m_strWordEnable[i].text = arrWord[i].ToString();
			m_strWordDisable[i].text = arrWord[i].ToString();
			
			if(bEnable == true) {
				iCount++;
			}
		}
		
		if(m_obWordQuest.activeSelf == true) {
			// Passes the lit count and the fixed target of 5 to the localized progress format.
			m_strWordQuestProgress.text = Localization.Get("WordQuestRun", iCount, 5);
			
			m_strWordToday.text = Localization.Get("WordQuestTitle");
		
			// Five lit letters mark the quest complete and add the localized suffix in brackets.
			if(iCount >= 5) {
				m_strWordToday.color = new Color(0.99215686f, 0.7411765f, 0.08627451f);
				m_strWordToday.text += string.Format("({0})", Localization.Get("Complete"));
			}
			else {
				m_strWordToday.color = Color.green;
			}
		}
	}
	
	//============================================================
	public void ShowDrawSkillMessage ()
	{
		// Resetting the timer restarts the 3-second display even if the hint is already visible.
		m_timerShowMessage = 0.0f;
		m_obDragMessage.SetActive(true);
	}
	
	//============================================================
	public void UpdateLabel ()
	{
		// stageNo is zero-based, so it is shown plus one; anything past 3000 displays as the max
		// stage.
		int StageNo = GamePlay.Instance.stageNo + 1;
		
		m_strCoin.text = GameDefine.Define.Instance.NumberToSpecialUnit(GameDefine.Define._coin.ToString());
		m_strStone.text = GameDefine.Define._stoneCount.Int.ToString();
		m_strGem.text = GameDefine.Define._gemCount.Int.ToString();
		m_strStageNo.text = (StageNo > 3000) ? "MAX STAGE" : "STAGE " + StageNo.ToString();
		m_strManaPoint.text = string.Format("{0}/{1}", GameDefine.Define._manaPoint.Int, CommonDefine.GetLastMaxManaPoint());
		// The cast to float comes before the division; integer division would give 0 until mana is
		// full.
		m_sprManaPoint.fillAmount = (float)GameDefine.Define._manaPoint.Int / CommonDefine.GetLastMaxManaPoint();
	
		if(m_obDragMessage.activeSelf == true) {
			// Adds 0.1 per call because this runs on the 0.1 s repeat from OnEnable, so 30 calls
			// hide the hint after about 3 seconds.
			m_timerShowMessage += 0.1f;
			if(m_timerShowMessage >= 3.0f) {
				m_timerShowMessage = 0.0f;
				m_obDragMessage.SetActive(false);
			}
		}
	}
	
	//============================================================
	private void ShowAbilityButton()
	{
		// An ability is visible only when the panel is expanded (hide button showing) and the
		// skill level is above 0; the collapsed view hides them all.
		for(int i = 0; i < GameDefine.Define.SkillMax; i++) {
			if(m_btnSkillHide.activeSelf == true) {
				m_obAbility[i].gameObject.SetActive(StaticData.SkillTable.Instance.GetLv(i) > 0);
			}
			else {
				m_obAbility[i].gameObject.SetActive(false);
			}
		}
	}
	
	//============================================================
	public UIAbility GetAbilityButton(int ix)
	{
		return m_obAbility[ix];
	}
	
	//============================================================
	public void ActivityAbilityButton()
	{
		// Only visible ability buttons receive the call, which skips level-0 skills and the
		// collapsed view.
		for(int i = 0; i < GameDefine.Define.SkillMax; i++) {
			if(m_obAbility[i].gameObject.activeSelf == true) {
				m_obAbility[i].ActivityAbilityButton();
			}
		}
	}
	
	//============================================================
	//	Eevent process
	private void onExitBattle()
	{
		// Reached only through the confirm path of the exit message box.
		AutoFade.LoadLevel("GameLobby", 0.5f, 0.5f, Color.black);
	}

	//============================================================
	// animation event function
	private void onAnimationEvent (string strName)
	{
		// Animation event from the catch clip: finds where the flying letter belongs in the
		// current word and starts the slide toward that slot.
		if(strName == "obWordMission") {
			char[] arrWord = m_animFlyWord.GetComponentInChildren<UILabel>().text.ToCharArray();
			if(arrWord.Length > 0) {
				var arrWordFrom = StaticData.WordMission.Instance.GetCurrentWord().ToCharArray();
				for(int i = 0; i < arrWordFrom.Length; i++) {
					// The first matching position wins, so a letter that occurs twice always goes
					// to its earlier slot.
					if(arrWord[0] == arrWordFrom[i]) {
						// Setting the timer to 1 starts the catch phase in UpdateFlyWord, which
						// runs because the flight clip is no longer playing.
						m_timerWordMissionCatch = 1.0f;
						m_wordMissionSouc = m_animFlyWord.transform.position;
						m_wordMissionDest = m_strWordEnable[i].transform.position;
						break;
					}
				}
			}
		}
	}
	
	//============================================================
	private void onClickFlyWord(GameObject go)
	{
		// Ignores repeat taps while the catch clip runs, so the event and the slide start only
		// once.
		if(m_animFlyWord.IsPlaying("FlyWordMission01") == true) {
			return;
		}
		
		m_animFlyWord.GetClip("FlyWordMission01").SampleAnimation(m_animFlyWord.gameObject, 0.0f);
		m_animFlyWord.GetClip("FlyWordMission00").SampleAnimation(m_animFlyWord.gameObject, 0.0f);
		m_animFlyWord.Play("FlyWordMission01");
	}
	
	//============================================================
	private void onClickButton (GameObject go)
	{
		// Every click plays the button sound before branching.
		GamePlay.Instance.play_wave("button03", 1.0f);
		
		if(go == m_btnExit) {
				// Exit asks for confirmation first; only the confirm path calls onExitBattle.
				GamePlay.Instance.ShowTwoButtonMessagebox(Localization.Get("BattleExit"), onExitBattle, null);
		}
		else if(go == m_btnAuto) {
			
		}
		else if(go == m_btnSkillShow) {
			m_btnSkillShow.SetActive(false);
			m_btnSkillHide.SetActive(true);
			
			ShowAbilityButton();
			
			// The stored flag matches what Start reads: 1 restores the expanded view and 0 the
			// collapsed one.
			PlayerPrefs.SetInt("isShowAbility", 1);
		}
		else if(go == m_btnSkillHide) {
			m_btnSkillShow.SetActive(true);
			m_btnSkillHide.SetActive(false);
			
			ShowAbilityButton();
			
			PlayerPrefs.SetInt("isShowAbility", 0);
		}
	}
	
	//============================================================
	private void onClickWeaponArea (GameObject go)
	{
		// Casts a ray from the 2D camera through the current touch point.
		Ray ray = GamePlay.Instance.Camera2d.ScreenPointToRay(InputHelper.TouchPos);
		
		System.Collections.Generic.List<GClient> arrSword = GamePlay.Instance.arrClient;
		for(int i = 0; i < arrSword.Count; i++) {
			// Only living sword clients are cast to GSword, so the type check guards the cast.
			if(arrSword[i].isAlive(GClient.eType.Sword) == true) {
				GSword sword = (GSword)arrSword[i];

				// Only a Ready sword that the ray hits can attack; the break ends the scan, so one
				// touch fires at most one sword.
				if(sword.GetState == GSword.eState.Ready && sword.isIntersect(ray)) {
					sword.BeginAttack();
					break;
				}
			}
		}
	}
}
