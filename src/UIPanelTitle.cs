/*
 * Title screen. While it is enabled, the press prompt blinks by toggling every 0.7 seconds, and
 * the next button fades into the lobby scene.
 */
using UnityEngine;

public class UIPanelTitle : UIPanelBasic 
{
    [SerializeField]
    private GameObject m_btnNext;
    [SerializeField]
    private GameObject m_obPressTab;


    void Awake()
    {
        GameDefine.Define.Instance.AddClickEventListener(m_btnNext, onClickNext);
    }

    void Start()
    {
    }

    void OnEnable()
    {
        InvokeRepeating("PressAnyTab", 0.7f, 0.7f);
    }

    void OnDisable()
    {
        // Cancels the repeating toggle, so enabling the panel again does not start a second one
        // alongside it.
        CancelInvoke();
    }

    void PressAnyTab()
    {
        m_obPressTab.SetActive(!m_obPressTab.activeSelf);
    }

    void onClickNext(GameObject go)
    {
        AutoFade.LoadLevel("GameLobby", 1f, 0.5f, Color.black);
    }
}
