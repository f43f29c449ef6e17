/*
 * Fills the relic list. The first Show builds one row per relic in the table by reusing the
 * template row and cloning it. Every Show re-initializes all rows, so levels, costs and button
 * states match current data, and then the grid is re-laid out.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanelRelic : MonoBehaviour
{
	//============================================================
	//	Interface Method
	//============================================================
	//	internal method
	//	external method
	//	component event
	
	//============================================================
	//	Define
	//============================================================
	
	//============================================================
	//	Variable
	//============================================================
	//	Private	
	private List<GameObject>	m_arrContent = new List<GameObject>();
	
	//	Inspector
	[SerializeField] private	UIGrid		m_grid;
	[SerializeField] private	GameObject	m_obContent;
	
	//============================================================
	//	MonoBehaviour function
	//============================================================
	void Awake ()
	{
	}
	
	//	Use this for initialization
	void Start ()
	{
	}
	
	//============================================================
	public void Show()
	{
		// Rows are built only once and later calls reuse them, so the row count matches the table
		// size at first build.
		if(m_arrContent.Count <= 0) {
			for(int i = 0; i < StaticData.RelicTable.Instance.GetInfo.Count; i++) {
				// Row 0 is the template itself, so no unused template is left in the grid.
				var obRelic = (i == 0) ? m_obContent : Instantiate(m_obContent);

				// Each row is named by its index in two digits, so row 7 is named "07".
				obRelic.name = i.ToString("D2");
				// Clones go under the template's parent with reset scale and position, ready for
				// the grid to place them.
				obRelic.transform.parent = m_obContent.transform.parent;
				obRelic.transform.localScale = Vector3.one;
				obRelic.transform.localPosition = Vector3.zero;
			
				m_arrContent.Add(obRelic);
			}
		}
		
		for(int i = 0; i < m_arrContent.Count; i++) {
			m_arrContent[i].GetComponent<UIPanelRelicContent>().Initialize(i);
		}
		
		// Asks the grid to reposition its children on its next update.
		m_grid.repositionNow = true;
	}
}
