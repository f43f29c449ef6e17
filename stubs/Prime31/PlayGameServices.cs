// Stand-in for Prime31's Google Play Game Services plug-in: submitScore keeps the submitted score
// (readable by tests) instead of sending it to a leaderboard.
namespace Prime31
{
	public static class PlayGameServices
	{
		public static long LastSubmittedScore;

		public static void submitScore(string leaderboardId, long score, string scoreTag)
		{
			LastSubmittedScore = score;
			System.Console.WriteLine("PlayGameServices: score " + score + " to " + leaderboardId);
		}
	}
}
