/*
 * Modal message box with three layouts: Notic shows no OK buttons but closes with the exit button,
 * OneButto shows a centered OK, and TowButto shows OK and Cancel. Show sets the visible buttons,
 * text and callbacks, then opens the panel. OK and Cancel each run their callback when one was
 * given and then close.
 */
using UnityEngine;
using GameDefine;

public class UIPanelMessagebox : UIPanelBasic
{
    public enum eType
    {
        Notic,      // 닫기가 가능
        OneButto,   // 한개짜리 버튼
        TowButto,   // 두개짜리 버튼
    }

    Define.voidDelegate m_delegateOKCallback = null;
    Define.voidDelegate m_delegateNOCallback = null;

    eType   m_type = eType.Notic;

    [SerializeField] GameObject m_btbCancel      = null;
    [SerializeField] GameObject m_btnOK          = null;
    [SerializeField] GameObject m_btnCenterOK    = null;
    [SerializeField] GameObject m_btnExit        = null;
    [SerializeField] UILabel    m_strContent     = null;
    [SerializeField] UILabel    m_strOK          = null;
    [SerializeField] UILabel    m_strCancel      = null;

    void Awake()
    {
        Define.Instance.AddClickEventListener(m_btnOK, onClickOK);
        Define.Instance.AddClickEventListener(m_btnCenterOK, onClickOK);
        Define.Instance.AddClickEventListener(m_btbCancel, onClickCancel);
        Define.Instance.AddClickEventListener(m_btnExit, onClickExit);
    }

    void Start()
    {
    }

    void OnDisable()
    {
        // Drops the OK callback reference whenever the panel is disabled.
        m_delegateOKCallback = null;
    }

    public void SetOKCancelText( string strOK, string strCancel )
    {
        m_strOK.text = strOK;
        m_strCancel.text = strCancel;
    }

    public void Show(eType type, string strContent, Define.voidDelegate OKcallback = null, Define.voidDelegate NOcallback = null)
    {
        // Non-notice boxes reset the button texts to the localized OK and Cancel, so custom texts
        // from SetOKCancelText have to be set after Show.
        if (type != eType.Notic)
        {
            SetOKCancelText( Localization.Get("OK"), Localization.Get("Cancel") );
        }

        m_type = type;
        // Both OK buttons route to onClickOK, and only the one matching the layout is shown.
        m_btnCenterOK.SetActive(type == eType.OneButto);
        m_btnOK.SetActive(type == eType.TowButto);
        m_btbCancel.SetActive(type == eType.TowButto);
        m_strContent.text = strContent;
        m_delegateOKCallback = OKcallback;
        m_delegateNOCallback = NOcallback;

        OnIn();
    }

    void onClickOK(GameObject go)
    {
        if (m_delegateOKCallback != null)
        {
            m_delegateOKCallback();
        }

        OnOut();
    }

    void onClickCancel(GameObject go)
    {
        if (m_delegateNOCallback != null)
        {
            m_delegateNOCallback();
        }

        OnOut();
    }

    void onClickExit(GameObject go)
    {
        // The exit button closes only a Notic box; button boxes close through OK or Cancel.
        if (m_type == eType.Notic)
        {
            OnOut();
        }
    }
}
