using UnityEngine;

/// <summary>
/// One-time hints during battle. Step 20 (index 1) explains the flying letter. A shown index is
/// kept in PlayerPrefs ("Tutorial" + index) so it never shows again. The game pauses while the
/// hint is open; Next closes it.
/// </summary>
public class UIPanelTutorial : MonoBehaviour
{
	private static UIPanelTutorial	m_instance;
	private int		m_step;
	
	//	Inspector
	[SerializeField] private	GameObject	m_obWindow;
	[SerializeField] private	UILabel		m_strText;
	[SerializeField] private	GameObject	m_btnNext;
	
	public static UIPanelTutorial Instance {
		get { return m_instance; }
	}
	
	void Awake ()
	{
		m_instance = this;
		GameDefine.Define.Instance.AddClickEventListener(m_btnNext, onClickNext);
		m_obWindow.SetActive(false);
	}
	
	void OnDestroy ()
	{
		if(m_instance == this) {
			m_instance = null;
		}
	}
	
	/// <summary>
	/// 0 while the hint of this index has not been shown.
	/// </summary>
	public int GetTutorialEnableOfIndex (int ix)
	{
		return PlayerPrefs.GetInt("Tutorial" + ix, 0);
	}
	
	public void SetTutorialStep (int step)
	{
		m_step = step;
	}
	
	public void ProgressTutorial ()
	{
		int ix = m_step / 20;
		if(GetTutorialEnableOfIndex(ix) != 0) {
			return;
		}
		
		PlayerPrefs.SetInt("Tutorial" + ix, 1);
		m_strText.text = Localization.Get("Tutorial" + m_step.ToString("D2"));
		m_obWindow.SetActive(true);
		GameDefine.Define._isPause = true;
	}
	
	private void onClickNext (GameObject go)
	{
		m_obWindow.SetActive(false);
		GameDefine.Define._isPause = false;
	}
}
