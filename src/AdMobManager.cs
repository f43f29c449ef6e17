using UnityEngine;
using GoogleMobileAds.Api;
using ChartboostSDK;

public class AdMobManager : MonoBehaviour {
	
	private static AdMobManager m_instance = null;
	
	public string m_strIOSBannerID;
	public string m_strAndroidBannerID;
	public string m_strAndroidFullPageID;	
	public string m_strIOSFullPageID;
#if UNITY_IPHONE
	string BannerID { get { return m_strIOSBannerID; } }
	string FullPageID { get { return m_strIOSFullPageID; } }
#else
	string BannerID { get { return m_strAndroidBannerID; } }
	string FullPageID { get { return m_strAndroidFullPageID; } }
#endif
	BannerView m_bannerView;		
	InterstitialAd m_interstitial;

	public int m_minScreenWidth = 480;
	public int m_minScreenHeight = 800;
	
	public static bool _isForceDisableBanner = true;
	
	public static event System.Action<bool> AdmobAdsVideoCompleted;
	
	//정적 멤버에 인스턴스를 돌려 주는 프로퍼티 정의
	public static AdMobManager Instance
	{get{ return m_instance;}}
	
	void Awake()
	{
		//인스턴스 생성
		m_instance = this;
	}
	
	void Start () 
	{
		Object.DontDestroyOnLoad(gameObject);

		initializeAdMob();
	}
	
	public void initializeAdMob () {
		if(Application.internetReachability != NetworkReachability.NotReachable && Screen.width >= m_minScreenWidth && Screen.height >= m_minScreenHeight )
		{
		if (m_bannerView == null) 
			{
				// Create a full page view with a specific ad unit ID.
				m_interstitial = new InterstitialAd(FullPageID);
				
				m_bannerView = new BannerView (BannerID, AdSize.Banner, AdPosition.Top);
				
				// Create an empty ad request.
				AdRequest request = new AdRequest.Builder().Build();
				
				// Load the banner with the request.
				m_bannerView.LoadAd(request);
				
				m_interstitial.LoadAd(request);
				
				if(GameDefine.Define._isPurchase>0 || !GameDefine.Define._isEnableBanner || _isForceDisableBanner)
					HideAdMob();
			}
		}
		if(Screen.width < m_minScreenWidth || Screen.height < m_minScreenHeight || GameDefine.Define._isPurchase>0)
		{
			GameDefine.Define._isEnableBanner = false;
		}
	}
	
	public void ShowAdMob () {
		if(GameDefine.Define._isPurchase>0)
		{
			return;
		}
		
		if(!GameDefine.Define._isEnableBanner)
			return;
		
		if(m_bannerView != null && Application.internetReachability != NetworkReachability.NotReachable)
		{
			m_bannerView.Show();
		}
	}
	
	public enum eInterstitialType
	{ 
		AdMob = 0,
		Chartboost = 1,
	} 
	
	public void ShowInterstitial(eInterstitialType type)
	{ 
		
		if(Application.internetReachability == NetworkReachability.NotReachable)
			return;
		
		if(type == eInterstitialType.AdMob)
		{
			if(m_interstitial != null)
			{ 
				if(m_interstitial.IsLoaded() )
				{
					m_interstitial.Show();
					
					m_interstitial.OnAdClosed += ( object sender , System.EventArgs args) => {
						m_interstitial.Destroy();
						m_interstitial = new InterstitialAd(FullPageID);
						m_interstitial.LoadAd(new AdRequest.Builder().Build());
					};
				}
			}
		}
		else if( type == eInterstitialType.Chartboost)
		{ 
			Chartboost.showInterstitial(CBLocation.Default);
		}
	}
	
	public void ShowFullPageAd()
	{ 
		if(m_interstitial == null)
			return;
		
		if(Application.internetReachability == NetworkReachability.NotReachable)
			return;
		
		if(m_interstitial.IsLoaded() )
		{
			m_interstitial.Show();
			
			m_interstitial.OnAdClosed += ( object sender , System.EventArgs args) => {
				m_interstitial.Destroy();
				m_interstitial = null;
				
				if(AdmobAdsVideoCompleted != null)
				{
					AdmobAdsVideoCompleted(true);
				}
				
				m_interstitial = new InterstitialAd(FullPageID);
				m_interstitial.LoadAd(new AdRequest.Builder().Build());
			};
		}
		else
		{
			Chartboost.showInterstitial(CBLocation.Default);
		}
		
	}
	
	public void HideAdMob()
	{
		if(m_bannerView != null && Application.internetReachability != NetworkReachability.NotReachable)
		{
			m_bannerView.Hide();
		}
	}
	
	public static void ShowAdMobBanner()
	{
		if(m_instance != null)
{
			m_instance.ShowAdMob();
		}
	}
	
	public static void HideAdMobBanner()
	{
		if(m_instance != null)
		{
			m_instance.HideAdMob();
		}
	}
}
