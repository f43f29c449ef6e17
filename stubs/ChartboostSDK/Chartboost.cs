// Stand-in for the Chartboost SDK (ChartboostSDK): no ad network here; showInterstitial prints
// the interstitial it would show.
namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
	}

	public static class Chartboost
	{
		public static void showInterstitial(CBLocation location)
		{
			System.Console.WriteLine("Chartboost: interstitial shown");
		}
	}
}
