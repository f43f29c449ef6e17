namespace GameDefine
{
	/// <summary>
	/// The arbitrary-size number for coin; hands everything on to System.Numerics.BigInteger.
	/// int and long convert implicitly, so the operators below also take them; a double (the
	/// tables' values) needs an explicit cast and drops its fraction.
	/// </summary>
	public struct BigInteger
	{
		private System.Numerics.BigInteger m_value;

		public BigInteger(System.Numerics.BigInteger value)
		{
			m_value = value;
		}

		public static implicit operator BigInteger(long value) { return new BigInteger(value); }
		public static explicit operator BigInteger(double value) { return new BigInteger(new System.Numerics.BigInteger(value)); }
		public static explicit operator double(BigInteger value) { return (double)value.m_value; }

		public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.m_value + b.m_value); }
		public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.m_value - b.m_value); }
		public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.m_value * b.m_value); }
		public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.m_value / b.m_value); }

		public static bool operator <(BigInteger a, BigInteger b) { return a.m_value < b.m_value; }
		public static bool operator >(BigInteger a, BigInteger b) { return a.m_value > b.m_value; }
		public static bool operator <=(BigInteger a, BigInteger b) { return a.m_value <= b.m_value; }
		public static bool operator >=(BigInteger a, BigInteger b) { return a.m_value >= b.m_value; }

		public override string ToString() { return m_value.ToString(); }

		/// <summary>Reads the decimal text that ToString writes; throws on anything else.</summary>
		public static BigInteger Parse(string text)
		{
			return new BigInteger(System.Numerics.BigInteger.Parse(text, System.Globalization.CultureInfo.InvariantCulture));
		}
	}
}
