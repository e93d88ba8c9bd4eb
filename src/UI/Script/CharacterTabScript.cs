/*
 * Builds the character tab's scroll list: a header cell loaded from a Resources prefab, then six
 * stat cells cloned from templates, all set to the same width. The header goes in at index 0 first
 * because every stat cell links to it. Cells are then stacked downward below the header, and the
 * list is registered with ListManager so other code can refresh it. Each stat cell is also stored
 * in DataManager.CharacterCellObjects in the order added.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterTabScript : MonoBehaviour
{
    public UIPanel CellPanel;

    public GameObject CellObject;
    public GameObject CellObject2;
    public GameObject PetObject;

    /// <summary>
    /// Index 0 is always the header cell; the stat cells follow in the order AddCell was called.
    /// </summary>
    List<GameObject> CellObjectList;

    int width;
    /// <summary>
    /// Starts at 0, so the six AddCell calls fill CharacterCellObjects slots 0 to 5; that array
    /// needs at least six entries.
    /// </summary>
    int CellAddCount;

    void Awake()
    {
        CellObjectList = new List<GameObject>();
        GameObject contentInfo = Instantiate(Resources.Load("Prefab/Cell/CharacterCellObjectUp") as GameObject) as GameObject;
        contentInfo.SetActive(true);
        contentInfo.transform.parent = CellPanel.transform;
        contentInfo.transform.localScale = Vector3.one;
        contentInfo.transform.localPosition = new Vector3(0f, Mathf.Abs(CellPanel.transform.localPosition.y), 0f);

        // Width is 98% of 720 scaled by FixedRatio, truncated, e.g. a ratio of 1 gives 705.6,
        // stored as 705.
        contentInfo.GetComponent<UIWidget>().width = (int)(720 * Util.instance.FixedRatio * 0.98f);

        CellObjectList.Add(contentInfo);

        AddCell(DefineEnum.HeroStatType.Att);
        AddCell(DefineEnum.HeroStatType.Hp);
        AddCell(DefineEnum.HeroStatType.Def);
        AddCell(DefineEnum.HeroStatType.CtPower);
        AddCell(DefineEnum.HeroStatType.SwordAtt);
        AddCell(DefineEnum.HeroStatType.Heal);

        CellPanel.GetComponent<UIScrollView>().ResetPosition();

        // After the first scroll reset, the header is moved down by 0.54 of its height from the
        // panel's offset; the stat cells are then laid out from this position.
        contentInfo.transform.localPosition = new Vector3(
            contentInfo.transform.localPosition.x,
            Mathf.Abs(CellPanel.transform.localPosition.y) - contentInfo.GetComponent<UIWidget>().height * 0.54f,
            0f
            );

        CellRePosition();

        // Reset again because the layout above changed the content bounds.
        CellPanel.GetComponent<UIScrollView>().ResetPosition();

        ListManager.GetInstance().addList(DefineEnum.ListViewType.CharacterStatTab, CellObjectList);
        ListManager.GetInstance().addList(DefineEnum.ListViewType.CharacterStatTabGoldCheck, CellObjectList);


        // Only CellObject2 is destroyed; CellObject and PetObject are kept.
        Destroy(CellObject2);
    }
    
    void AddCell(DefineEnum.HeroStatType eType)
    {
        switch (eType)
        {

            case DefineEnum.HeroStatType.Att:
            case DefineEnum.HeroStatType.Hp:
            case DefineEnum.HeroStatType.Def:
            case DefineEnum.HeroStatType.CtPower:
                GameObject t = (GameObject)Instantiate(CellObject);
                // Setup runs before reparenting and links the cell to the header at index 0, so
                // the header must already be in the list.
                t.GetComponent<CharacterCellObject>().CharacterStatCellDataSet(eType, CellObjectList[0].GetComponent<CharacerCellUpObject>());
                t.SetActive(true);
                t.transform.parent = CellPanel.transform;
                t.transform.localScale = Vector3.one;

                // Placed at the origin for now; CellRePosition sets the real position later.
                t.transform.localPosition = new Vector3(0, 0f, 0f);
                t.GetComponent<UIWidget>().width = (int)(720 * Util.instance.FixedRatio * 0.98f);

                CellObjectList.Add(t);
                DataManager.instance.CharacterCellObjects[CellAddCount] = t;
                CellAddCount++;
                break;
            case DefineEnum.HeroStatType.SwordAtt:
            case DefineEnum.HeroStatType.Heal:

                // SwordAtt and Heal use the PetObject template and its PetCellObject component
                // instead.
                GameObject t2 = (GameObject)Instantiate(PetObject);
                t2.GetComponent<PetCellObject>().CharacterStatCellDataSet(eType, CellObjectList[0].GetComponent<CharacerCellUpObject>());
                t2.SetActive(true);
                t2.transform.parent = CellPanel.transform;
                t2.transform.localScale = Vector3.one;

                t2.transform.localPosition = new Vector3(0, 0f, 0f);
                t2.GetComponent<UIWidget>().width = (int)(720 * Util.instance.FixedRatio * 0.98f);

                CellObjectList.Add(t2);
                DataManager.instance.CharacterCellObjects[CellAddCount] = t2;
                CellAddCount++;
                break;
        }
    }

    /// <summary>
    /// Starting at index 1, places each cell so its top sits 7 units below the previous cell's
    /// bottom, e.g. previous y 100, heights 80 and 120, gives 100 - 40 - 60 - 7 = -7. The header at
    /// index 0 is left where it is.
    /// </summary>
    void CellRePosition()
    {
        for (int i = 1; i < CellObjectList.Count; i++)
        {
            CellObjectList[i].transform.localPosition = new Vector3(
                0f, 
                CellObjectList[i - 1].transform.localPosition.y - (CellObjectList[i - 1].GetComponent<UIWidget>().height * 0.5f) - (CellObjectList[i].GetComponent<UIWidget>().height * 0.5f) - 7f, 
                0f);
        }
    }
}
