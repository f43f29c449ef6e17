// Stand-in for Twitter Kit for Unity (TwitterKit.Unity): a local sign-in that runs through
// LocalTwitter, an implementation of Twitter Kit's own interface TwitterKit.Internal.ITwitter.
// LogIn gives a session with a generated id and tokens; Compose succeeds with a generated tweet id
// when the session is the signed-in one and the image file exists, else fails with an ApiError.
// Callbacks are called at once, inside the call. Nothing goes over the network.
using System;

namespace TwitterKit.Unity
{
	public class TwitterAuthToken
	{
		public string token, secret;
	}

	public class TwitterSession
	{
		public long id;
		public TwitterAuthToken authToken;
	}

	public class ApiError
	{
		public string message;
	}

	public static class Twitter
	{
		static readonly Internal.ITwitter twitter = new Internal.LocalTwitter();
		static Action<TwitterSession> loginSuccess;
		static Action<string> composeSuccess;
		static Action<ApiError> composeFailure;

		public static void Init()
		{
			twitter.Init(string.Empty, string.Empty);
		}

		public static TwitterSession Session
		{
			get { return twitter.Session(); }
		}

		public static void LogIn(Action<TwitterSession> success, Action<ApiError> failure)
		{
			loginSuccess = success; // a local sign-in does not fail
			twitter.LogIn();
		}

		public static void LogOut()
		{
			twitter.LogOut();
		}

		public static void Compose(TwitterSession session, string imageUri, string text, string[] hashtags, Action<string> success, Action<ApiError> failure, Action cancel)
		{
			composeSuccess = success;
			composeFailure = failure;
			twitter.Compose(session, imageUri, text, hashtags);
		}

		// LocalTwitter reports results here, as the real kit reports them to its component.
		internal static void LoginCompleted(TwitterSession session)
		{
			loginSuccess?.Invoke(session);
		}

		internal static void TweetCompleted(string tweetId, ApiError error)
		{
			if (error == null) composeSuccess?.Invoke(tweetId);
			else composeFailure?.Invoke(error);
		}
	}
}
