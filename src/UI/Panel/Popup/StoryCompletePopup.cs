/*
 * Lets the player finish a story entry early by paying magic stones. InitializePopup pauses the
 * game and registers DeleteMethod, the one place here that unpauses, as DeleteDelegate.
 * StorySetting must then supply the story and its cell, which sets the price. ClickOkButton spends
 * the stones, marks the story complete in DataManager, refreshes the cell and closes the popup.
 * When the balance is too low it shows a shortage toast instead.
 */
using UnityEngine;

public class StoryCompletePopup : DormeBex.PopupBase
{
	public UILabel TitleLabel;
	public UILabel CommentLabel;
	public UILabel MagicStoneLabel;
	public UILabel CancelLabel;

	DefineStruct.StoryInfo mSI;

	StoryCellObject mSCO;

	bool bEnjoyfulFlag = false;

	int MagicstoneCost;

	
	protected override void InitializePopup()
	{
        m_MeObject = gameObject;

        m_TweenPosition = GetComponentInChildren<TweenPosition>();
		m_TweenRotation = GetComponentInChildren<TweenRotation>();
		m_TweenScale = GetComponentInChildren<TweenScale>();
		m_TweenAlpha = GetComponentInChildren<TweenAlpha>();
		
		m_Panel = GetComponent<UIPanel>();
		BackgroundObject = transform.FindChild("BackgroundPanel").gameObject;
		
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

		HDTextLanguage.TextManager.instance.SetFont(TitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(CommentLabel);
		HDTextLanguage.TextManager.instance.SetFont(MagicStoneLabel);
		HDTextLanguage.TextManager.instance.SetFont(CancelLabel);
		
		TitleLabel.text = HDTextLanguage.TextManager.instance.GetText("QuestSpeedPopupTitleText");
		CommentLabel.text = HDTextLanguage.TextManager.instance.GetText("QuestSpeedPopupCommentText");
		CancelLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Close");

		DataManager.instance.GamePause(true);

		DeleteDelegate = DeleteMethod;
	}

	public void StorySetting(DefineStruct.StoryInfo SI, StoryCellObject SCO)
	{
		mSI = SI;
		mSCO = SCO;

		// Integer division: indices 0 to 4 cost 5, and index 12 costs 7.
		MagicstoneCost = (mSI.nIndex / 5) + 5;
		MagicStoneLabel.text = string.Format("x{0}",MagicstoneCost);
	}


    protected override void StartPopup(){}
    protected override void EnablePopup(){}
    protected override void DisablePopup(){}
    protected override void UpdatePopup(){}
    protected override void LateUpdatePopup(){}

	public void ClickCloseButton()
	{
		DeleteMethod();
	}
	public void DeleteMethod()
	{
		DataManager.instance.GamePause(false);
		ClosePopup();
	}

	public void ClickOkButton()
	{
		// A price equal to the current balance is accepted.
		if(MagicstoneCost <= DataManager.instance.m_nMagicStone)
		{
			DataManager.instance.UseMagicStone(MagicstoneCost);

			mSI.bCompleteFlag = true;
			DataManager.instance.CompeleteStory(mSI.nIndex);
			
			mSCO.Refresh();
			DeleteMethod();
		}
		else
		{
			DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("MagicStoneLack"));
		}
	}
}
