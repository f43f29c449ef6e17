/*
 * Plays a timed progress animation after magic is applied, then hands off to the confirm panel.
 * Show resets the bar and plays a sound. Update fills the bar at 35 units per second up to 100,
 * which takes about 2.9 seconds. It then re-enables the lobby's Magic tab, opens PanelMagicConfirm
 * for the stored index and closes. While the panel is enabled, a repeating call every 0.3 seconds
 * cycles the label's trailing dots.
 */
using UnityEngine;
using GameDefine;

public class UIPanelMagicRun : UIPanelBasic
{
    [SerializeField] UISprite m_progress = null;
    [SerializeField] UILabel  m_strRun   = null;

    int m_count = 0;
    int m_index = -1;
    float m_value = 0.0f;
    UIPanelMagicContent m_data = null;

    void Awake()
    {
    }

    void Start()
    {
    }

    void OnEnable()
    {
        // The dot cycle restarts at one dot on each enable; CancelInvoke in OnDisable stops the
        // repeat.
        m_count = 0;
        InvokeRepeating( "onProgress", 0.3f, 0.3f );
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    public void Show( int index, UIPanelMagicContent data )
    {
        m_data  = data;
        m_index = index;
        m_value = 0.0f;
        m_progress.fillAmount = 0.0f;
        GameLobby.Instance.play_wave("magic", 1.0f);
    }

    void Update()
	{
        bool complete = false;
        m_value+= UnityEngine.Time.deltaTime * 35.0f;
        if ( m_value >= 100.0f )
        {
            m_value = 100.0f;
            complete = true;

            GameLobby.Instance.panelLobby.EnablePanel( UIPanelLobby.eTab.Magic );
        }
        m_progress.fillAmount = m_value / 100.0f;

        if ( complete )
        {
            UIPanelMagicConfirm dialog = GameLobby.Instance.GetPanel<UIPanelMagicConfirm>("PanelMagicConfirm");
            dialog.Show(m_index);

            OnOut();
        }
    }

    void onProgress()
    {
        string appand = ".";
        // m_count 0, 1, 2, 3 gives ".", "..", "...", "." so the dots cycle every three ticks.
        if ( m_count % 3 == 0 )
        {
            appand = ".";
        }
        else if ( m_count % 3 == 1 )
        {
            appand = "..";
        }
        else if ( m_count % 3 == 2 )
        {
            appand = "...";
        }

        m_strRun.text = Localization.Get("MagicRun") + appand;
        m_count++;
    }
}
