/*
 * Checks table lookups after TableLoader.LoadAll. GetReward finds a reward only at its own stage
 * number and leaves the ref null elsewhere. Across stages 0 to 2999, enemy HP rises strictly and
 * coin never falls, and HP at 2999 passes long.MaxValue, which needs GameDefine.BigInteger.
 */
using Xunit;
using StaticData;

[Collection("Game")]
public class StaticDataTests
{
	public StaticDataTests()
	{
		TableLoader.LoadAll();
	}

	[Fact]
	public void RewardIsFoundOnlyOnItsStage()
	{
		var info = RewardTable.Instance.GetInfo;
		iReward data = null;
		Assert.True(RewardTable.Instance.GetReward(info[0].StageNo, ref data));
		Assert.Same(info[0], data);
		Assert.InRange(data.GetRewardType(), 0, 2);

		iReward none = null;
		// The next stage number is expected to have no reward, so the lookup fails and none stays
		// null.
		Assert.False(RewardTable.Instance.GetReward(info[0].StageNo + 1, ref none));
		Assert.Null(none);
	}

	[Fact]
	public void EnemyHpAndCoinGrowWithTheStage()
	{
		Assert.True(StageInfoTable.Instance.GetEnemyHP(0) > 0);
		Assert.True(StageInfoTable.Instance.GetEnemyCoin(0) > 0);
		for (int x = 1; x < 3000; x++)
		{
			Assert.True(StageInfoTable.Instance.GetEnemyHP(x) > StageInfoTable.Instance.GetEnemyHP(x - 1), "HP at " + x);
			Assert.True(StageInfoTable.Instance.GetEnemyCoin(x) >= StageInfoTable.Instance.GetEnemyCoin(x - 1), "coin at " + x);
		}
		Assert.True(StageInfoTable.Instance.GetEnemyHP(2999) > (GameDefine.BigInteger)long.MaxValue);
	}
}
