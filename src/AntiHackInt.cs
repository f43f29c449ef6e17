using UnityEngine;

/**
 * AntiHack을 위해 변수를 간접적으로 취하도록 만든 코드 사용시 용량이 조금 늘어날 수 있으니 보안을 요구하지 않는 데이터는 사용하기에 앞서 고민 요함
 */
public class AntiHackInt
{
	private static System.Random _Random = new System.Random(System.DateTime.Now.Millisecond);

	private uint m_foreInt;
	private uint m_backInt;
	private uint m_xorKey;
	private bool bIsInit;

	public AntiHackInt(uint val = 0)
	{
		Init(val);
	}

	/// <summary>
	/// The value is XORed with a random key from 1 to 999 and split in two. The high half goes into
	/// the low bits of m_foreInt and the low half into the high bits of m_backInt. For example,
	/// value 5 with key 3 gives temp 6, fore 0 and back 0x60000. Reading rebuilds 6 and XORs it
	/// back to 5.
	/// </summary>
	public void Init(uint value)
	{
		m_foreInt = 0;
		m_backInt = 0;
		m_xorKey = (uint)_Random.Next(1, 1000);
		uint temp = (value) ^ m_xorKey;
		m_foreInt = (0xffff0000 & temp) >> 16;
		m_backInt = (0x0000ffff & temp) << 16;
		bIsInit = true;
	}

	public int Int
	{
		get{ 
			if(!bIsInit)
			{
				Init(0);
			}
			uint temp = ((m_foreInt << 16) | (m_backInt >> 16)) ^ m_xorKey; 
			return (int)temp;
		}
		set{ 
			if(!bIsInit)
			{ 
				Init((uint)value); 
			} 
			uint temp = (uint)value ^ m_xorKey;
			m_foreInt = (0xffff0000 & temp) >> 16;
			m_backInt = (0x0000ffff & temp) << 16;
		}
	}
}
