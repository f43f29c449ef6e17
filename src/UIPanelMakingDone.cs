/*
 * Shows a weapon's name, entry-0 attack and defense, and portrait, either as a plain preview or as
 * a crafting result, and lets the player share a screenshot on Facebook or Twitter. The int
 * overload only displays a given id. The content overload calls CompleteMaking to get the new id,
 * shows the title, a reinforce-bonus note when that id exceeds the open level, and the share board
 * for ids above the wooden sword. Both share paths hide the share board, capture Screenshot.png
 * through a coroutine and post it, asking for login first when no session exists. A successful
 * share counts toward SHARE missions and shows a message.
 */
using UnityEngine;


using System.Runtime.InteropServices;

using GameDefine;

using Facebook.Unity;

using PnixCommon;

using TwitterKit.Unity;

public class UIPanelMakingDone : UIPanelBasic
{
    [SerializeField] GameObject m_btnExit = null;

    [SerializeField] UILabel    m_strTitle = null;
    [SerializeField] UILabel    m_strName = null;
    [SerializeField] UILabel    m_strAttPoint = null;
    [SerializeField] UILabel    m_strDefPoint = null;
    [SerializeField] UISprite   m_portrait = null;
    [SerializeField] GameObject m_shareBoard = null;
    [SerializeField] GameObject m_btnFacebook = null;
    [SerializeField] GameObject m_btnTwitter = null;
    [SerializeField] GameObject m_obReinforceBonusTxt = null;
    [SerializeField] GameObject m_obBonusComment = null;

    public GameObject btnExit
    {
        get { return m_btnExit; }
    }

    [DllImport ("__Internal")]
    static extern void _CallFacebookShareDialogWithImage( string strLink, string strImagePath );

    [DllImport ("__Internal")]
    static extern void _CallTwitterShareDialogWithImage( string strLink, string strImagePath );

    TwitterSession m_session;

    void Awake()
	{
        Define.Instance.AddClickEventListener( m_btnExit, onClickExit );
        Define.Instance.AddClickEventListener( m_btnFacebook, onClickFacebook );
        Define.Instance.AddClickEventListener( m_btnTwitter, onClickTwitter );
    }

	void Start()
    {
    }

    public  void Show( int idnr, bool isShowBonusComment = true )
    {
        m_shareBoard.SetActive(false);
        m_strTitle.gameObject.SetActive(false);
        m_obReinforceBonusTxt.SetActive(false);

        StaticData.iWeapon info = StaticData.WeaponTable.Instance.GetWeapon(idnr);
        m_strName.text = Localization.Get( "WeaponName" + idnr.ToString("D2") );
        // Attack and defense shown are entry 0 of each list, formatted by NumberToSpecialUnit.
        m_strAttPoint.text = Localization.Get( "AttPoint", Define.Instance.NumberToSpecialUnit(info.AttPoint.At(0).ToString())  );
        m_strDefPoint.text = Localization.Get( "DefPoint", Define.Instance.NumberToSpecialUnit(info.DefPoint.At(0).ToString())  );
        m_portrait.spriteName = string.Format( "weapon_{0:00}_00", (idnr - 1) );
        m_portrait.MakePixelPerfect();

        m_obBonusComment.SetActive(isShowBonusComment);

        OnIn();
    }

    void OnDisable()
    {
        // The flag is static, so it can be raised while this panel is not shown; clearing it here
        // makes the notice appear once.
        if ( _isNewMaterial )
        {
            _isNewMaterial = false;
            // The material shown is the material level minus one, so level 3 shows the name under
            // Material02.
            int newMaterial = Define._materialLv.Int - 1;
            string strMaterial = Localization.Get("Material" + newMaterial.ToString("D2"));
            GameLobby.Instance.ShowNoticMessagebox(Localization.Get("NewFieldMaterial", strMaterial));
        }
    }

    public void Show( UIPanelWeaponContent db )
    {
        m_strTitle.gameObject.SetActive(true);

        int weaponOpenLv = Define._weaponOpenLv.Int;

        int idnr = 0;
        // CompleteMaking fills idnr through ref; the open level is read before this call, so the
        // comparison uses the value from before crafting completes.
        db.CompleteMaking(ref idnr);

        m_obReinforceBonusTxt.SetActive(idnr > weaponOpenLv);
        
        // The share board appears only for ids above Wooden_Sword.
        m_shareBoard.SetActive(idnr > (int)StaticData.WeaponNo.Wooden_Sword);
        StaticData.iWeapon info = StaticData.WeaponTable.Instance.GetWeapon(idnr);
        m_strName.text = Localization.Get( "WeaponName" + idnr.ToString("D2") );
        m_strAttPoint.text = Localization.Get( "AttPoint", Define.Instance.NumberToSpecialUnit(info.AttPoint.At(0).ToString())  );
        m_strDefPoint.text = Localization.Get( "DefPoint", Define.Instance.NumberToSpecialUnit(info.DefPoint.At(0).ToString())  );
        m_portrait.spriteName = string.Format( "weapon_{0:00}_00", (idnr - 1) );
        m_portrait.MakePixelPerfect();

        OnIn();
    }

    void onClickExit(GameObject go)
    {
        OnOut();
    }

    public static bool _isNewMaterial = false;

    #region SNS

    // 트위터 공유에 관한 처리
    void SuccessShareTwitter( bool isSuccess )
    {
        // Hides the loading bar raised by ScreenshotDoneTwitter for either outcome; a failure also
        // logs out so the next tap asks for a new login.
        GameLobby.Instance.ShowLoadingBar(false);

        if ( isSuccess )
        {
            // A successful share counts toward the SHARE missions.
            MissionManager.Instance.IncreaseEventCount((int)StaticData.MissionTable.EventType.SHARE);

            GameLobby.Instance.ShowNoticMessagebox( Localization.Get("SuccessShareSNS") );
        }
        else
        {
            TwitterKit.Unity.Twitter.LogOut();
            GameLobby.Instance.ShowNoticMessagebox( Localization.Get("FailedShareSNS") );
        }
    }

