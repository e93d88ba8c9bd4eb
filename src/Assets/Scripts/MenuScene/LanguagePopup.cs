/*
 * Builds a scrollable list of language cells, one for each country code from 1 through 8, under a
 * child panel drawn above the popup. It then stacks the cells vertically. InitializePopup only
 * sets the title; CreateInit creates the cells and lays them out.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguagePopup : DormeBex.PopupBase {
	
	public UILabel TitleLabel;
	public UILabel TextLabel;

	public UIPanel CellPanel;
	public GameObject CellObject;

	List<GameObject> CellObjectList;

	protected override void InitializePopup ()
	{
		m_MeObject					= this.gameObject;
		
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);
		
		HDTextLanguage.TextManager.instance.SetForceFont(TitleLabel);
		TitleLabel.text = HDTextLanguage.TextManager.instance.GetText("LanguagePopupTitleText");

		CellPanel.sortingOrder = 1;
	}

	protected override void CreateInit ()
	{
		// One depth above the popup's panel and a render queue 20 past it, so the cells draw in
		// front of the popup's own widgets.
		CellPanel.depth = GetComponent<UIPanel>().depth + 1;
		CellPanel.startingRenderQueue = GetComponent<UIPanel>().startingRenderQueue + 20;
		
		CellObjectList = new List<GameObject> ();
		// i runs from 1 to 8, so eight cells are made and country code 0 is never listed.
		for(int i = 1; i < 9; i++) {
			GameObject		Cell = Instantiate(CellObject) as GameObject;
			Cell.GetComponent<LanguageCellObject>().DataSetting((DefineEnum.HDCountryCode)i);
			Cell.SetActive(true);
			
			Cell.transform.parent = CellPanel.transform;
			Cell.transform.localScale = Vector3.one;
			// Every cell starts at the origin; CellRePosition then moves all but the first.
			Cell.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			
			Cell.GetComponent<UIWidget>().width = 576;
			
			CellObjectList.Add(Cell);
		}
		
		CellPanel.GetComponent<UIScrollView> ().ResetPosition ();
		CellRePosition ();
	}

	/// <summary>
	/// Places each cell below the previous one at y = previous y − previous height/2 − own height/2
	/// − 8. For example, two cells of height 100 with the first at 0 put the second at −108. Cells
	/// must be processed in list order, because each one reads its predecessor's already updated
	/// position.
	/// </summary>
	void CellRePosition() {
		for(int i = 1; i < CellObjectList.Count; i++) {
			CellObjectList[i].transform.localPosition = new Vector3(0.0f, (CellObjectList[i-1].transform.localPosition.y - CellObjectList[i-1].GetComponent<UIWidget>().height * 0.5f) - (CellObjectList[i].GetComponent<UIWidget>().height * 0.5f) - 8.0f, 0.0f);
		}
	}
	
	protected override void StartPopup ()
	{
		
	}
	
	protected override void EnablePopup ()
	{
	}	
	
	protected override void DisablePopup ()
	{
	}	
	
	protected override	void	UpdatePopup()
	{
	}
	
	protected override void LateUpdatePopup ()
	{
		
	}
}
