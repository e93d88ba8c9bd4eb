/*
 * Builds the skill list: one cell per entry of DataManager.m_vHeroSkillData, paired by index with
 * vHeroSkillInfo, parented to the scroll panel and stacked top to bottom. The same cell list is
 * then registered with ListManager under both the gold-check and unlock-check list types.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillTabScript : MonoBehaviour
{
	public UIPanel ScrollPanel;

	List<GameObject> CellObjectList;
	public GameObject CellObject;

	int width;

	void Awake()
	{
		CellObjectList = new List<GameObject>();
		for(int i = 0; i < DataManager.instance.m_vHeroSkillData.Count; i ++)
		{
			GameObject obj = Instantiate(CellObject) as GameObject;
			obj.GetComponent<SkillCellObject>().SetSkillCellInfo(DataManager.instance.m_vHeroSkillData[i], DataManager.instance.vHeroSkillInfo[i]);
			obj.SetActive(true);
			obj.transform.parent = ScrollPanel.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = new Vector3(0, 0, 0);
			// Width is 98% of 720 scaled by FixedRatio: a ratio of 1 gives 705.
			obj.GetComponent<UIWidget>().width = (int)(720 * Util.instance.FixedRatio * 0.98f);
			CellObjectList.Add(obj);
		}

		ScrollPanel.GetComponent<UIScrollView>().ResetPosition();
		CellRePosition();


		ListManager.GetInstance().addList(DefineEnum.ListViewType.SkillGoldCheck, CellObjectList);
		ListManager.GetInstance().addList(DefineEnum.ListViewType.SkillUnlockCheck, CellObjectList);
	}

	void LateUpdate()
	{
	}

	void CellRePosition()
	{
		// The first cell stays at y 0; each later one sits below the previous with a 7 unit gap,
		// so two 100-high cells end at y 0 and -107.
		for(int i = 1; i < CellObjectList.Count; i ++)
		{
			CellObjectList[i].transform.localPosition = new Vector3(0f, CellObjectList[i - 1].transform.localPosition.y - (CellObjectList[i - 1].GetComponent<UIWidget>().height * 0.5f) - (CellObjectList[i].GetComponent<UIWidget>().height * 0.5f) - 7f, 0f);
		}
	}
}
