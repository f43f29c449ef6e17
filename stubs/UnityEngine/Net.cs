// Stands in for the Unity engine's WWW/WWWForm (real HTTP through HttpClient) and AndroidJavaClass/AndroidJavaObject (no device here: calls do nothing).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
		internal HttpContent Content() { return new FormUrlEncodedContent(fields); }
	}

	/// <summary>Real HTTP; a coroutine that yields it resumes when it is done. error: null on success, else the failure text.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		byte[] body;
		string err;

		public WWW(string url, WWWForm form)
		{
			HttpContent content = form.Content();
			task = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = await client.PostAsync(url, content);
					body = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e) { err = e.InnerException != null ? e.InnerException.Message : e.Message; body = new byte[0]; }
			});
		}

		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { task.Wait(); return err; } }
		public string text { get { task.Wait(); return body == null ? "" : System.Text.Encoding.UTF8.GetString(body); } }
	}

	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void CallStatic(string method, params object[] args) { }
		public T GetStatic<T>(string field) { return default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
