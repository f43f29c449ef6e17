/*
 * Stage picker shown before battle. Show lays out one button per block of stages, up to 40 past
 * the player's best: 10 stages per button below 100 and 20 per button from 100 on. Half a second
 * later it scrolls to and selects the remembered block, or else the furthest block reached.
 * Selecting a block sets the stage that Battle starts, and swaps the landscape and field name when
 * the block lies in a different thousand.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanelSelectStage : UIPanelBasic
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
	private int			m_selectStage;
	/// <summary>
	/// Static, so reopening the picker restores the last chosen button; 0 is treated as unset and
	/// recomputed from progress.
	/// </summary>
	private static	int	_LastSelectIndex = 0;
	
	private List<UIPanelSelectStageContent>	m_arrContent = new List<UIPanelSelectStageContent>();
	
	//	Inspector
	[SerializeField] private	GameObject	m_btnBattle;
	[SerializeField] private	GameObject	m_btnExit;
	[SerializeField] private	UIGrid		m_grid;
	
	[SerializeField] private	GameObject	m_obContent;
	[SerializeField] private	UILabel		m_strFieldName;
	
	[SerializeField] private	UIScrollBar	m_scrollBar;
	
	//============================================================
	//	Accessor
	//============================================================
	public GameObject btnBattle {
		get { return m_btnBattle; }
	}
	
	//============================================================
	//	MonoBehaviour function
	//============================================================
	void Awake ()
	{
		GameDefine.Define.Instance.AddClickEventListener(
			m_btnBattle, new UIEventListener.VoidDelegate(onClickButton));
		GameDefine.Define.Instance.AddClickEventListener(
			m_btnExit, new UIEventListener.VoidDelegate(onClickButton));
	}
	
	//	Use this for initialization
	void Start ()
	{		
	}
	
	//============================================================
	//	Method
	//============================================================
	public void Show ()
	{
		m_selectStage = 0;
		
		// Buttons reach 40 stages past the saved best, capped at 2999.
		var iMaxStage = GameDefine.Define._stageNo.Int + 40;
		
		if(iMaxStage >= 3000) {
			iMaxStage = 2999;
		}
		
		// From 100 on, iMaxStage / 20 + 1 counts 20-stage blocks from 0, and the extra 5 accounts
		// for the first 100 stages using ten 10-stage buttons instead of five. Best 200 gives 240
		// and 12 + 1 + 5 = 18 buttons, the last covering 240 to 259.
		int iMaxKey = (iMaxStage / 20) + 1;
		
		if(iMaxStage >= 100){
			iMaxKey += 5;
		}
		else {
			// Below 100 each button covers 10 stages, so best 0 gives 40 and 5 buttons.
			iMaxKey = (iMaxStage / 10) + 1;
		}
		
		// Buttons are only ever added, never removed, so the list grows as progress rises.
		if(m_arrContent.Count < iMaxKey) {
			// The start stage of the next new button follows from the existing count: 12 existing
			// buttons give 100 + 2 * 20 = 140.
			int iKey = m_arrContent.Count < 10 ? m_arrContent.Count * 10 : 100 + (m_arrContent.Count - 10) * 20;
			for(int i = m_arrContent.Count; i < iMaxKey; i++) {
				var obSelect = (i == 0) ? m_obContent : Instantiate(m_obContent);
				
				obSelect.name = i.ToString("D4");
				obSelect.transform.parent = m_obContent.transform.parent;
				obSelect.transform.localScale = Vector3.one;
				obSelect.transform.localPosition = Vector3.zero;
				
				var content = obSelect.GetComponent<UIPanelSelectStageContent>();
				m_arrContent.Add(content);
				
				// A block whose start is beyond the saved best is tinted gray when it is created.
				obSelect.GetComponentInChildren<UISprite>().color =
					(GameDefine.Define._stageNo.Int >= iKey) ? Color.white : Color.gray;
				
				GameDefine.Define.Instance.AddClickEventListener(
					obSelect, new UIEventListener.VoidDelegate(onClickStageNo));
				
				// Advances by the width of button i: 10 for the first ten buttons, 20 after that.
				iKey += i < 10 ? 10 : 20;
			}
		}
		
		int iStageFrom = 0;
		for(int i = 0; i < m_arrContent.Count; i++) {
			// Every button is re-initialized with its start stage; since m_selectStage was just
			// reset to 0, only button 0 starts selected.
			m_arrContent[i].Initialize(iStageFrom, (i == m_selectStage));
			iStageFrom += (i < 10) ? 10 : 20;
		}
		
		m_grid.repositionNow = true;
		
		// Scrolling and the default selection run half a second later, after the grid has been
		// asked to reposition.
		Invoke("InvokeScrollValue", 0.5f);
			
		UpdateLabel();
	}
	
	//============================================================
	private void InvokeScrollValue() {
		// With nothing remembered, this picks the last button whose start is at or below the saved
		// best; best 130 gives index 11 (start 120).
		if(_LastSelectIndex == 0) {
			int iStageFrom = 0;
			for(int i = 0; i < m_arrContent.Count; i++) {
				if(GameDefine.Define._stageNo.Int >= iStageFrom) {
					_LastSelectIndex = i;
				}
				
				iStageFrom += (i < 10) ? 10 : 20;
			}
		}
		
		// Scrolling happens only with more than four buttons; the target is the selected fraction
		// plus two button heights, so index 11 of 18 gives 13/18, about 0.72, clamped to 1.
		if(m_arrContent.Count > 4) {
			float fScrollHeight = 1.0f / m_arrContent.Count;
			float lastScrollValue = (float)_LastSelectIndex / m_arrContent.Count + fScrollHeight * 2;
		
			if(lastScrollValue > 1.0f) {
				lastScrollValue = 1.0f;
			}

			m_scrollBar.value = lastScrollValue;
		}
		
		// Selects the button as if it were clicked, which also sets m_selectStage and the
		// landscape.
		onClickStageNo(m_arrContent[_LastSelectIndex].gameObject);
	}
	
	//============================================================
	private string GetWorldName (int wrd)
	{
		return Localization.Get("FieldName" + wrd.ToString("D2"));
	}
	
	//============================================================
	private void UpdateLabel ()
	{
		m_strFieldName.text = GetWorldName(UIPanelPlayBack._SelectWorld);
	}
	
	//============================================================
	//	Event process
	private void onClickButton (GameObject go)
	{		
		GamePlay.Instance.play_wave("button03", 1.0f);

		if(go == m_btnBattle) {
			// Starts the battle at the selected block's first stage.
			GamePlay.Instance.Initialize(m_selectStage);
			OnOut();
		}
		else if(go == m_btnExit) {
			// Uses a shorter fade than the in-battle exit.
			AutoFade.LoadLevel("GameLobby", 0.1f, 0.01f, Color.black);
		}
	}

	//============================================================
	private void onClickStageNo(GameObject go)
	{	
		GamePlay.Instance.play_wave("button03", 1.0f);
		
		for(int i = 0; i < m_arrContent.Count; i++) {
			// A click on a button whose isActivity is false is ignored and leaves the selection
			// unchanged.
			if(go == m_arrContent[i].gameObject && m_arrContent[i].isActivity() == false) {
				return;
			}
		}
		
		for(int i = 0; i < m_arrContent.Count; i++) {
			if(go == m_arrContent[i].gameObject) {
				_LastSelectIndex = i;
				m_selectStage = m_arrContent[i].GetStageNo;
				
				m_arrContent[i].focus.SetActive(true);
				
				// The world is the stage divided by 1000, so stage 1240 gives world 1; the
				// landscape is rebuilt only when that changes.
				if(UIPanelPlayBack._SelectWorld != m_selectStage / 1000) {
					// The label reads _SelectWorld, which ChangeLandscape sets, so it is updated after.
					GamePlay.Instance.panelPlayBack.ChangeLandscape(m_selectStage / 1000);
					
					UpdateLabel();
				}
			}
			else {
				m_arrContent[i].focus.SetActive(false);
			}
		}
	}
}
