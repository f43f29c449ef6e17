// Stands in for the Unity engine's services: Time, PlayerPrefs, Application, Screen, Resources, SceneManager, Input, Debug, Camera.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// This is a fixed field of 1/30 s, unlike Unity, which measures each frame.
		/// </summary>
		public static float deltaTime = 1f / 30f;
		public static float time;
	}

	/// <summary>Kept in the file PlayerPrefs.txt in the current folder: one "key=type:value" a line, written on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> data;
		const string FileName = "PlayerPrefs.txt";

		static Dictionary<string, string> Data()
		{
			if (data != null) return data;
			data = new Dictionary<string, string>();
			if (File.Exists(FileName))
				foreach (string line in File.ReadAllLines(FileName))
				{
					int i = line.IndexOf('=');
					if (i > 0) data[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
				}
			return data;
		}
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Data()) lines.Add(Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value));
			File.WriteAllLines(FileName, lines);
		}
		static void Set(string key, string v) { Data()[key] = v; Save(); }
		static string Get(string key) { return Data().TryGetValue(key, out string v) ? v : null; }

		public static void SetInt(string key, int v) { Set(key, v.ToString(CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string v) { Set(key, v ?? ""); }
		/// <summary>
		/// The stored text is parsed whatever call saved it, so digits saved with SetString read
		/// back as an int. Unity keeps each value's type and gives the default.
		/// </summary>
		public static int GetInt(string key, int def = 0) { return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : def; }
		public static string GetString(string key, string def = "") { return Get(key) ?? def; }
		public static bool HasKey(string key) { return Data().ContainsKey(key); }
		public static void DeleteAll() { data = new Dictionary<string, string>(); Save(); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Chinese, English, French, German, Japanese, Korean, Spanish }

	public static class Application
	{
		/// <summary>
		/// This is the current folder, not Unity's per-platform data folder.
		/// </summary>
		public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }

		/// <summary>
		/// This only sets the host's flag and prints a line, where Unity closes the player.
		/// </summary>
		public static void Quit() { EngineHost.QuitRequested = true; Console.WriteLine("Application.Quit"); }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		/// <summary>This machine's network state: reachable when any interface other than loopback is up.</summary>
		public static NetworkReachability internetReachability
		{
			get
			{
				try
				{
					foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
						if (n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
							return NetworkReachability.ReachableViaLocalAreaNetwork;
				}
				catch (Exception) { }
				return NetworkReachability.NotReachable;
			}
		}

		/// <summary>From this machine's UI culture; languages not listed are English.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string n = CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
				return Enum.TryParse(n, out SystemLanguage l) ? l : SystemLanguage.English;
			}
		}
	}

	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		/// <summary>Text files under &lt;app&gt;/Resources/PATH[.xml|.txt|.json|.bytes] as TextAsset; else the host's PrefabResolver (templates, cached).</summary>
		public static Object Load(string path, Type type)
		{
			if (cache.TryGetValue(path, out Object hit) && hit) return hit;
			Object r = null;
			string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			foreach (string ext in new[] { ".xml", ".txt", ".json", ".bytes", "" })
				if (File.Exists(basePath + ext) && (type == typeof(Object) || type == typeof(TextAsset)))
				{
					byte[] b = File.ReadAllBytes(basePath + ext);
					r = new TextAsset { text = System.Text.Encoding.UTF8.GetString(b).TrimStart('\uFEFF'), name = Path.GetFileName(path) };
					break;
				}
			if (r == null && EngineHost.PrefabResolver != null && type != typeof(TextAsset))
			{
				bool was = EngineHost.makingTemplate;
				EngineHost.makingTemplate = true;
				try { r = EngineHost.PrefabResolver(path, type); }
				finally { EngineHost.makingTemplate = was; }
			}
			if (r != null) cache[path] = r;
			return r;
		}
	}

	public static class Input
	{
		internal static bool pressed;
		public static Vector3 mousePosition;
		/// <summary>
		/// Only button 0 can read as pressed, where Unity reports the other buttons too.
		/// </summary>
		public static bool GetMouseButton(int b) { return b == 0 && pressed; }
		public static int touchCount { get { return pressed ? 1 : 0; } }
	}

	public static class Debug
	{
		public static void Log(object m) { Console.WriteLine(m); }
		public static void LogError(object m) { Console.Error.WriteLine("Error: " + m); }
		public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
	}

	public class Camera : Behaviour
	{
		/// <summary>A ray from the screen point straight into the scene (screen pixels = world units here).</summary>
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, transform.position.z), Vector3.forward); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneUtility
	{
		/// <summary>Build index of a registered scene by name or path ("Assets/Scenes/GameLobby.unity"); -1 if none.</summary>
		public static int GetBuildIndexByScenePath(string path)
		{
			return EngineHost.SceneIndex(System.IO.Path.GetFileNameWithoutExtension(path));
		}
	}
	public static class SceneManager
	{
		public static void LoadScene(int index) { EngineHost.LoadScene(index); }
	}
}

namespace UnityEngine
{
	public interface ILocalUser { bool authenticated { get; } string id { get; } }
	class LocalUser : ILocalUser
	{
		public bool authenticated { get { return false; } }
		public string id { get { return ""; } }
	}
	/// <summary>No game service signs in here: the local user stays unauthenticated.</summary>
	public static class Social
	{
		public static ILocalUser localUser { get; } = new LocalUser();
	}
}
