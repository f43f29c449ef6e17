// Stand-in for the Google Analytics plug-in: SendEvent prints the event instead of sending it.
public static class GoogleAnalytics
{
	public static void SendEvent(string category, string action)
	{
		System.Console.WriteLine("GoogleAnalytics: event " + category + "/" + action);
	}
}
