using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded videos through Unity Ads; one instance is made in the title scene and lives across
/// scenes.
/// </summary>
public class UnityAdsManager : MonoBehaviour
{
	static UnityAdsManager m_instance = null;

	// Set in the title scene, like AdMobManager's ad unit ids.
	public string m_strGameID;
	public string m_strPlacementID = "rewardedVideo";

	public static UnityAdsManager Instance
	{ get { return m_instance; } }

	void Awake()
	{
		// A title scene loaded again must not make a second manager.
		if (m_instance != null && m_instance != this)
		{
			Destroy(gameObject);
			return;
		}
		m_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		if (m_instance == this && !Advertisement.isInitialized)
			Advertisement.Initialize(m_strGameID, false);
	}

	void OnDestroy()
	{
		if (m_instance == this)
			m_instance = null;
	}

	/// <summary>
	/// Shows a rewarded video; success only when it was watched to the end, failed when no video
	/// was ready or it was skipped or failed. The index (shop row) does not change the placement.
	/// </summary>
	public void ShowAdsVedio(int index, System.Action success, System.Action failed)
	{
		if (!Advertisement.IsReady(m_strPlacementID))
		{
			failed();
			return;
		}

		ShowOptions options = new ShowOptions();
		options.resultCallback = (ShowResult result) =>
		{
			// The shop pauses the music before a video; its failed handler resumes it, a watched
			// video resumes it here.
			if (result == ShowResult.Finished && AudioManager.Instance != null)
				AudioManager.Instance.ResumeBGA();
			(result == ShowResult.Finished ? success : failed)();
		};
		Advertisement.Show(m_strPlacementID, options);
	}
}
