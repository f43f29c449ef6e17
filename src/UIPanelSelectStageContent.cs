/*
 * Shows one stage-reward row: the stage number, the reward icon and amount, and either a claim
 * button or a completed label. What it shows depends on the reward table and on the current stage
 * in GameDefine.Define._stageNo. Initialize fills the row. A click on the claim button adds the
 * reward to the saved currency of its type, marks it received and calls Initialize again, so the
 * row switches to its completed look.
 */
using UnityEngine;

public class UIPanelSelectStageContent : MonoBehaviour 
{
    [SerializeField]
    private GameObject m_btnGet;

    [SerializeField]
    private UILabel m_strNo;
    [SerializeField]
    private UILabel m_strRewardComplete;
    [SerializeField]
    private UILabel m_strCoin;
    [SerializeField]
    private UISprite m_sprCoin;



    [SerializeField]
    private GameObject m_focus;
    public GameObject focus { get { return m_focus; } }

    [SerializeField]
    private UISprite m_sprBack;

    private int m_stageNo = 0;
    public int GetStageNo { get { return m_stageNo; } }

    private StaticData.iReward m_data = null;


    void Awake()
    {
        GameDefine.Define.Instance.AddClickEventListener(m_btnGet, onClickGetReward);
    }

    void Start()
    {
    }

    /// <summary>
    /// True once the player's current stage has reached this row's stage; for example, a row for
    /// stage 5 is active from current stage 5 onward.
    /// </summary>
    public bool isActivity()
    {
        return m_stageNo <= GameDefine.Define._stageNo.Int;
    }

    public void Initialize(int stage, bool isFocus)
    {
        m_stageNo = stage;
        // Stages are held zero-based and shown one-based, so stage 0 reads "1".
        m_strNo.text = (stage + 1).ToString();

        m_focus.SetActive(isFocus);

        m_sprBack.color = isActivity() ? Color.white : Color.gray;


        m_data = null;
        if (StaticData.RewardTable.Instance.GetReward(stage, ref m_data))
        {
            // The received flags are indexed by reward ID minus one, the same index that
            // EnableReceived uses after a claim.
            m_btnGet.SetActive(!StaticData.RewardTable.Instance.isReceived(m_data.ID - 1));
            m_strRewardComplete.gameObject.SetActive(!m_btnGet.activeSelf);

            // The reward type from the table indexes this array directly, so types 0, 1 and 2 pick
            // the first, second and third sprite.
            string[] arrSprName = { "lobby_small_gold", "lobby_small_gem", "lobby_small_stone" };
            int rewardType = m_data.GetRewardType();
            GameDefine.BigInteger rewardCount = m_data.GetRewardCoin();
            m_sprCoin.spriteName = arrSprName[rewardType];
            m_strCoin.text = GameDefine.Define.Instance.NumberToSpecialUnit(rewardCount.ToString());

            if (m_btnGet.activeSelf)
            {
                // An unclaimed reward for a stage beyond the current one stays visible but
                // disabled.
                bool curStage = GameDefine.Define._stageNo.Int >= m_stageNo;
                GameDefine.Define.Instance.SetButtonEnable(m_btnGet, curStage);
            }
        }
        else
        {
            m_btnGet.SetActive(false);
            m_strRewardComplete.gameObject.SetActive(false);
        }
    }

    void onClickGetReward(GameObject go)
    {
        // Repeats the stage check, so a click on a row not yet reached grants nothing.
        if (GameDefine.Define._stageNo.Int < m_stageNo)
            return;

        if (m_data != null)
        {
            GamePlay.Instance.play_wave("upgrade");
            int rewardType = m_data.GetRewardType();
            GameDefine.BigInteger rewardCount = m_data.GetRewardCoin();
            if (rewardType == 0)
            {
                GameDefine.Define._coin += rewardCount;
                GameDefine.Define.Instance.save_information("Bb");
            }
            else if (rewardType == 1)
            {
                // Gem and stone counts are plain ints, so the BigInteger amount passes through its
                // string form into int.Parse.
                GameDefine.Define._gemCount.Int += int.Parse(rewardCount.ToString());
                GameDefine.Define.Instance.save_information("Bd");
            }
            else if (rewardType == 2)
            {
                GameDefine.Define._stoneCount.Int += int.Parse(rewardCount.ToString());
                GameDefine.Define.Instance.save_information("Bc");
                UIPanelLobby._UpdateStone = true;
            }


            StaticData.RewardTable.Instance.EnableReceived(m_data.ID - 1);

            GamePlay.Instance.panelPlay.UpdateLabel();
            // Rebuilds the row with its current focus state, so it now shows the completed label
            // instead of the button.
            Initialize(m_stageNo, m_focus.activeSelf);
        }
    }
}
