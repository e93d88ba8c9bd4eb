/*
 * The boss stage selection list. InitializePopup builds the cells through ScrollViewInitailize,
 * then shows the ticket count and the title. Closing through DeleteMethod or ClickClose switches
 * the game mode from Boss back to Single.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossStagePopup : DormeBex.PopupBase 
{
	public 	UIPanel				CellPanel;
	public 	GameObject			CellObject;
	
	private List<GameObject> 	CellObjectList;

	public	UILabel				BossTitleLabel;
	public 	UILabel				BossTicketLabel;
	



	protected override void InitializePopup()
	{
		m_MeObject			= this.gameObject;
		
		m_TweenPosition		= this.GetComponentInChildren<TweenPosition>();
		m_TweenRotation		= this.GetComponentInChildren<TweenRotation>();
		m_TweenScale		= this.GetComponentInChildren<TweenScale>();
		m_TweenAlpha		= this.GetComponentInChildren<TweenAlpha>();
		
		m_Panel				= this.GetComponent<UIPanel>();

		BackgroundObject	= transform.FindChild("BackgroundPanel").gameObject;

		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

		DeleteDelegate = DeleteMethod;
		
		ScrollViewInitailize();

		HDTextLanguage.TextManager.instance.SetFont(BossTicketLabel);
		HDTextLanguage.TextManager.instance.SetFont(BossTitleLabel);	

		// The ticket count is read once here and is not refreshed while the popup stays open.
		BossTicketLabel.text 	= ": " + DataManager.instance.BossTicket; 

		BossTitleLabel.text	= HDTextLanguage.TextManager.instance.GetText("BossStagePopup_TitleText");

		CellPanel.sortingOrder = 1;

	}
	
	protected override void StartPopup()
	{
	}
	
	protected override void EnablePopup()
	{
	}
	
	protected override void DisablePopup()
	{
	}
	
	protected override void UpdatePopup()
	{
	}
	
	protected override void LateUpdatePopup()
	{
	}

	public void DeleteMethod()
	{
		if(DataManager.instance.eGameMode == DefineEnum.GameMode.Boss)
		{
			DataManager.instance.StartGameMode(DefineEnum.GameMode.Single);
		}
	}

	public void ScrollViewInitailize()
	{
		CellObjectList = new List<GameObject>();

		// 웨이브 수 기준으로 몇개의 셀을 만들지 지정
		int		maxBossStageCount	= Mathf.CeilToInt(DataManager.instance.m_nLastPlayWave / 100f) + 1;
		
		
		// The cell count is ceil(m_nLastPlayWave / 100) + 1, so 250 waves gives 3 + 1 = 4 cells
		// and 0 waves gives 1. Cells are made from the highest stage down, so the list begins with
		// the newest stage. That stage is the only one passed in as locked.
		for(int i = maxBossStageCount; i > 0; i--)
		{
			GameObject	tempCellObj	= (GameObject)Instantiate(CellObject);
			
			// 게임오브젝트 활성화
			tempCellObj.SetActive(true);
			
			// 셀의 부모를 패널로 지정
			tempCellObj.transform.parent	= CellPanel.transform;
			
			// 로컬 크기 값 1로 변경
			tempCellObj.transform.localScale	= Vector3.one;
			
			// 로컬 좌표 (0,0,0) 으로 변경
			tempCellObj.transform.localPosition	= new Vector3(0f, 0f, 0f);

			// 셀 오브젝트의 위젯 가로 크기 기본 소스에 맞춰 적용
			tempCellObj.GetComponent<UIWidget>().width	= (int)(720f * Util.instance.FixedRatio * 0.95f);
			
			// 셀 오브젝트의 스크립트가 가지고 있는 인덱스 값에 위에 생성할 때 붙여준 번호를 매칭
			tempCellObj.GetComponent<BossStageCellObject>().StageSetting(i, i == maxBossStageCount ? true : false);
			
			// 생성된 셀 오브젝트를 리스트에 담기
			CellObjectList.Add(tempCellObj);
		}
		
		// 패널을 처음 자리로 이동
		CellPanel.GetComponent<UIScrollView>().ResetPosition();
		
		// 셀 다시 배치하기
		CellRePosition();
	}
	
	/// <summary>
	/// This stacks the cells downward from the first cell, which stays at y = 0. Each center sits
	/// below the previous one by half of each cell's height plus a 7-unit gap, so two cells 100
	/// high put the second at 0 - 50 - 50 - 7 = -107.
	/// </summary>
	private void CellRePosition()
	{
		for(int i = 1; i < CellObjectList.Count; i++)
		{
			CellObjectList[i].transform.localPosition	= new Vector3(0f, 
			                                                          CellObjectList[i - 1].transform.localPosition.y - 
			                                                          CellObjectList[i - 1].GetComponent<UIWidget>().height * 0.5f - 
			                                                          CellObjectList[i].GetComponent<UIWidget>().height * 0.5f - 
			                                                          7f, 
			                                                          0f);
		}
	}

	public void ClickClose()
	{
		if(DataManager.instance.eGameMode == DefineEnum.GameMode.Boss)
		{
			DataManager.instance.StartGameMode(DefineEnum.GameMode.Single);
		}

		// Unlike DeleteMethod, this also closes the popup itself.
		ClosePopup();
	}


}
