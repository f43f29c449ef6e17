/*
 * Popup for the two package offers, shop entries 6 and 7. Show fills fixed gem, stone and coin
 * amounts and the price for the given entry. The buy button sends the purchase event for that
 * package and then closes the panel.
 */
using UnityEngine;

public class UIPanelShopPackage : UIPanelBasic
{
    [SerializeField]
    private GameObject m_btnExit;
    [SerializeField]
    private GameObject m_btnBuy;
    [SerializeField]
    private UILabel m_strTitle;
    [SerializeField]
    private UILabel m_strGemPoint;
    [SerializeField]
    private UILabel m_strStonePoint;
    [SerializeField]
    private UILabel m_strCoinPoint;
    [SerializeField]
    private UILabel m_strCost;

    private StaticData.iShop m_data;


    void Awake()
    {
        GameDefine.Define.Instance.AddClickEventListener(m_btnExit, onClickExit);
        GameDefine.Define.Instance.AddClickEventListener(m_btnBuy, onClickBuy);
    }

    void Start()
    {
    }

    public void Show(StaticData.iShop data, UIPanelShopContent content)
    {
        m_data = data;
        m_strTitle.text = Localization.Get("ShopName" + data.ID.ToString("D2"));
        // Only IDs 6 and 7 set the labels; any other ID leaves the previous text in place.
        if (m_data.ID == 6)
        {
            m_strGemPoint.text = "+600";
            m_strStonePoint.text = "+3";
            m_strCoinPoint.text = "+100,000";
            // Cost is held in hundredths, so a Cost of 999 shows "$9.99".
            m_strCost.text = "$" + ((int)data.Cost * 0.01f).ToString("F2");
        }
        else if (m_data.ID == 7)
        {
            m_strGemPoint.text = "+2,800";
            m_strStonePoint.text = "+7";
            m_strCoinPoint.text = "+500,000";
            m_strCost.text = "$" + ((int)data.Cost * 0.01f).ToString("F2");
        }
    }

    void onClickExit(GameObject go)
    {
        OnOut();
    }

    void onClickBuy(GameObject go)
    {
        if (m_data.ID == 6)
        {
            // A package already marked in _buyPackageItem is not sent again, but the panel still
            // closes below.
            if (GameDefine.Define._buyPackageItem.At(0) == 0)
                GameLobby.Instance.SendPurchaseEvent(6);
        }
        else if (m_data.ID == 7)
        {
            if (GameDefine.Define._buyPackageItem.At(1) == 0)
                GameLobby.Instance.SendPurchaseEvent(7);
        }

        OnOut();
    }
}
