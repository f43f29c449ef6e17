using UnityEngine;

/// <summary>
/// One mission row: name, description, count against target, reward and the claim button.
/// </summary>
public class UIPanelMissionContent : MonoBehaviour
{
    [SerializeField] private GameObject m_btnReward;
    [SerializeField] private UILabel m_strName;
    [SerializeField] private UILabel m_strDesc;
    [SerializeField] private UILabel m_strCount;
    [SerializeField] private UILabel m_strReward;
    [SerializeField] private UILabel m_strState;

    private int m_index;

    void Awake()
    {
        GameDefine.Define.Instance.AddClickEventListener(m_btnReward, onClickReward);
    }

    public void Initialize(int index)
    {
        m_index = index;
        StaticData.iMission info = StaticData.MissionTable.Instance.GetInfo[m_index];
        StaticData.iMission.eState state = info.GetState();

        m_strName.text = Localization.Get("MissionName" + info.Type.ToString("D2"));
        m_strDesc.text = Localization.Get("MissionDesc" + info.Type.ToString("D2"), (int)info.Count);
        m_strCount.text = string.Format("{0}/{1}", Mathf.Min(info.GetCount(), info.Count), (int)info.Count);
        m_strReward.text = ((int)info.Reward).ToString();
        // Same words as the word panel: Going, RewardGet (claimable), RewardComplete (claimed).
        m_strState.text = Localization.Get(state == StaticData.iMission.eState.Going ? "Going" :
            state == StaticData.iMission.eState.GetReward ? "RewardGet" : "RewardComplete");
        GameDefine.Define.Instance.SetButtonEnable(m_btnReward, state == StaticData.iMission.eState.GetReward);
    }

    void onClickReward(GameObject go)
    {
        StaticData.iMission info = StaticData.MissionTable.Instance.GetInfo[m_index];
        // The state is the guard, so a reward is given once whatever the button's look.
        if (info.GetState() != StaticData.iMission.eState.GetReward)
            return;

        GameLobby.Instance.play_wave("upgrade", 1f);

        GameDefine.Define._gemCount.Int += info.Reward;
        GameDefine.Define.Instance.save_information("Bd", false);
        info.SetState(StaticData.iMission.eState.Complete);
        UIPanelLobby._UpdateLabel = true;

        Initialize(m_index);
    }
}
