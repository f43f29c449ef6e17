/*
 * Lists every mission in the mission table. On the first Show it creates one cell per table row,
 * reusing the template as cell 0 and cloning the rest under the same parent. Each Show then
 * re-initializes every cell with its row index and asks the grid to reposition.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanelMission : MonoBehaviour
{
    [SerializeField] UIGrid m_grid = null;
    [SerializeField] GameObject m_obContent = null;
    List<GameObject> m_arrContent = new List<GameObject>();

    void Awake()
	{
	}

	void Start()
	{
    }

    public void Show()
    {
        // 수량만큼 활성화
        if (m_arrContent.Count <= 0)
        {
            // 모자른 오브젝트는 생성
            for (int i = 0; i < StaticData.MissionTable.Instance.GetInfo.Count; ++i)
            {
                GameObject obCell = (i == 0) ? m_obContent : Instantiate(m_obContent);
                obCell.name = i.ToString("D2");
                obCell.transform.parent = m_obContent.transform.parent;
                obCell.transform.localScale = Vector3.one;
                obCell.transform.localPosition = Vector3.zero;

                m_arrContent.Add(obCell);
            }
        }

        for (int i = 0; i < m_arrContent.Count; ++i)
        {
            // Each cell's index equals its table row, so cell 03 shows row 3.
            m_arrContent[i].GetComponent<UIPanelMissionContent>().Initialize(i);
        }

        // 디바이스 width만큼 컨텐츠의 간격을 재설정한다.
        m_grid.repositionNow = true;
    }

    void FixedUpdate()
    {
    }
}
