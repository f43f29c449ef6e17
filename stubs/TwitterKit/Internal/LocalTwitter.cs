// Stand-in for Twitter Kit's platform implementation of ITwitter: a local sign-in without network.
using System;
using System.IO;
using TwitterKit.Unity;

namespace TwitterKit.Internal
{
	class LocalTwitter : ITwitter
	{
		TwitterSession session;

		public void Init(string consumerKey, string consumerSecret)
		{
		}

		public void LogIn()
		{
			// Unlike Twitter Kit, which signs in through Twitter, this stub makes up a random user
			// id and tokens and reports success inside the call.
			session = new TwitterSession();
			session.id = Random.Shared.NextInt64(1, long.MaxValue);
			session.authToken = new TwitterAuthToken();
			session.authToken.token = Guid.NewGuid().ToString("N");
			session.authToken.secret = Guid.NewGuid().ToString("N");
			Console.WriteLine("Twitter: signed in as user " + session.id);
			Twitter.LoginCompleted(session);
		}

		public void LogOut()
		{
			session = null;
		}

		public TwitterSession Session()
		{
			return session;
		}

		public void RequestEmail(TwitterSession session)
		{
			// No caller; a local sign-in has no e-mail address to give.
		}

		public void Compose(TwitterSession session, string imageUri, string text, string[] hashtags)
		{
			string error = null;
			if (session == null || session != this.session)
				error = "Invalid or expired session";
			else if (imageUri == null || !File.Exists(imageUri.StartsWith("file://") ? imageUri.Substring(7) : imageUri))
				error = "Image not found: " + imageUri;
			if (error != null)
			{
				ApiError e = new ApiError();
				e.message = error;
				Twitter.TweetCompleted(null, e);
				return;
			}
			string tweetId = Random.Shared.NextInt64(1, long.MaxValue).ToString();
			Console.WriteLine("Twitter: tweet " + tweetId + " by user " + session.id + ": " + text + string.Concat(hashtags) + " [" + imageUri + "]");
			Twitter.TweetCompleted(tweetId, null);
		}
	}
}
