// Stands in for CodeStage Anti-Cheat Toolkit: ObscuredInt and ObscuredCheatingDetector (kept in the namespace the scripts open).
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>An int kept XOR-encrypted with a random key, plus a plain decoy copy. Reading it while
	/// ObscuredCheatingDetector runs and the decoy no longer matches (changed from outside) reports cheating.</summary>
	public struct ObscuredInt
	{
		static readonly Random rng = new Random();
		int key, hidden, fake;

		ObscuredInt(int value)
		{
			lock (rng) key = rng.Next(1, int.MaxValue);
			hidden = value ^ key;
			fake = value;
		}

		int Value
		{
			get
			{
				int v = hidden ^ key;
				if (v != fake) ObscuredCheatingDetector.Report();
				return v;
			}
		}

		public static implicit operator ObscuredInt(int v) { return new ObscuredInt(v); }
		public static implicit operator int(ObscuredInt o) { return o.Value; }
		public override string ToString() { return Value.ToString(); }
	}

	public class ObscuredCheatingDetector : UnityEngine.MonoBehaviour
	{
		static Action callback;

		/// <summary>Once started, the first altered ObscuredInt that is read calls back (once; detection then stops).</summary>
		public static void StartDetection(Action onDetected) { callback = onDetected; }

		internal static void Report()
		{
			Action a = callback;
			callback = null;
			if (a != null) a();
		}
	}
}
