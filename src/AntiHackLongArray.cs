/// <summary>
/// The long version of AntiHackIntArray: one key for all entries, drawn once in the constructor;
/// each value is XORed with it and kept split, the high 32 bits in m_foreLong and the low 32 in
/// m_backLong, so the plain value never sits in memory.
/// </summary>
public class AntiHackLongArray
{
	private static System.Random _Random = new System.Random(System.DateTime.Now.Millisecond);

	private uint[] m_foreLong;
	private uint[] m_backLong;
	private ulong m_xorKey;

	public AntiHackLongArray(int arrCount)
	{
		m_foreLong = new uint[arrCount];
		m_backLong = new uint[arrCount];
		m_xorKey = (ulong)_Random.Next(1, 1000) * 0x100000001uL;
		for(int i=0;i<arrCount;i++)
		{
			SetAt(i, 0);
		}
	}

	public void SetAt(int index, long val)
	{
		// Writes past the end are ignored and At returns 0 for them. A negative index throws.
		if(index < m_foreLong.Length)
		{
			ulong temp = ((ulong)val) ^ m_xorKey;
			m_foreLong[index] = (uint)(temp >> 32);
			m_backLong[index] = (uint)temp;
		}
	}

	/// <summary>Sets the first arr.Length entries; later entries keep their values.</summary>
	public void SetAt(long[] arr)
	{
		for(int i=0;i<arr.Length;i++)
		{
			SetAt(i, arr[i]);
		}
	}

	public long At(int index)
	{
		if(index >= m_foreLong.Length)
		{
			return 0;
		}
		return (long)((((ulong)m_foreLong[index] << 32) | m_backLong[index]) ^ m_xorKey);
	}

	public int GetSize()
	{
		return m_foreLong.Length;
	}
}
