/*
 * Runs a ten-draw artifact gamble and shows the results in ten child objects. Setting performs the
 * draws and hands each result to one entry of mAGOs. After opening, OpenCelemony marks all ten
 * children as ready. CompleteOpen counts finished reveals and switches the OK label accordingly.
 * The OK button either opens every child at once or, once ten reveals are counted, closes through
 * DeleteMethod, which first turns off the children's effects.
 */
using UnityEngine;

public class ArtifactGamblePackagePopup : DormeBex.PopupBase 
{
	public ArtifactGambleObject[] mAGOs;
	public UILabel mOKButtonLabel;
	public int CompleteCount = 0;

	DataManager DM;
	bool OpenCelomonyEndFlag = false;

	protected override void InitializePopup()
	{
		m_MeObject = this.gameObject;
		m_TweenPosition = GetComponentInChildren<TweenPosition>();
		m_TweenRotation = GetComponentInChildren<TweenRotation>();
		m_TweenScale = GetComponentInChildren<TweenScale>();
		m_TweenAlpha = GetComponentInChildren<TweenAlpha>();
		
		m_Panel = GetComponent<UIPanel>();
		
		BackgroundObject = transform.FindChild("BackgroundPanel").gameObject;
		
		SetAppearAnimationType( DefineEnum.PopupAnimationType.Scale2 );

		DM = DataManager.instance;

		HDTextLanguage.TextManager.instance.SetFont( mOKButtonLabel );

		// Closing goes through DeleteMethod so the ten child effects are switched off before the
		// base close runs.
		DeleteDelegate = new CloseDelegate( DeleteMethod );
		OpenAfterDelegate = new OpenDelegate( OpenCelemony );

		mOKButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("AllOpenText");
	}

	public void Setting()
	{
		// Each pass calls ArtifactGamble once, so a single call to Setting performs ten draws, and
		// mAGOs must hold at least ten entries.
		for( int i=0;i<10;i++ )
		{
			DefineStruct.ArtifactDataChild ADC = DM.ArtifactGamble( DefineEnum.ArtifactGambleType.MagicStone );
		
			mAGOs[i].Setting( ADC.eType, ADC.mGrade );
		}
	}

	protected override void StartPopup()
	{
		m_Panel.sortingOrder = 2;
		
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

	private void OpenCelemony()
	{
		OpenCelomonyEndFlag = true;

		for( int i=0;i<10;i++ )
		{
			mAGOs[i].OpenCelomonyEndFlag = true;
		}
	}

	public void CompleteOpen()
	{
		CompleteCount++;

		// Counts calls, not distinct children. For example, after nine calls the label still shows
		// the all-open text, and the tenth call switches it to the okay text.
		if( CompleteCount >= 10 )
		{
			mOKButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Okay");
		}
		else
		{
			mOKButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("AllOpenText");
		}
	}

	public void ClickOkButton()
	{
		// Until ten reveals are counted, the button opens every child instead of closing. A later
		// press closes only after CompleteCount has reached 10.
		if( CompleteCount >= 10 )
		{
			CloseGamblePopup();
		}
		else
		{
			for( int i=0;i<10;i++ )
			{
				mAGOs[i].ClickTouchButton();
			}
			
			mOKButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Okay");
		}
	}

	public void CloseGamblePopup()
	{
		DeleteMethod();
	}

	void DeleteMethod()
	{
		for( int i=0;i<10;i++ )
		{
			mAGOs[i].EffectOff();
		}
		
		ClosePopup();
	}
}
