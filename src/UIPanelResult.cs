/*
 * End-of-battle summary. Show records a new best stage and submits it to the leaderboard. When the
 * new best crosses into a new hundred, it also sets a review flag and uploads a compressed save.
 * It then fills the coin, kill and stage labels from the finished run and may offer a
 * cross-promotion button, limited to once every six hours by a timestamp in PlayerPrefs.
 */
using UnityEngine;

public class UIPanelResult : UIPanelBasic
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
	private int		m_linktype;
	
	//	Inspector
	[SerializeField] private	GameObject	m_btnExit;
	
	[SerializeField] private	UILabel		m_strLastStage;
	[SerializeField] private	UILabel		m_strCoin;
	[SerializeField] private	UILabel		m_strKillMobCount;
	
	[SerializeField] private	GameObject	m_btnAD;
	[SerializeField] private	UILabel		m_strAD;
	[SerializeField] private	UISprite	m_sprAD;
	
	//============================================================
	//	MonoBehaviour function
	//============================================================
	void Awake ()
	{
		GameDefine.Define.Instance.AddClickEventListener(
			m_btnExit, new UIEventListener.VoidDelegate(onClickButton));
		GameDefine.Define.Instance.AddClickEventListener(
			m_btnAD, new UIEventListener.VoidDelegate(onClickAD));
	}
	
	//	Use this for initialization
	void Start ()
	{
	}

	//============================================================
	// Network callback function ==================================
	private void SaveGameDataCallback(bool is_success, int error_code, string responcse_data)
	{
	}
	
	//============================================================
	public void Show ()
	{
		var iCurStage = GamePlay.Instance.stageNo;
		
		// Saved data changes only when this stage is beyond the saved best.
		if(iCurStage > GameDefine.Define._stageNo.Int) {
			bool bReviewMessage = false;
			// Integer division compares hundreds: best 195 and new 203 give 1 and 2, so crossing
			// into a new hundred triggers the review flag and the server upload.
			if(iCurStage / 100 > GameDefine.Define._stageNo.Int / 100) {
				PlayerPrefs.SetInt("ReviewLobby", 1);
				bReviewMessage = true;
			}
			
			// The new best is stored and saved before the upload data is built.
			GameDefine.Define._stageNo.Int = iCurStage;
			GameDefine.Define.Instance.save_information("Bi", false);

			Prime31.PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", iCurStage, string.Empty);	
			
			if(bReviewMessage == true) {
				string strSaveData = UIPanelOption.onDataSaveToServe();
				
				// Uploads only when serialization produced more than one character and compression
				// more than ten.
				if(strSaveData.Length > 1) {
					string strCompress = GameDefine.Define.GetCompressed(strSaveData);
					
					if(strCompress != null && strCompress.Length > 10) {
						Server.Instance.ReqSaveGameData("BestSword", 
						                                GameDefine.Define.Instance.GetGameCenterIdnr(), 
						                                strCompress,
						                                SaveGameDataCallback);
					}
				}
			}
		}
		
		var iKillMobCount = GamePlay.Instance.GetKillMobCount;
		var iPluscoin = GamePlay.Instance.GetCoin;
		
		m_strCoin.text = GameDefine.Define.Instance.NumberToSpecialUnit(iPluscoin.ToString());
		
		m_strKillMobCount.text = iKillMobCount.ToString();
		
		m_strLastStage.text = iCurStage.ToString();
		
		// Runs for every result, whether or not a new best was reached.
		ShowADOfSelraTro();
	}
	
	//============================================================
	private void ShowADOfSelraTro()
	{
		var arr = new System.Collections.Generic.List<int>();
		// Each candidate is a package not installed on the device: 1 for the first, 2 for the
		// second.
		if(NativeBinding.AppInstalled("com.elmeren.devildom") == false) {
			arr.Add(1);
		}
		if(NativeBinding.AppInstalled("com.elmeren.bloodygirl") == false) {
			arr.Add(2);
		}
		
		// Time since the button was last shown; the default "0" parses to DateTime.FromBinary(0),
		// far in the past, so the first check always passes the six-hour test.
		var tsTimer = System.DateTime.Now.Subtract(System.DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("Zc", "0"))));
		// Shown only when six hours have passed, a candidate exists and a 50 in 100 roll succeeds
		// (0 to 49 out of 0 to 99).
		m_btnAD.SetActive(tsTimer.TotalHours >= 6 && arr.Count > 0 && Random.Range(0, 100) < 50);
		
		if(m_btnAD.activeSelf == true) {
			// The timestamp is written only when the button is actually shown, so a failed roll
			// does not restart the six hours.
			PlayerPrefs.SetString("Zc", System.DateTime.Now.ToBinary().ToString());
			
			// With one candidate it is taken directly; with two, Range(0, 2) picks either one.
			m_linktype = arr[(arr.Count == 1) ? 0 : Random.Range(0, arr.Count)];	
			if(m_linktype == 1) {
				m_strAD.text = Localization.Get("ADHomeless");
				m_sprAD.spriteName = "moregame_homeress";
			}
			else {
				m_strAD.text = Localization.Get("ADAlice");
				m_sprAD.spriteName = "moregame_balice";
			}
		}
	}
	
	//============================================================
	//	Event process
	private void onClickButton (GameObject go)
	{
		GamePlay.Instance.play_wave("button03", 1.0f);
		
		if( (go = m_btnExit) != null) {
			AutoFade.LoadLevel("GameLobby", 0.5f, 0.5f, Color.black);
		}
	}
	
	//============================================================
	private void onClickAD(GameObject go)
	{
		if(m_linktype == 1) {
			GameDefine.Define.Instance.ConnectReviewPage_Android("com.elmeren.devildom");
		}
		else if(m_linktype == 2) {
			GameDefine.Define.Instance.ConnectReviewPage_Android("com.elmeren.bloodygirl");
		}
	}
}
