// Stand-in for Prime31's Google Play Game Services plug-in: submitScore prints the submitted score
// instead of sending it to a leaderboard.
namespace Prime31
{
	public static class PlayGameServices
	{
		public static void submitScore(string leaderboardId, long score, string scoreTag)
		{
			System.Console.WriteLine("PlayGameServices: score " + score + " to " + leaderboardId);
		}
	}
}
