/// <summary>
/// Counts the events the game sends toward the missions of that type.
/// </summary>
public class MissionManager
{
	private static MissionManager m_instance;
	public static MissionManager Instance
	{
		get
		{
			if (m_instance == null)
				m_instance = new MissionManager();
			return m_instance;
		}
	}

	/// <summary>
	/// Raises the count of each Going mission of this type; reaching its Count makes it claimable.
	/// </summary>
	public void IncreaseEventCount(int type)
	{
		foreach (StaticData.iMission info in StaticData.MissionTable.Instance.GetInfo)
		{
			if (info.Type != type || info.GetState() != StaticData.iMission.eState.Going)
				continue;

			int count = info.GetCount() + 1;
			info.SetCount(count);
			if (count >= info.Count)
				info.SetState(StaticData.iMission.eState.GetReward);
		}
	}
}
