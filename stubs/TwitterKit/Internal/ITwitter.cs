// Twitter Kit's own interface, moved here from src/: the Twitter stand-in (Twitter.cs) runs through LocalTwitter, which implements it.
namespace TwitterKit.Internal
{
	/// <summary>
	/// Takes the session explicitly for e-mail and compose, so callers must obtain Session() after
	/// a completed LogIn.
	/// </summary>
	interface ITwitter
	{
		void Init(string consumerKey, string consumerSecret);

		/// <summary>
		/// 認証操作(ログイン)を行います.
		/// </summary>
		void LogIn();

		/// <summary>
		/// 認証操作(ログアウト)を行います.
		/// </summary>
		void LogOut();

		Unity.TwitterSession Session();

		void RequestEmail(Unity.TwitterSession session);

		void Compose(Unity.TwitterSession session, string imageUri, string text, string[] hashtags);
	}
}
