// Stand-in for the game's server client (Server.Instance): ReqSaveGameData keeps the save data in
// a local file in the current folder instead of sending it, and answers through the callback
// (is_success, error_code, response_data); error_code 1 is the game's NetCommon.eErrorCode_Success.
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
		string name = "ServerSave_" + appName + "_" + (string.IsNullOrEmpty(userId) ? "guest" : userId) + ".txt";
		File.WriteAllText(Path.Combine(Directory.GetCurrentDirectory(), name), data);
		if (callback != null)
			callback(true, 1, string.Empty);
	}
}
