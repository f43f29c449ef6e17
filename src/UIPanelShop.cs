/*
 * Fills the shop list with one row per shop table entry and initializes each row with its index.
 * The first call reuses the scene's template object as row 0 and clones it for the rest. Later
 * calls only re-initialize the existing rows and reposition the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanelShop : MonoBehaviour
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

    void OnEnable()
    {
    }

    public void Show()
    {
        if (m_arrContent.Count <= 0)
        {
            for (int i = 0; i < StaticData.ShopTable.Instance.GetInfo.Count; ++i)
            {
                // The template itself becomes row 0, so an empty shop table leaves the list with
                // no rows at all.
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
            m_arrContent[i].GetComponent<UIPanelShopContent>().Initialize(i);
        }

        m_grid.repositionNow = true;
    }
}
