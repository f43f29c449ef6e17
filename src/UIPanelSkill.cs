/*
 * Builds the skill list with one row per skill table entry and initializes each row with its
 * index. On the first call the template object becomes row 0 and the other rows are clones. Later
 * calls only refresh the rows and reposition the grid. InspectionOpenNextSkill calls Show again to
 * redraw the list after it unlocks a skill.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanelSkill : MonoBehaviour
{
    [SerializeField]
    private UIGrid m_grid;
    [SerializeField]
    private GameObject m_obContent;
    private List<GameObject> m_arrContent = new List<GameObject>();


    void Awake()
    {
    }

    void Start()
    {
    }

    public void Show()
    {
        if (m_arrContent.Count <= 0)
        {
            for (int i = 0; i < StaticData.SkillTable.Instance.GetInfo.Count; ++i)
            {
                GameObject t = i == 0 ? m_obContent : Instantiate(m_obContent);
                t.name = i.ToString("D2");
                t.transform.parent = m_obContent.transform.parent;
                t.transform.localScale = Vector3.one;
                t.transform.localPosition = Vector3.zero;
                m_arrContent.Add(t);
            }
        }

        for (int i = 0; i < m_arrContent.Count; ++i)
        {
            m_arrContent[i].GetComponent<UIPanelSkillContent>().Initialize(i);
        }

        m_grid.repositionNow = true;
    }
}
