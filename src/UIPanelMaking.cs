/*
 * Shows a crafting progress bar, then opens the result panel. Show stores the weapon content and
 * resets the bar. Update advances 30 units per second and reaches 100 in about 3.3 seconds, then
 * passes the stored content to PanelMakingDone and closes. While the panel is enabled, a repeating
 * call every 0.3 seconds animates the label's dots, and each animation event plays the hammer
 * sound.
 */
using UnityEngine;
using GameDefine;

public class UIPanelMaking : UIPanelBasic
{
    [SerializeField] UISprite m_progress    = null;
    [SerializeField] UILabel  m_strRun      = null;

    UIPanelWeaponContent m_data = null;
    int m_count = 0;
    float m_value = 0.0f;

    void Awake()
	{
	}

	void Start()
	{
    }

    void OnEnable()
    {
        m_count = 0;
        InvokeRepeating( "onProgress", 0.3f, 0.3f );
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    public void Show(UIPanelWeaponContent db)
    {
        m_data = db;
        m_value = 0.0f;
        m_progress.fillAmount = 0.0f;
    }

    void Update()
	{
        bool complete = false;
        // Update runs as soon as the panel is enabled, so Show has to set m_data before the bar
        // reaches 100.
        m_value+=UnityEngine.Time.deltaTime * 30.0f;
        if ( m_value >= 100.0f ) 
        {
            m_value = 100.0f;
            complete = true;
        }
        m_progress.fillAmount = m_value / 100.0f;

        if ( complete )
        {
            UIPanelMakingDone dialog = GameLobby.Instance.GetPanel<UIPanelMakingDone>("PanelMakingDone");
            dialog.Show( m_data );

            OnOut();
        }
    }

    void onProgress()
    {
        string appand = ".";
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

        m_strRun.text = Localization.Get("Making") + appand;
        m_count++;
    }

    public override void onAnimationEvent(string strName)
    {
        GameLobby.Instance.play_wave("hammer", 1.0f);
    }
}
