// Stand-in for the Facebook SDK for Unity (Facebook.Unity): a local sign-in. Facebook login goes
// through the Facebook app, so LogInWithPublishPermissions succeeds only when the device reports
// the app installed (NativeBinding.AppInstalled("com.facebook.katana")); on this host no app is
// installed, so login fails with an error, as the game's own check (its "no app" warning) expects.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult { }

	public interface ILoginResult : IResult { }

	class LoginResult : ILoginResult
	{
		public string Error { get; set; }
	}

	public static class FB
	{
		public const string AppPackage = "com.facebook.katana";

		static string accessToken;

		public static bool IsLoggedIn
		{
			get { return accessToken != null; }
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LoginResult result = new LoginResult();
			if (NativeBinding.AppInstalled(AppPackage))
				accessToken = System.Guid.NewGuid().ToString("N");
			else
				result.Error = "Facebook app is not installed on this host";
			System.Console.WriteLine("Facebook: login " + (result.Error ?? "succeeded"));
			if (callback != null)
				callback(result);
		}
	}
}
