/*
 * Lists the five rune types with their held amounts. InitializePopup labels each amount as "x{n}"
 * from DataManager and builds one cell per type from the CellObject template under a scroll panel.
 * It then stacks the cells and registers the list with ListManager. UpdatePopup calls DataUpdate
 * every frame, and a label is rewritten only when its cached value in RuneValue no longer matches
 * DataManager. DisablePopup removes the list from ListManager again.
 */
using UnityEngine;
using System.Collections.Generic;

public class RunePopup : DormeBex.PopupBase
{
	public UILabel TitleLabel;
	public UILabel TextLabel;
	public UILabel AbilityLabel;

	public UIPanel CellPanel;
	public GameObject CellObject;

	List<GameObject> CellObjectList;

	public DefineEnum.FairyType eFairyType;

	public UILabel[] RuneValueLabel;
	/// <summary>
	/// Last amounts shown, indexed like RuneValueLabel; its size of 5 means RuneValueLabel may hold
	/// at most five labels.
	/// </summary>
	int[] RuneValue = new int[5];

	string formatString = "x{0}";
	
	protected override void InitializePopup()
	{
        m_MeObject = gameObject;
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Left);

		HDTextLanguage.TextManager.instance.SetFont(TitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(TextLabel);
		HDTextLanguage.TextManager.instance.SetFont(AbilityLabel);

		TitleLabel.text = HDTextLanguage.TextManager.instance.GetText("RunePopupTitleText");
		TextLabel.text = HDTextLanguage.TextManager.instance.GetText("RunePopupTitleText");
		AbilityLabel.text = HDTextLanguage.TextManager.instance.GetText("RunePopupLittleText");

		for(int i = 0; i<RuneValueLabel .Length;i++)
		{
			HDTextLanguage.TextManager.instance.SetFont(RuneValueLabel[i]);

			//x{0}
			RuneValueLabel[i].text = string.Format(formatString,DataManager.instance.m_vRuneInfoList[(DefineEnum.RuneType)i].nRuneValue);
			RuneValue[i] = DataManager.instance.m_vRuneInfoList[(DefineEnum.RuneType)i].nRuneValue;
		}

		CellObjectList = new List<GameObject>();
		// Each clone gets its rune type, its index and a reference back to this popup. Its width
		// is 98% of 720 scaled by FixedRatio, which gives 705 at a ratio of 1.
		for(int i=0;i<5;i++)
		{
			GameObject CellObj = (GameObject)Instantiate(CellObject);
			CellObj.GetComponent<RuneCellObject>().DataSetting((DefineEnum.RuneType)i,i,this);
			CellObj.SetActive(true);
			CellObj.transform.parent = CellPanel.transform;
			CellObj.transform.localScale = Vector3.one;
			CellObj.transform.localPosition = new Vector3(0,0,0);
			CellObj.GetComponent<UIWidget>().width = (int)(720 * Util.instance.FixedRatio * 0.98f);
			CellObjectList.Add(CellObj);
		}
		// The scroll view is reset before the cells are stacked; cell 0 stays at the origin.
		CellPanel.GetComponent<UIScrollView>().ResetPosition();
		CellRePosition();


		ListManager.GetInstance().addList(DefineEnum.ListViewType.Rune ,CellObjectList);
		CellPanel.sortingOrder = 1;
	}
    protected override void CreateInit()
    {
        // Layers CellPanel one depth and 20 render-queue slots above this popup's panel, so the
        // cells draw over it.
        CellPanel.depth = GetComponent<UIPanel>().depth + 1;
        CellPanel.startingRenderQueue = GetComponent<UIPanel>().startingRenderQueue + 20;
        transform.localPosition = new Vector3(transform.localPosition.x, -287, 0);
    }
	protected override void StartPopup(){}
    protected override void EnablePopup(){}
    protected override void DisablePopup()
	{
		// Attaker selects the Rune list; any other fairy type selects the FairyRune list.
		ListManager.GetInstance().deleteList(eFairyType==DefineEnum.FairyType.Attaker? DefineEnum.ListViewType.Rune:DefineEnum.ListViewType.FairyRune);
	}
    protected override void UpdatePopup()
	{
		DataUpdate();
	}
    protected override void LateUpdatePopup(){}
	public void DataUpdate()
	{
		for(int i = 0;i<RuneValueLabel.Length;i++)
		{
			// Comparing against the cache avoids reformatting the label every frame when nothing
			// has changed.
			if(RuneValue[i] != DataManager.instance.m_vRuneInfoList[(DefineEnum.RuneType)i].nRuneValue)
			{
				//x{0}
				RuneValueLabel[i].text = string.Format(formatString,DataManager.instance.m_vRuneInfoList[(DefineEnum.RuneType)i].nRuneValue);
				RuneValue[i] = DataManager.instance.m_vRuneInfoList[(DefineEnum.RuneType)i].nRuneValue;
			}
		}
	}


	/// <summary>
	/// Places each cell under the previous one with an 8-unit gap between their edges. For two
	/// cells 100 high with the first at y 0, the second goes to 0 - 50 - (50 + 8) = -108.
	/// </summary>
	void CellRePosition()
	{
		for(int i = 1;i<CellObjectList.Count;i++)
		{
			CellObjectList[i].transform.localPosition = 
				new Vector3(0,CellObjectList[i -1].transform.localPosition.y - 
				            CellObjectList[i - 1].GetComponent<UIWidget>().height * 0.5f - 
				            (CellObjectList[i].GetComponent<UIWidget>().height * 0.5f + 8),0);
		}
	}
}
