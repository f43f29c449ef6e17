/*
 * Lists owned weapons as magic rows. Show grows a pool of row objects up to the owned count, hides
 * any surplus, initializes each visible row with its index, and asks the grid to lay them out
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Magic tab: a row per owned weapon, each with its apply-enchantment button.
/// </summary>
public class UIPanelMagic : MonoBehaviour
{
	[SerializeField] private UIGrid m_grid;
	[SerializeField] private GameObject m_obContent;
	private List<GameObject> m_arrContent = new List<GameObject>();

	public void Show()
	{
		int owned = StaticData.WeaponTable.Instance.GetWeaponCount();
		for(int i = m_arrContent.Count; i < owned; ++i)
		{
			// The template itself serves as row 0, so only rows 1 and up are clones. Rows are
			// never destroyed, only hidden.
			GameObject t = i == 0 ? m_obContent : Instantiate(m_obContent);
			t.name = i.ToString("D2");
			t.transform.parent = m_obContent.transform.parent;
			t.transform.localScale = Vector3.one;
			t.transform.localPosition = Vector3.zero;
			m_arrContent.Add(t);
		}

		for(int i = 0; i < m_arrContent.Count; ++i)
		{
			m_arrContent[i].SetActive(i < owned);
			if(i < owned)
				m_arrContent[i].GetComponent<UIPanelMagicContent>().Initialize(i);
		}

		m_grid.repositionNow = true;
	}
}
