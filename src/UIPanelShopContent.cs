/*
 * Drives one shop row, whose behaviour is chosen by its table index. Rows 0 and 1 are free-video
 * rows that grant gems or coin. Rows 2 and 3 are gem purchases of coin or stones, and rows 4 and 5
 * are timed buffs bought with gems. Rows 6 and 7 open the package panel, and rows 8 to 12 send a
 * purchase event. Initialize shows the button that matches the cost type and fills the labels.
 * Update refreshes cooldowns and buff buttons once a second. The click and callback handlers
 * change the shared values in GameDefine.Define, save them by key and redraw the row.
 */
using UnityEngine;

public class UIPanelShopContent : MonoBehaviour 
{
    [SerializeField]
    private GameObject m_btnFreeVideo;
    [SerializeField]
    private GameObject m_btnBuyStone;
    [SerializeField]
    private GameObject m_btnBuyDollar;
	
	
	[SerializeField]
	private UISprite m_portrait;
    [SerializeField]
    private UILabel m_strName;
    [SerializeField]
    private UILabel m_strDesc;
    [SerializeField]
    private UILabel m_strCostStone;
    [SerializeField]
    private UILabel m_strCostDollar;
    [SerializeField]
    private UILabel m_strRemainVideoTime;

    private int m_index;


    void Awake()
    {
        GameDefine.Define.Instance.AddClickEventListener(m_btnFreeVideo, onClickFreeVideo);
        GameDefine.Define.Instance.AddClickEventListener(m_btnBuyStone, onClickBuyStone);
        GameDefine.Define.Instance.AddClickEventListener(m_btnBuyDollar, onClickBuyDollar);
    }

    void Start()
    {
    }

    /// <summary>
    /// Counts the seconds since the last periodic refresh; Update does its work when this reaches
    /// one second.
    /// </summary>
    float m_timerSecond = 0f;

    void OnEnable()
    {
        // Starting at one second makes the first Update after enabling refresh at once, not a
        // second later.
        m_timerSecond = 1f;
    }

    void OnDisable()
    {
    }

    void Update()
    {
        m_timerSecond += Time.deltaTime;
        if (m_timerSecond >= 1f)
        {
            m_timerSecond = 0f;

            // Rows 0 and 1 carry a video countdown and rows 4 and 5 a buff button; other rows need
            // no per-second work.
            if (m_index <= 1)
                UpdateVideoRemainTime();
            else if (m_index == 4 || m_index == 5)
                UpdateBuffRemainTime();
        }
    }

    public void Initialize(int index)
    {
        m_index = index;
        StaticData.iShop data = StaticData.ShopTable.Instance.GetInfo[index];

        // CostType picks the one visible button: 0 for free video, 1 for a gem price, 2 for a
        // dollar price.
        m_btnFreeVideo.SetActive(data.CostType == 0);
        m_btnBuyStone.SetActive(data.CostType == 1);
        m_btnBuyDollar.SetActive(data.CostType == 2);

        m_portrait.spriteName = string.Format("shop_icon{0:00}", index);

        m_strName.text = Localization.Get("ShopName" + index.ToString("D2"));
        // Cost is kept in hundredths: a Cost of 500 shows "5" as the gem price and "$5.00" as the
        // dollar price.
        m_strCostStone.text = ((int)data.Cost / 100).ToString();
        m_strCostDollar.text = "$" + ((int)data.Cost * 0.01f).ToString("F2");
        // Rows 6 and 7 open the package panel rather than buying at once, so their button shows a
        // localized label instead of a price.
        if (index == 6 || index == 7)
            m_strCostDollar.text = Localization.Get("ShowContent");

        // These are the same amounts the handlers grant: the stage's enemy coin times 1000 for row
        // 2 and times 150 for the row 1 gold video. Only rows 1 and 2 put this amount into their
        // description.
        GameDefine.BigInteger coin = CommonDefine.GetEnemyCoin(GameDefine.Define._stageNo.Int, 1, 0, 0, 0, 0) * (index == 2 ? 1000 : 150);

        SetButtonEnable();

        if (index == 1 || index == 2)
            m_strDesc.text = Localization.Get("ShopDesc" + index.ToString("D2"), GameDefine.Define.Instance.NumberToSpecialUnit(coin.ToString()));
        else
            m_strDesc.text = Localization.Get("ShopDesc" + index.ToString("D2"));

        if (m_btnFreeVideo.activeSelf)
        {
            // A free-video row can be used only while its stored last-view time is zero; otherwise
            // its label shows the countdown.
            GameDefine.Define.Instance.SetButtonEnable(m_btnFreeVideo, GameDefine.Define._videoLastTime.At(m_index) == 0);

            if (GameDefine.Define._videoLastTime.At(m_index) == 0)
                m_strRemainVideoTime.text = Localization.Get("Free");
            else
                UpdateVideoRemainTime();
        }
    }

