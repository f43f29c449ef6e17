/*
 * Starts the anti-cheat library's cheating detection on a persistent object; on detection it shows
 * a one-button message whose callback quits the app.
 */
using UnityEngine;

public class AntiCheatManager : MonoBehaviour {
	
	// Static singleton instance
	private static AntiCheatManager m_instance;
	
	// Static singleton instance
	public static AntiCheatManager Instance
	{get{ return m_instance;}}
	
	void Awake()
	{
		//인스턴스 생성
		m_instance = this;
	}
	
	void Start()
	{
		DontDestroyOnLoad(gameObject);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredCheatingDetector.StartDetection(OnHackDetected);
	}
	
	public void OnHackDetected() {
		//메모리 해킹이 감지되면 팝업을 보여주고 바로 종료함.
		GameObject obj = GameObject.FindWithTag ("GameState");
		// If there is no GameState-tagged object, or it has no GameBasic, detection has no visible
		// effect and the app keeps running.
		if (obj != null) {
			GameBasic uiBase = obj.GetComponent<GameBasic>();
			if(uiBase != null)
			{
				uiBase.ShowOneButtonMessagebox (Localization.Get("eErrorCode_DetectedHack"), onCallbackHackDetected);
			}
		}
	}
	
	private void onCallbackHackDetected()
	{
		Application.Quit();
	}
}