    // 페이스북 공유에 관한 처리
    void FacebookLoginSuccess(ILoginResult rst)
    {
        // After a successful login the share restarts from onClickFacebook; otherwise the loading
        // bar is hidden and the failure message shown.
        if ( FB.IsLoggedIn )
        {
            onClickFacebook( m_btnFacebook );
        }
        else
        {
            GameLobby.Instance.ShowLoadingBar(false);
            GameLobby.Instance.ShowNoticMessagebox( Localization.Get("FailedShareSNS") );
        }
    }

    void CallbackShareFacebook(string result)
    {
        GameLobby.Instance.ShowLoadingBar(false);
        // The native side reports success as the text true; any other text is treated as failure.
        if ( result == "true" )  
        {
            // 미션처리
            MissionManager.Instance.IncreaseEventCount((int)StaticData.MissionTable.EventType.SHARE);

            GameLobby.Instance.ShowNoticMessagebox( Localization.Get("SuccessShareSNS") );
        }
        else 
        {
            GameLobby.Instance.ShowNoticMessagebox( Localization.Get("FailedShareSNS") );
        }
    }

    void onClickFacebook(GameObject go)
    {
        // Sharing requires the Facebook app to be installed; without it a one-button warning is
        // shown and nothing else happens.
        bool bInstalled = NativeBinding.AppInstalled("com.facebook.katana");

        if (!bInstalled)
        {
            GameLobby.Instance.ShowOneButtonMessagebox(Localization.Get("WarningMsg03"), null);
            return;
        }

        // The share board is hidden before the screenshot coroutine starts.
        m_shareBoard.SetActive(false);

        StartCoroutine( Define.Instance.ScreenshotEncode( "Screenshot.png", ScreenshotDoneFacebook ) );
    }

    void ScreenshotDoneFacebook(GameObject go)
    {
        if ( FB.IsLoggedIn )
        {
            m_shareBoard.SetActive(false);
            GameLobby.Instance.ShowLoadingBar(true);

            // The Android activity is passed to a native Java class with the screenshot path, the
            // share text, and the object and method names the native side calls back, which lead
            // to CallbackShareFacebook.
            AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass fb = new AndroidJavaClass("com.elmeren.devildom.facebookext.FacebookExtActivity");

            string str = Localization.Get( "SNSShareName", m_strName.text );
            string strLink = "https://share.example/app\r\n";
            fb.CallStatic("CallFacebookShareDialogWithImage", activity, Define.dataPath + "/Screenshot.png", str, "PanelMakingDone(Clone)", "CallbackShareFacebook");
        }
        else
        {
            // Without a session it asks for publish permissions; FacebookLoginSuccess then
            // restarts the share from the install check.
            FB.LogInWithPublishPermissions(null, FacebookLoginSuccess);
        }
    }

    void onClickTwitter(GameObject go)
    {
        TwitterKit.Unity.Twitter.Init();

        TwitterSession session = TwitterKit.Unity.Twitter.Session;
        // A session counts as usable only with a nonzero id and a non-empty token and secret;
        // otherwise login runs and, on success, LoginCompleteWithCompose continues to
        // ShareTwitter.
        if ( session == null || session.id == 0
            || session.authToken == null
            || string.IsNullOrEmpty(session.authToken.secret) || string.IsNullOrEmpty(session.authToken.token))
        {
            TwitterKit.Unity.Twitter.LogIn( LoginCompleteWithCompose, (TwitterKit.Unity.ApiError error) => 
                {
                    Debug.Log("Twitter Login Error: " + error.message);
                    GameLobby.Instance.ShowNoticMessagebox( Localization.Get("FailedShareSNS") );
                }
            );
        }
        else
        {
            ShareTwitter( session );
        }
    }

    void ShareTwitter( TwitterSession session )
    {
        // Kept so ScreenshotDoneTwitter, which runs after the screenshot coroutine, can compose
        // with the same session.
        m_session = session;

        StartCoroutine( Define.Instance.ScreenshotEncode( "Screenshot.png", ScreenshotDoneTwitter ) );
    }

    void ScreenshotDoneTwitter(GameObject go)
    {
        m_shareBoard.SetActive(false);
        GameLobby.Instance.ShowLoadingBar(true);

        string str = Localization.Get( "SNSShareName", m_strName.text );
        // The screenshot is attached as a file URL, and the hashtag and link block goes in as
        // extra text.
        string media = "file://" + Define.dataPath + "/Screenshot.png";
        string link = "https://share.example/app\r\n";
        string hashtext = "\r\n#bladecrafter\r\n" + link + "\r\n";
        TwitterKit.Unity.Twitter.Compose( m_session, media, str, new string[]{ hashtext }, tweetId => 
                {
                    Debug.Log("Tweet Success, tweetId=" + tweetId);
                    SuccessShareTwitter(true);
                }, error => 
                {
                    Debug.Log("Tweet Failed " + error.message);
                    SuccessShareTwitter(false);
                }, () => {}); //Interface Loaded
    }


    public void LoginCompleteWithCompose( TwitterSession session )
    {
        ShareTwitter( session );
    }

    /// <summary>
    /// String-result callback that maps the text true to success.
    /// </summary>
    void CallbackShareTwitter(string result)
    {
        SuccessShareTwitter(result == "true");
    }

    #endregion
}
