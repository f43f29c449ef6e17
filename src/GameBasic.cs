using UnityEngine;
using System.Collections.Generic;
using GameDefine;

/// <summary>
/// Base of a scene's state object (tagged "GameState", on the scene's UI root): sounds, message
/// boxes and the popup panels, each made once from Prefabs/UI/ under this object and kept.
/// </summary>
public class GameBasic : MonoBehaviour
{
	private Dictionary<string, GameObject> m_panels = new Dictionary<string, GameObject>();
	private GameObject m_obLoading;

	public void play_wave(string strName, float volume = 1f)
	{
		if(AudioManager.Instance != null)
			AudioManager.Instance.PlayWave(strName, volume);
	}

	/// <summary>
	/// Returns the panel's component and activates it; the panel is made on the first call.
	/// </summary>
	public T GetPanel<T>(string strName) where T : Component
	{
		GameObject go;
		if(!m_panels.TryGetValue(strName, out go) || go == null)
		{
			GameObject prefab = (GameObject)Resources.Load("Prefabs/UI/" + strName);
			go = Instantiate(prefab);
			go.transform.parent = transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			m_panels[strName] = go;
		}
		go.SetActive(true);
		return go.GetComponent<T>();
	}

	public bool isPanelEnable(string strName)
	{
		GameObject go;
		return m_panels.TryGetValue(strName, out go) && go != null && go.activeSelf;
	}

	/// <summary>
	/// A box asked for while the box is showing (as from its OK callback, after which it hides
	/// itself) is a new one, and the old one goes.
	/// </summary>
	private UIPanelMessagebox Messagebox()
	{
		if(isPanelEnable("PanelMessagebox"))
		{
			Destroy(m_panels["PanelMessagebox"]);
			m_panels.Remove("PanelMessagebox");
		}
		return GetPanel<UIPanelMessagebox>("PanelMessagebox");
	}

	public void ShowOneButtonMessagebox(string strText, Define.voidDelegate callback = null)
	{
		Messagebox().Show(UIPanelMessagebox.eType.OneButto, strText, callback);
	}

	public void ShowTwoButtonMessagebox(string strText, Define.voidDelegate OKcallback, Define.voidDelegate NOcallback = null)
	{
		Messagebox().Show(UIPanelMessagebox.eType.TowButto, strText, OKcallback, NOcallback);
	}

	public void ShowNoticMessagebox(string strText)
	{
		Messagebox().Show(UIPanelMessagebox.eType.Notic, strText);
	}

	/// <summary>
	/// The loading bar covers the screen while a share or purchase waits for its answer.
	/// </summary>
	public void ShowLoadingBar(bool isShow)
	{
		if(m_obLoading == null)
		{
			m_obLoading = new GameObject("Loading");
			m_obLoading.transform.parent = transform;
			m_obLoading.AddComponent<UILabel>().text = "Loading...";
		}
		m_obLoading.SetActive(isShow);
	}

	// How long a paid buff (slot 0: 2x attack, slot 1: 2x gold) lasts from its purchase; ShopDesc04/05
	// say it.
	public const int PAID_BUFF_SECONDS = 30 * 60;

	/// <summary>
	/// Ends each paid buff whose time is over: its slot goes back to 0 (saved Bu). Both scenes'
	/// Update call it.
	/// </summary>
	protected static void UpdatePaidBuffTime()
	{
		long now = System.DateTime.Now.ToBinary();
		for (int i = 0; i < GameDefine.Define._paidBufLastTime.GetSize(); i++)
		{
			long start = GameDefine.Define._paidBufLastTime.At(i);
			if (start != 0L && GameDefine.Define.Instance.DeltaTime(start, now).TotalSeconds >= PAID_BUFF_SECONDS)
			{
				GameDefine.Define._paidBufLastTime.SetAt(i, 0L);
				GameDefine.Define.Instance.save_information("Bu", false);
			}
		}
	}
}
