/*
 * Shows the daily word mission: each letter of the current word appears lit once collected, and a
 * reward unlocks at five letters. The reward kind follows the mission's count, and claiming grants
 * it, advances the mission, possibly picks a new word, then redraws through Show.
 */
using UnityEngine;

public class UIPanelWordMission : UIPanelBasic {
	[SerializeField] private GameObject m_btnReward;
	[SerializeField] private GameObject m_btnExit;

	[SerializeField] private UILabel[] m_strTodayWordEnable;
	[SerializeField] private UILabel[] m_strTodayWordDisable;
	[SerializeField] private UILabel m_strGoingPoint;

	[SerializeField] private UILabel m_strRewardState;
	[SerializeField] private UILabel m_strRewardPoint;
 	[SerializeField] private UISprite m_sprReward;

	private bool m_isEnableReward;

	// Use this for initialization
	void Awake () {
		GameDefine.Define.Instance.AddClickEventListener(m_btnReward, onClickReward);
		GameDefine.Define.Instance.AddClickEventListener(m_btnExit, onClickExit);
	}
	
	void Start () {
	}

	public void Show()
	{
		int count = 0;
		// Letter i's collected flag is at _wordMission index i + 1; both label arrays must be at
		// least as long as the word.
		char[] arr = StaticData.WordMission.Instance.GetCurrentWord().ToCharArray();
		for(int i=0;i<arr.Length;i++)
		{
			bool bEnable = GameDefine.Define._wordMission.At(i + 1) > 0;
			m_strTodayWordEnable[i].gameObject.SetActive(bEnable);
			m_strTodayWordDisable[i].gameObject.SetActive(!bEnable);

			m_strTodayWordEnable[i].text = arr[i].ToString();
			m_strTodayWordDisable[i].text = arr[i].ToString();

			if(bEnable)
			{
				count++;
			}
		}

		string state = "Going";
		StaticData.iMission info = StaticData.MissionTable.Instance.GetInfo[(int)StaticData.MissionTable.EventType.WORD];
		// A reward already taken wins over the letter count; otherwise five letters make it
		// claimable.
		if((int)info.GetState() >= (int)StaticData.MissionTable.State.GET_REWARD)
		{
			state = "RewardComplete";
		}
		else if(count >= 5)
		{
			state = "RewardGet";
		}
		m_isEnableReward = state == "RewardGet";
		GameDefine.Define.Instance.SetButtonEnable(m_btnReward, m_isEnableReward);

		// The mission count picks the reward: 0 gives 1 stone, 1 gives 20 gems, and anything
		// higher gives 100 times GetEnemyCoin for the current stage.
		int rewardID = info.GetCount();
		if(rewardID == 0)
		{
			m_strRewardPoint.text = "1";
			m_sprReward.spriteName = "lobby_small_stone";
		}
		else if(rewardID == 1)
		{
			m_strRewardPoint.text = "20";
			m_sprReward.spriteName = "lobby_small_gem";
		}
		else
		{
			m_strRewardPoint.text = GameDefine.Define.Instance.NumberToSpecialUnit((CommonDefine.GetEnemyCoin(
				GameDefine.Define._stageNo.Int, 1, 0, 0, 0, 0) * 100).ToString());
			m_sprReward.spriteName = "lobby_small_gold";
		}
		m_sprReward.MakePixelPerfect();

		m_strRewardState.text = Localization.Get(state);
		m_strGoingPoint.text = Localization.Get("WordQuestRun", count, 5);
	}

	private void onClickReward(GameObject go)
	{
		// Guards against clicks while the button is disabled; the flag is set by Show.
		if(!m_isEnableReward)
		{
			return;
		}

		GameLobby.Instance.play_wave("upgrade", 1f);

		StaticData.iMission info = StaticData.MissionTable.Instance.GetInfo[(int)StaticData.MissionTable.EventType.WORD];
		int rewardID = info.GetCount();
		if(rewardID == 0)
		{
			GameDefine.Define._stoneCount.Int += 1;
			GameDefine.Define.Instance.save_information("Bc", false);
			UIPanelLobby._UpdateStone = true;
		}
		else if(rewardID == 1)
		{
			GameDefine.Define._gemCount.Int += 20;
			GameDefine.Define.Instance.save_information("Bd", false);
		}
		else
		{
			// Matches the amount Show displayed, and also adds to the lifetime coin total.
			GameDefine.BigInteger reward = CommonDefine.GetEnemyCoin(
				GameDefine.Define._stageNo.Int, 1, 0, 0, 0, 0) * 100;
			GameDefine.Define._coin += reward;
			GameDefine.Define._coinTotal += reward;
			GameDefine.Define.Instance.save_information("Bb", false);
			GameDefine.Define.Instance.save_information("Cb", false);
		}
		MissionManager.Instance.IncreaseEventCount((int)StaticData.MissionTable.EventType.WORD);

		// When the mission state is NONE after the increment, a fresh word is chosen and saved.
		if((int)info.GetState() == (int)StaticData.MissionTable.State.NONE)
		{
			StaticData.WordMission.Instance.SelectNewWord();
			GameDefine.Define.Instance.save_information("Bz", false);
		}

		UIPanelLobby._UpdateLabel = true;

		// Redraws so the new state and next reward are shown.
		Show();
	}

	private void onClickExit(GameObject go)
	{
		OnOut();
	}
}