    /// <summary>
    /// Enables the row's button from the player's state. Rows 0 and 1 need no pending video
    /// cooldown, and rows 2 to 5 need at least Cost / 100 gems. Rows 4 and 5 also need their buff
    /// slot (0 or 1) to be clear, and rows 6 and 7 need their package flag to be zero. Rows past 7
    /// have no case here and keep their current state.
    /// </summary>
    void SetButtonEnable()
    {
        StaticData.iShop data = StaticData.ShopTable.Instance.GetInfo[m_index];
        switch (m_index)
        {
            case 0:
                GameDefine.Define.Instance.SetButtonEnable(m_btnFreeVideo, GameDefine.Define._videoLastTime.At(0) == 0);
                break;

            case 1:
                GameDefine.Define.Instance.SetButtonEnable(m_btnFreeVideo, GameDefine.Define._videoLastTime.At(1) == 0);
                break;

            case 2:
            case 3:
                GameDefine.Define.Instance.SetButtonEnable(m_btnBuyStone, GameDefine.Define._gemCount.Int >= (int)data.Cost / 100);
                break;

            case 4:
                GameDefine.Define.Instance.SetButtonEnable(m_btnBuyStone, GameDefine.Define._paidBufLastTime.At(0) == 0
                    && GameDefine.Define._gemCount.Int >= (int)data.Cost / 100);
                break;

            case 5:
                GameDefine.Define.Instance.SetButtonEnable(m_btnBuyStone, GameDefine.Define._paidBufLastTime.At(1) == 0
                    && GameDefine.Define._gemCount.Int >= (int)data.Cost / 100);
                break;

            case 6:
                GameDefine.Define.Instance.SetButtonEnable(m_btnBuyDollar, GameDefine.Define._buyPackageItem.At(0) == 0);
                break;

            case 7:
                GameDefine.Define.Instance.SetButtonEnable(m_btnBuyDollar, GameDefine.Define._buyPackageItem.At(1) == 0);
                break;
        }
    }

    /// <summary>
    /// Draws the ten-minute countdown of a free-video row from its stored last-view time, and
    /// clears the cooldown once it has run out.
    /// </summary>
    void UpdateVideoRemainTime()
    {
        long prevTime = GameDefine.Define._videoLastTime.At(m_index);
        if (prevTime == 0)
            return;

        System.TimeSpan subTime = GameDefine.Define.Instance.DeltaTime(prevTime, System.DateTime.Now.ToBinary());
        // The cooldown is 600 seconds. If the span from DeltaTime is 125.4 seconds, remain is 474,
        // which shows as "07:54".
        int remain = (int)(600 - subTime.TotalSeconds);
        if (remain > 0)
        {
            int min = remain / 60;
            int sec = remain - (min * 60);
            if (min <= 0) min = 0;
            if (sec <= 0) sec = 0;
            m_strRemainVideoTime.text = string.Format("{0:00}:{1:00}", min, sec);
        }
        else
        {
            // Once the cooldown has passed, the stored time is cleared (saved Bt) so that Initialize
            // redraws the row as ready.
            GameDefine.Define._videoLastTime.SetAt(m_index, 0L);
            GameDefine.Define.Instance.save_information("Bt");
            // Initialize now sees the zero time and shows the Free label, without calling back
            // into this method.
            Initialize(m_index);
        }
    }

