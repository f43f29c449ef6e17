using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace GameDefine
{
	/// <summary>
	/// The player's values (statics) and their save codes in PlayerPrefs, plus small helpers the
	/// panels share. load_information() reads every code back once at start.
	/// </summary>
	public class Define
	{
		public delegate void voidDelegate();

		private static Define m_instance;
		public static Define Instance
		{
			get
			{
				if(m_instance == null)
				{
					m_instance = new Define();
				}
				return m_instance;
			}
		}

		// Sizes, fixed by the callers' indexes and the tables' row counts.
		public const int WeaponSlotMax = 9;	// 1 starting slot + 8 slot prices (WeaponTable.m_costAddWeapon, AddWeapon.xml)
		public const int MaterialKindMax = 6;	// material id - 1; the weapon recipes use ids 1..6
		public const int RelicMax = 13;
		public const int SkillMax = 6;
		public const int MissionMax = 6;		// iMission.ID
		public const int StageRewardMax = 12;	// RewardTable flag index = ID - 1 (12 rows)

		public static BigInteger _coin;										// Bb
		public static AntiHackInt _stoneCount = new AntiHackInt();			// Bc
		public static AntiHackInt _gemCount = new AntiHackInt();			// Bd
		public static AntiHackLongArray _weapon = new AntiHackLongArray(WeaponSlotMax);	// Be, one packed long per slot (iWeapon)
		public static AntiHackIntArray _materialCount = new AntiHackIntArray(MaterialKindMax);	// Bg
		public static long _materialTime;									// Bh, DateTime binary the energy timer runs from, 0 = full
		public static AntiHackInt _stageNo = new AntiHackInt();				// Bi, best stage
		public static AntiHackInt _energyPoint = new AntiHackInt();			// Bj
		public static AntiHackInt _manaPoint = new AntiHackInt();			// Bk
		public static AntiHackIntArray _relicLv = new AntiHackIntArray(RelicMax);		// Bl
		public static AntiHackIntArray _stageReward = new AntiHackIntArray(StageRewardMax);	// Bs, RewardTable flags (RewardTable.isReceived)
		public static AntiHackIntArray _buyPackageItem = new AntiHackIntArray(2);	// Bn, bought package flags
		public static int _isPurchase;										// Bo, > 0 once anything was bought
		public static AntiHackIntArray _skillLv = new AntiHackIntArray(SkillMax);	// Bq, SkillTable.GetLv/SetLv
		public static AntiHackInt _materialLv = new AntiHackInt();			// Br
		public static AntiHackLongArray _videoLastTime = new AntiHackLongArray(2);	// Bt, DateTime binaries of the free gem/gold videos
		public static AntiHackLongArray _paidBufLastTime = new AntiHackLongArray(2);	// Bu, DateTime binaries of the 2x attack/gold buffs
		public static AntiHackIntArray _mission = new AntiHackIntArray(MissionMax);	// Bx, state << 16 | count (iMission)
		public static AntiHackIntArray _wordMission = new AntiHackIntArray(7);	// Bz, [0] word index, [1..5] letters caught, [6] day drawn (WordMission)
		public static AntiHackInt _weaponOpenLv = new AntiHackInt();		// Ca, highest weapon id evolved
		public static BigInteger _coinTotal;								// Cb, coin earned in all
		public static AntiHackInt _weaponCount = new AntiHackInt();			// Cd, owned weapon slots

		public static bool _isPause = false;
		public static bool _isEnableBanner = true;
		public static string dataPath = Application.persistentDataPath;

		// Load order: relic levels before energy, whose new-player value is the relic-raised cap.
		private static readonly string[] Codes = { "Bb", "Bc", "Bd", "Be", "Bg", "Bh", "Bi", "Bl", "Bj", "Bk", "Bn", "Bo", "Bq", "Br", "Bs", "Bt", "Bu", "Bx", "Bz", "Ca", "Cb", "Cd" };

		private AntiHackInt IntOf(string code)
		{
			switch(code)
			{
			case "Bc": return _stoneCount;
			case "Bd": return _gemCount;
			case "Bi": return _stageNo;
			case "Bj": return _energyPoint;
			case "Bk": return _manaPoint;
			case "Br": return _materialLv;
			case "Ca": return _weaponOpenLv;
			case "Cd": return _weaponCount;
			}
			return null;
		}

		private AntiHackIntArray IntArrayOf(string code)
		{
			switch(code)
			{
			case "Bg": return _materialCount;
			case "Bl": return _relicLv;
			case "Bs": return _stageReward;
			case "Bn": return _buyPackageItem;
			case "Bq": return _skillLv;
			case "Bx": return _mission;
			case "Bz": return _wordMission;
			}
			return null;
		}

		private AntiHackLongArray LongArrayOf(string code)
		{
			switch(code)
			{
			case "Be": return _weapon;
			case "Bt": return _videoLastTime;
			case "Bu": return _paidBufLastTime;
			}
			return null;
		}

		/// <summary>
		/// Writes the values behind code. isSaveNow (true when left out) also flushes PlayerPrefs to
		/// disk at once, which the callers ask for after purchases and rewards; false only sets them.
		/// </summary>
		public void save_information(string code, bool isSaveNow = true)
		{
			AntiHackInt value = IntOf(code);
			AntiHackIntArray array = IntArrayOf(code);
			AntiHackLongArray longArray = LongArrayOf(code);
			if(value != null)
			{
				PlayerPrefs.SetInt(code, value.Int);
			}
			else if(array != null)
			{
				PlayerPrefs.SetString(code, array.ToJsonString());
			}
			else if(longArray != null)
			{
				string[] texts = new string[longArray.GetSize()];
				for(int i=0;i<texts.Length;i++)
				{
					texts[i] = longArray.At(i).ToString();
				}
				PlayerPrefs.SetString(code, string.Join(",", texts));
			}
			else if(code == "Bb" || code == "Cb")
			{
				PlayerPrefs.SetString(code, (code == "Bb" ? _coin : _coinTotal).ToString());
			}
			else if(code == "Bh")
			{
				PlayerPrefs.SetString(code, _materialTime.ToString());
			}
			else if(code == "Bo")
			{
				PlayerPrefs.SetInt(code, _isPurchase);
			}
			if(isSaveNow)
			{
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// Reads every saved code back; a code never saved gets the new player's value, which is saved
		/// at once.
		/// </summary>
		public void load_information()
		{
			foreach(string code in Codes)
			{
				bool saved = PlayerPrefs.HasKey(code);
				Load(code, saved);
				if(!saved)
				{
					SetNewPlayerValue(code);
					save_information(code, false);
				}
			}
		}

		private void Load(string code, bool saved)
		{
			AntiHackInt value = IntOf(code);
			AntiHackIntArray array = IntArrayOf(code);
			AntiHackLongArray longArray = LongArrayOf(code);
			if(value != null)
			{
				value.Int = saved ? PlayerPrefs.GetInt(code) : 0;
			}
			else if(array != null)
			{
				array.SetArray(null);
				if(saved)
				{
					array.SetArray(PlayerPrefs.GetString(code));
				}
			}
			else if(longArray != null)
			{
				longArray.SetAt(new long[longArray.GetSize()]);
				if(saved)
				{
					longArray.SetAt(StaticData.StaticCommon.ParseToLongArray(PlayerPrefs.GetString(code), ','));
				}
			}
			else if(code == "Bb" || code == "Cb")
			{
				BigInteger coin = saved ? BigInteger.Parse(PlayerPrefs.GetString(code)) : 0;
				if(code == "Bb") _coin = coin; else _coinTotal = coin;
			}
			else if(code == "Bh")
			{
				_materialTime = saved ? long.Parse(PlayerPrefs.GetString(code)) : 0L;
			}
			else if(code == "Bo")
			{
				_isPurchase = saved ? PlayerPrefs.GetInt(code) : 0;
			}
		}

		private void SetNewPlayerValue(string code)
		{
			switch(code)
			{
			case "Be":
				StaticData.iWeapon.SetIdnr(0, (int)StaticData.WeaponNo.Wooden_Sword);
				break;
			case "Cd":
			case "Br":
				IntOf(code).Int = 1;
				break;
			case "Bq":
				_skillLv.SetAt(0, 1);
				break;
			case "Bj":
				_energyPoint.Int = CommonDefine.GetLastMaxEnergyPoint();
				break;
			}
		}

		////////////////////////////////////////////////////////////////////////////////////
		public void AddClickEventListener(GameObject go, UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(go).onClick = callback;
		}

		/// <summary>A disabled NGUI button takes no click.</summary>
		public void SetButtonEnable(GameObject go, bool isEnable)
		{
			go.GetComponent<UIButton>().isEnabled = isEnable;
		}

		public void UpdateButtonEnable(GameObject go, bool isEnable)
		{
			SetButtonEnable(go, isEnable);
		}

		/// <summary>to - from, both DateTime binaries.</summary>
		public TimeSpan DeltaTime(long from, long to)
		{
			return DateTime.FromBinary(to) - DateTime.FromBinary(from);
		}

		/// <summary>
		/// Whole numbers below 1000 stay as they are; larger ones get a unit for each 1000:
		/// K, M, B, T, then aa, ab … az, ba … with up to two decimals cut (not rounded), so
		/// 1234 gives "1.23K", 1500000 "1.5M" and 10^15 "1aa".
		/// </summary>
		public string NumberToSpecialUnit(string number)
		{
			System.Numerics.BigInteger value = System.Numerics.BigInteger.Parse(number);
			string digits = System.Numerics.BigInteger.Abs(value).ToString();
			int unit = (digits.Length - 1) / 3;
			if(unit == 0)
			{
				return value.ToString();
			}
			int head = digits.Length - unit * 3;
			string text = digits.Substring(0, head);
			string decimals = digits.Substring(head, 2).TrimEnd('0');
			if(decimals.Length > 0)
			{
				text += "." + decimals;
			}
			string unitName;
			if(unit <= 4)
			{
				unitName = "KMBT".Substring(unit - 1, 1);
			}
			else
			{
				int ix = unit - 5;
				unitName = ((char)('a' + ix / 26)).ToString() + (char)('a' + ix % 26);
			}
			return (value.Sign < 0 ? "-" : "") + text + unitName;
		}

		public string NumberToSpecialUnit(long number)
		{
			return NumberToSpecialUnit(number.ToString());
		}

		public string NumberToSpecialUnit(BigInteger number)
		{
			return NumberToSpecialUnit(number.ToString());
		}

		// Android packages of known memory/speed cheat tools.
		private static readonly string[] HackingTools = {
			"com.cih.game_cih", "cn.maocai.gamekiller", "org.sbtools.gamehack", "idv.aqua.bulldog",
			"catch_.me_.if_.you_.can_", "com.gmd.speedtime", "cn.mc.sq"
		};

		public bool isExistInAppHackingTool()
		{
			foreach(string package in HackingTools)
			{
				if(NativeBinding.AppInstalled(package))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Coroutine: after the frame is drawn, writes a PNG of the screen to dataPath/fileName,
		/// then calls callback(null).
		/// </summary>
		public IEnumerator ScreenshotEncode(string fileName, UIEventListener.VoidDelegate callback)
		{
			yield return new WaitForEndOfFrame();
			Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			texture.Apply();
			File.WriteAllBytes(Path.Combine(dataPath, fileName), texture.EncodeToPNG());
			yield return null;
			callback(null);
		}

		public void ConnectReviewPage_Android(string package)
		{
			Application.OpenURL("market://details?id=" + package);
		}

		/// <summary>The signed-in player's id, or an empty string (a guest) when not signed in.</summary>
		public string GetGameCenterIdnr()
		{
			return Social.localUser.authenticated ? Social.localUser.id : string.Empty;
		}

		/// <summary>gzip, then base64.</summary>
		public static string GetCompressed(string text)
		{
			using(MemoryStream output = new MemoryStream())
			{
				using(GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
				{
					byte[] bytes = Encoding.UTF8.GetBytes(text);
					gzip.Write(bytes, 0, bytes.Length);
				}
				return Convert.ToBase64String(output.ToArray());
			}
		}

		// Setting: the purchase-verification server's AES-256 key (32 characters, UTF-8). The IV is the
		// key's first 16 bytes.
		private const string AesKeySetting = "SET-THE-VERIFY-SERVER-KEY-HERE!!";

		/// <summary>
		/// The purchase-verification reply: base64 of AES-CBC (PKCS7) encrypted UTF-8 text. A reply
		/// that does not decrypt gives an empty string.
		/// </summary>
		public static string AES_Decrypt(string text)
		{
			byte[] key = Encoding.UTF8.GetBytes(AesKeySetting);
			try
			{
				using(Aes aes = Aes.Create())
				{
					aes.Key = key;
					byte[] iv = new byte[16];
					Array.Copy(key, iv, 16);
					byte[] plain = aes.DecryptCbc(Convert.FromBase64String(text), iv);
					return Encoding.UTF8.GetString(plain);
				}
			}
			catch(Exception)
			{
				return string.Empty;
			}
		}
	}
}
