/*
 * Builds the revival tab. It parents a header info cell and 13 conqueror cells to the scroll
 * panel, sizes them, and stacks them top to bottom. Only the conqueror cells are registered with
 * ListManager under ConquerorRefresh, so their UpdateData redraws them when points or levels
 * change.
 */
using UnityEngine;
using System.Collections.Generic;
using DefineEnum;
using DormeBex;

public class RevivalTabScript : MonoBehaviour {

    public UIPanel CellPanel;

    public GameObject RevivalPointInfoCell;
    public GameObject CellObject;
	private List<GameObject> m_vCellObjectList;

	private List<GameObject> RefreshList;
    void Awake()
    {
        m_vCellObjectList = new List<GameObject>();
		RefreshList = new List<GameObject>();
        RevivalPointInfoCell.transform.parent = CellPanel.transform;
        RevivalPointInfoCell.transform.localScale = Vector3.one;
		RevivalPointInfoCell.transform.localPosition = new Vector3(0, 0, 0);
		// The width is 98% of a 720-unit width scaled by FixedRatio; with a ratio of 1 this gives
		// 705.6, truncated to 705.
		RevivalPointInfoCell.GetComponent<UIWidget>().width = (int)(720f * Util.instance.FixedRatio * 0.98f);
		m_vCellObjectList.Add(RevivalPointInfoCell);


        // Creates one cell for each ConquerorType value from 0 through 12, each initialised before
        // it is parented.
        for (int i = 0; i < 13; i++)
        {
            GameObject go = GameObject.Instantiate(CellObject) as GameObject;
            go.GetComponent<RevivalCellObject>().Init((ConquerorType)i);
            go.SetActive(true);
            go.transform.parent = CellPanel.transform;
            go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(0, 0, 0);
			go.GetComponent<UIWidget>().width = (int)(720f * Util.instance.FixedRatio * 0.98f);
            m_vCellObjectList.Add(go);
			RefreshList.Add(go);
        }
		CellPanel.GetComponent<UIScrollView>().ResetPosition();
        // After ResetPosition, the header is placed near the top of the panel's visible area, and
        // the other cells are stacked from it.
        RevivalPointInfoCell.transform.localPosition = new Vector3(RevivalPointInfoCell.transform.localPosition.x,
                                                                Mathf.Abs(CellPanel.transform.localPosition.y) - RevivalPointInfoCell.GetComponent<UIWidget>().height*0.54f, 0f);
		CellRePosition();


		ListManager.GetInstance().addList(ListViewType.ConquerorRefresh, RefreshList);
    }

    void Update()
    {
    }

    void CellRePosition()
    {
        for (int i = 1; i < m_vCellObjectList.Count; i++)
        {
            // Each cell goes below the previous one: the previous y, minus half the previous
            // height, minus 0.52 of its own height, minus 1. With y 0 and both heights 200, this
            // gives -205.
            m_vCellObjectList[i].transform.localPosition = new Vector3(0f, m_vCellObjectList[i - 1].transform.localPosition.y - m_vCellObjectList[i - 1].GetComponent<UIWidget>().height*0.5f
                                                                  - m_vCellObjectList[i].GetComponent<UIWidget>().height*0.52f-1f, 0f);
        }
    }
}
