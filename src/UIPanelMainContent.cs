/*
 * Lobby cell showing one weapon slot's portrait; a click opens PanelWeaponInfo for the slot index
 * saved by Initialize.
 */
using UnityEngine;
using GameDefine;

public class UIPanelMainContent : MonoBehaviour
{
    [SerializeField] UISprite m_portrait = null;
    [SerializeField] UISprite m_frame    = null;

    int   m_index = 0;

    void Awake()
    {
        Define.Instance.AddClickEventListener(gameObject, onClickInfo);
    }

    void Start()
    {
    }

    public void Initialize( int index )
    {
        m_index = index;

        int idnr = StaticData.iWeapon.GetIdnr(index);
        // The sprite name uses 1 when magic type A is set and 0 otherwise, then the zero-based
        // weapon id, so magic on id 4 gives lobby_weapon01_03.
        int magicType = StaticData.iWeapon.GetMagicTypeA(index) > 0 ? 1 : 0;
        m_portrait.spriteName = string.Format( "lobby_weapon{0:00}_{1:00}", magicType, (idnr - 1) );
        m_portrait.MakePixelPerfect();
    }

    void onClickInfo(GameObject go)
    {
        UIPanelWeaponInfo panel = GameLobby.Instance.GetPanel<UIPanelWeaponInfo>("PanelWeaponInfo");
        panel.Show(m_index);
    }
}
