/// <summary>
/// A plain long array with the AntiHackLongArray shape, for scratch work such as sorting slots.
/// </summary>
public class LongArray
{
	private long[] m_array;

	public LongArray(int arrCount)
	{
		m_array = new long[arrCount];
	}

	public void SetAt(int index, long val)
	{
		m_array[index] = val;
	}

	/// <summary>Returns the internal array itself, not a copy.</summary>
	public long[] ToLongArray()
	{
		return m_array;
	}
}