    /// <summary>
    /// Turns a buff row's buy button back on once the player has enough gems and the buff slot has
    /// been cleared. It only ever enables the button; SetButtonEnable and the purchase handler are
    /// what disable it.
    /// </summary>
    void UpdateBuffRemainTime()
    {
        StaticData.iShop data = StaticData.ShopTable.Instance.GetInfo[m_index];
        if (GameDefine.Define._gemCount.Int >= (int)data.Cost / 100)
        {
            if (m_index == 4 && GameDefine.Define._paidBufLastTime.At(0) == 0)
            {
                GameDefine.Define.Instance.SetButtonEnable(m_btnBuyStone, true);
            }
            else if (m_index == 5 && GameDefine.Define._paidBufLastTime.At(1) == 0)
            {
                GameDefine.Define.Instance.SetButtonEnable(m_btnBuyStone, true);
            }
        }
    }

    /// <summary>
    /// Ad callback for row 0: grants gems, starts the cooldown in video slot 0 and saves both the
    /// time and the gem count.
    /// </summary>
    void onVideoGemAdsSuccess()
    {
        GameLobby.Instance.play_wave("drop_stone");
        GoogleAnalytics.SendEvent("FreeVideo", "Stone");
        GameLobby.Instance.ShowLoadingBar(false);

        GameDefine.Define.Instance.SetButtonEnable(m_btnFreeVideo, false);
        // Set straight to the full ten minutes, which matches the 600 seconds that
        // UpdateVideoRemainTime counts down.
        m_strRemainVideoTime.text = "10:00";
        int getGemValue = Random.Range(10, 16); //10~15;
        GameDefine.Define._gemCount.Int += getGemValue;
        GameDefine.Define._videoLastTime.SetAt(0, System.DateTime.Now.ToBinary());
        GameDefine.Define.Instance.save_information("Bt");
        GameDefine.Define.Instance.save_information("Bd");
        UIPanelLobby._UpdateLabel = true;
        Initialize(m_index);

        GameLobby.Instance.ShowOneButtonMessagebox(Localization.Get("ReceiveVideo"));
    }

    /// <summary>
    /// Ad callback for row 1: grants the stage's enemy coin times 150, the amount shown in row 1's
    /// description, and starts the cooldown in video slot 1.
    /// </summary>
    void onVideoGoldAdsSuccess()
    {
        GameLobby.Instance.play_wave("movecoin");
        GoogleAnalytics.SendEvent("FreeVideo", "Gold");
        GameLobby.Instance.ShowLoadingBar(false);

        GameDefine.Define.Instance.SetButtonEnable(m_btnFreeVideo, false);
        m_strRemainVideoTime.text = "10:00";
        GameDefine.Define._coin += CommonDefine.GetEnemyCoin(GameDefine.Define._stageNo.Int, 1, 0, 0, 0, 0) * 150;
        GameDefine.Define._videoLastTime.SetAt(1, System.DateTime.Now.ToBinary());
        GameDefine.Define.Instance.save_information("Bt");
        GameDefine.Define.Instance.save_information("Bb");
        UIPanelLobby._UpdateLabel = true;
        Initialize(m_index);

		GameLobby.Instance.ShowOneButtonMessagebox(Localization.Get("ReceiveVideo"));
    }

    /// <summary>
    /// Resumes the background audio that onClickFreeVideo paused before requesting the ad.
    /// </summary>
    void onVideoAdsFailed()
    {
        GameLobby.Instance.ShowLoadingBar(false);
        AudioManager.Instance.ResumeBGA();

        GameLobby.Instance.ShowOneButtonMessagebox(Localization.Get("VideoNotAds"));
    }

