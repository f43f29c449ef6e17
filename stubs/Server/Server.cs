// Stand-in for the game's server client (Server.Instance): ReqSaveGameData keeps the save data in
// a local file in the current folder instead of sending it, and answers through the callback
// (is_success, error_code, response_data). error_code uses the game's NetCommon.eErrorCode
// values: 1 = eErrorCode_Success, 0 = eErrorCode_UknowFailed.
using System;
using System.IO;

public class Server
{
	static readonly Server instance = new Server();

	public static Server Instance
	{
		get { return instance; }
	}

	public void ReqSaveGameData(string appName, string userId, string data, Action<bool, int, string> callback)
	{
		bool ok;
		int code;
		string response;
		try
		{
			File.WriteAllText(PathOf(appName, userId), data ?? string.Empty);
			ok = true;
			code = 1;
			response = string.Empty;
		}
		catch (Exception e)
		{
			ok = false;
			code = 0;
			response = e.Message;
		}
		if (callback != null)
			callback(ok, code, response);
	}

	static string PathOf(string appName, string userId)
	{
		string name = "ServerSave_" + appName + "_" + (string.IsNullOrEmpty(userId) ? "guest" : userId) + ".txt";
		foreach (char c in Path.GetInvalidFileNameChars())
			name = name.Replace(c, '_');
		return Path.Combine(Directory.GetCurrentDirectory(), name);
	}
}
