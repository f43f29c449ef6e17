using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Weapon tab: a card per owned weapon, then the production card and the add-slot card.
/// </summary>
public class UIPanelWeapon : MonoBehaviour
{
	[SerializeField] private UIGrid m_grid;
	[SerializeField] private GameObject m_obContent;
	private List<GameObject> m_arrContent = new List<GameObject>();

	public void Show()
	{
		// Owned weapons sit at the front of the slots (UIPanelWeaponContent.SortWeapon).
		int owned = StaticData.WeaponTable.Instance.GetWeaponCount();
		int count = owned + 2;
		for(int i = m_arrContent.Count; i < count; ++i)
		{
			// The template object is reused as card 0, as UIPanelSkill does.
			GameObject t = i == 0 ? m_obContent : Instantiate(m_obContent);
			t.name = i.ToString("D2");
			t.transform.parent = m_obContent.transform.parent;
			t.transform.localScale = Vector3.one;
			t.transform.localPosition = Vector3.zero;
			m_arrContent.Add(t);
		}

		for(int i = 0; i < m_arrContent.Count; ++i)
		{
			m_arrContent[i].SetActive(i < count);
			UIPanelWeaponContent content = m_arrContent[i].GetComponent<UIPanelWeaponContent>();
			if(i < owned)
				content.Initialize(i);
			else if(i == owned)
				content.InitializeProduction(owned);
			else if(i == owned + 1)
				content.InitializeAddWeapon(i);
		}

		m_grid.repositionNow = true;
	}
}