    /// <summary>
    /// Runs after the player confirms the dialog opened by onClickBuyStone. Each row deducts Cost /
    /// 100 gems and saves the values it changed. Row 2 grants coin and row 3 grants three stones.
    /// Rows 4 and 5 stamp the current time into buff slot 0 or 1, and SetButtonEnable then treats
    /// that slot as in use.
    /// </summary>
    void onBuyStoneProductOK()
    {
        int cost = (int)StaticData.ShopTable.Instance.GetInfo[m_index].Cost / 100;

        if (m_index == 2)
        {
            GoogleAnalytics.SendEvent("BuyProduct", "Gold");
            GameDefine.Define._gemCount.Int -= cost;
            GameDefine.Define._coin += CommonDefine.GetEnemyCoin(GameDefine.Define._stageNo.Int, 1, 0, 0, 0, 0) * 1000;
            GameDefine.Define.Instance.save_information("Bb");
            GameDefine.Define.Instance.save_information("Bd");
            UIPanelLobby._UpdateLabel = true;

            GameLobby.Instance.ShowOneButtonMessagebox(Localization.Get("VideoCoinGet"));
        }
        else if (m_index == 3)
        {
            GoogleAnalytics.SendEvent("BuyProduct", "Stone");
            GameDefine.Define._gemCount.Int -= cost;
            GameDefine.Define._stoneCount.Int += 3;
            GameDefine.Define.Instance.save_information("Bc");
            GameDefine.Define.Instance.save_information("Bd");
            UIPanelLobby._UpdateLabel = true;

            GameLobby.Instance.ShowOneButtonMessagebox(Localization.Get("VideoStoneGet"));
            UIPanelLobby._UpdateStone = true;
        }
        else if (m_index == 4)
        {
            GoogleAnalytics.SendEvent("BuyProduct", "BuffAtt2x");
            GameDefine.Define.Instance.SetButtonEnable(m_btnBuyStone, false);
            GameDefine.Define._gemCount.Int -= cost;
            GameDefine.Define._paidBufLastTime.SetAt(0, System.DateTime.Now.ToBinary());
            GameDefine.Define.Instance.save_information("Bu");
            GameDefine.Define.Instance.save_information("Bd");
        }
        else if (m_index == 5)
        {
            GoogleAnalytics.SendEvent("BuyProduct", "BuffGold2x");
            GameDefine.Define.Instance.SetButtonEnable(m_btnBuyStone, false);
            GameDefine.Define._gemCount.Int -= cost;
            GameDefine.Define._paidBufLastTime.SetAt(1, System.DateTime.Now.ToBinary());
            GameDefine.Define.Instance.save_information("Bu");
            GameDefine.Define.Instance.save_information("Bd");
        }

        UIPanelLobby._UpdateLabel = true;
        GameLobby.Instance.play_wave("upgrade");
        GameLobby.Instance.panelLobby.EnablePanel(UIPanelLobby.eTab.Shop);
    }

    void onClickFreeVideo(GameObject go)
    {
        // A player who is offline gets a warning, and no ad is requested.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GameLobby.Instance.ShowOneButtonMessagebox(Localization.Get("WarningMsg02"));
            return;
        }
        
        // Audio is paused and the loading bar shown before the ad; the success and failure
        // callbacks hide the bar again.
        AudioManager.Instance.PauseBGA();
        GameLobby.Instance.ShowLoadingBar(true);
        if (m_index == 0)
        {
            // Rows 0 and 1 pass different success callbacks, one granting gems and the other coin;
            // any other row requests no ad.
            UnityAdsManager.Instance.ShowAdsVedio(m_index, onVideoGemAdsSuccess, onVideoAdsFailed);
        }
        else if (m_index == 1)
        {
            UnityAdsManager.Instance.ShowAdsVedio(m_index, onVideoGoldAdsSuccess, onVideoAdsFailed);
        }
    }

    void onClickBuyStone(GameObject go)
    {
        // This is the same Cost / 100 gem price that SetButtonEnable checks; a click with too few
        // gems does nothing.
        int cost = (int)StaticData.ShopTable.Instance.GetInfo[m_index].Cost / 100;
        if (GameDefine.Define._gemCount.Int < cost)
            return;

        GameLobby.Instance.ShowTwoButtonMessagebox(Localization.Get("BuyConfirm"), onBuyStoneProductOK);
    }
	
	void onClickBuyDollar( GameObject go )
	{
		// When isExistInAppHackingTool returns true, only a message is shown; no purchase is sent
		// and no package panel opens.
		if( GameDefine.Define.Instance.isExistInAppHackingTool() )
		{
			GameLobby.Instance.ShowOneButtonMessagebox( "Hacking tools are found!" );
			return;
		}

		// Rows 6 and 7 go through the package panel, which sends the purchase itself; rows 8 to 12
		// send the purchase event directly with the row index.
		if( m_index == 6 || m_index == 7 )
		{
			UIPanelShopPackage panelPackage = GameLobby.Instance.GetPanel<UIPanelShopPackage>( "PanelShopPackage");
			panelPackage.Show( StaticData.ShopTable.Instance.GetInfo[m_index], this);
		}
		else if( m_index >= 8 && m_index <= 12 )
		{
			GameLobby.Instance.SendPurchaseEvent( m_index );
		}
	}
}
