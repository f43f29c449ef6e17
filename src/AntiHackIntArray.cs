/*
 * Keeps a fixed-size int array in which each value is XORed with one random per-instance key and
 * split over two uint arrays. The high 16 bits go to the low half of m_foreInt and the low 16 bits
 * to the high half of m_backInt. Reads undo the split and the XOR, so JSON export, import and
 * sorting all work on decoded values. Writes past the end are ignored, and reads past it return 0.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class AntiHackIntArray
{
	private static System.Random _Random = new System.Random(System.DateTime.Now.Millisecond);

	private uint[] m_foreInt;
	private uint[] m_backInt;
	private uint m_xorKey;
	private int[] m_array;

	public AntiHackIntArray(int arrCount)
	{
		m_foreInt = new uint[arrCount];
		m_backInt = new uint[arrCount];
		m_array = new int[arrCount];
		// The key is between 1 and 999 and is shared by all slots.
		m_xorKey = (uint)_Random.Next(1, 1000);
		for(int i=0;i<arrCount;i++)
		{
			m_foreInt[i] = 0;
			m_backInt[i] = 0;
			SetAt(i, 0);
		}
	}

	public void AddValue(int index, int val)
	{
		SetAt(index, At(index) + val);
	}

	public void SetAt(int index, int val)
	{
		if(index < m_foreInt.Length)
		{
			uint temp = ((uint)val) ^ m_xorKey;
			m_foreInt[index] = (0xffff0000 & temp) >> 16;
			m_backInt[index] = (0x0000ffff & temp) << 16;
		}
	}

	public void SetAt(int[] arr)
	{
		if(arr.Length > 0)
		{
			for(int i=0;i<arr.Length;i++)
			{
				SetAt(i, arr[i]);
			}
		}
	}
	
	public int At(int index)
	{
		if(index >= m_foreInt.Length)
		{
			return 0;
		}
		uint temp = ((m_foreInt[index] << 16) | (m_backInt[index] >> 16)) ^ m_xorKey;
		return (int)temp;
	}

	public string ToJsonString()
	{
		string strJson = "[";
		for(int i=0;i<m_foreInt.Length;i++)
		{
			strJson += At(i).ToString();
			if(i < m_foreInt.Length - 1)
			{
				strJson += ",";
			}
		}
		strJson += "]";
		return strJson;
	}
	
	public void SetArray(string strJsonArray)
	{
		// Null or one-character input zeroes every slot.
		if(strJsonArray == null || strJsonArray.Length < 2) // "[0]"
		{
			for(int i=0;i<m_foreInt.Length;i++)
			{
				SetAt(i, 0);
			}
			return;
		}
		int value_index = 0;
		List<object> list = Json.Deserialize(strJsonArray) as List<object>;
		foreach(var list_data in list)
		{
			int value = System.Convert.ToInt32(list_data);
			SetAt(value_index, value);
			value_index++;
		}
	}
	
	public int GetSize()
	{
		return m_foreInt.Length;
	}

	/// <summary>
	/// Returns the same internal array on every call, refilled with the current values.
	/// </summary>
	public int[] ToIntArray()
	{
		for(int i=0;i<m_foreInt.Length;i++)
		{
			m_array[i] = At(i);
		}
		return m_array;
	}

	public void SortEmpty(int emptyIndex)
	{
		List<int> l_temp = new List<int>();
		for(int i=0;i<m_foreInt.Length;i++)
		{
			l_temp.Add(At(i));
			SetAt(i, 0);
		}
		// Later values shift down one slot; the last slot stays 0.
		l_temp.RemoveAt(emptyIndex);
		for(int i=0;i<l_temp.Count;i++)
		{
			SetAt(i, l_temp[i]);
		}
	}
}
