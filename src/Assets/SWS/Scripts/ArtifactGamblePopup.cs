/*
 * Shows one artifact drawn from a gamble as a box that the player taps open, then reveals its
 * sprite, grade, name and ability text. Setting reads the artifact's per-grade record and
 * type-wide info from the data manager and fills the labels. After opening, OpenCelemony unlocks
 * the tap, and ClickTouchButton plays the open effect and timestamps it. UpdatePopup performs the
 * reveal 0.3 seconds later. ClickMoreButton spends magic stones on another draw, re-runs Setting
 * and restores the closed-box state, so the same tap-and-reveal cycle repeats.
 */
using UnityEngine;

public class ArtifactGamblePopup : DormeBex.PopupBase 
{
	public UISprite mMainSprite;
	public UISprite mGradeSprite;
	public UILabel mNameLabel;
	public UILabel mAbilityLabel;
	public UILabel mOKButtonLabel;
	public UILabel mTouchButtonLabel;
	public GameObject mChangeButtonObject;
	public ParticleSystem OpenEffect;
	public GameObject TouchButtonObject;
	public GameObject BoxObject;
	public RectEffectScript[] SSRectEffect;


	public UILabel MoreLabel;
	public UILabel BlackGoldLabel;
	public GameObject MoreButton;
	public GameObject BlackGoldButton;
	public UILabel MoreBuySaleLabel;

	public GameObject LevelUpObject;
	public UILabel LevelUpLabel;

	DataManager DM;
	DefineStruct.ArtifactDataChild mADC;
	DefineStruct.ArtifactGradeInfo mAGI;
	bool OpenCelomonyEndFlag = false;

	float OpenTime = 0;
	bool OpenFlag = false;

	bool mBlackGold = false;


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


		HDTextLanguage.TextManager.instance.SetFont( mNameLabel );
		HDTextLanguage.TextManager.instance.SetFont( mAbilityLabel );
		HDTextLanguage.TextManager.instance.SetFont( mOKButtonLabel );
		HDTextLanguage.TextManager.instance.SetFont( mTouchButtonLabel );
		HDTextLanguage.TextManager.instance.SetFont( MoreLabel );
		HDTextLanguage.TextManager.instance.SetFont( BlackGoldLabel );
		HDTextLanguage.TextManager.instance.SetFont( MoreBuySaleLabel );
		HDTextLanguage.TextManager.instance.SetFont( LevelUpLabel );

		DeleteDelegate = new CloseDelegate( DeleteMethod );
		OpenAfterDelegate = new OpenDelegate( OpenCelemony );

		BlackGoldLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Okay");
		mOKButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Okay");
		MoreLabel.text = HDTextLanguage.TextManager.instance.GetText("ArtifactMoreBuyText");
		mTouchButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("TouchMeText");
		MoreBuySaleLabel.text = HDTextLanguage.TextManager.instance.GetText("ArtifactSaleText");
		LevelUpLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_LevelUp");
		
	}

	//뽑아낸 아티팩트의 정보를 이용하여 세팅함.
	public void Setting( DefineEnum.ArtifactType aType, DefineEnum.ArtifactGradeType gType, bool isBlackGold = false )
	{
		// mADC is the per-grade record, whose level and grade are read later in UpdatePopup. mAGI
		// is the type-wide info holding the sprite, the name key and the comment keys.
		mADC = DM.mArtifactDataList[ aType ].vData[ gType ];
		mAGI = DM.mArtifactInfoList[ aType ];
		
		//스프라이트 등록
		mMainSprite.spriteName = mAGI.strArtifactSpriteName;
		mGradeSprite.spriteName = DM.GetArtifactGradeSpriteName( gType );
		
		//이름 등록
		mNameLabel.text = HDTextLanguage.TextManager.instance.GetText( mAGI.strArtifactName );
		
		//설명 등록
		switch( aType )
		{
		case DefineEnum.ArtifactType.NormalMonsterAttackDown:
		case DefineEnum.ArtifactType.NormalMonsterHpDown:
		case DefineEnum.ArtifactType.NormalMonsterMoveSpeedDown:
		case DefineEnum.ArtifactType.BossMonsterAttackDown:
		case DefineEnum.ArtifactType.BossMonsterHpDown:
		case DefineEnum.ArtifactType.BossMonsterMoveSpeedDown:
		case DefineEnum.ArtifactType.GoldGetUp:

			mAbilityLabel.text = string.Format( HDTextLanguage.TextManager.instance.GetText( mAGI.strArtifactPlusComment ),  mAGI.vData[gType].mStartValue, (int)DM.ArtifactAbilityInfo( aType, gType ) );
			break;
		case DefineEnum.ArtifactType.NormalAttackUp:
		case DefineEnum.ArtifactType.FairyAttackUp:
		case DefineEnum.ArtifactType.FairyHealUp:
		case DefineEnum.ArtifactType.NormalDefUp:
		case DefineEnum.ArtifactType.NormalHpUp:
			mAbilityLabel.text = string.Format( HDTextLanguage.TextManager.instance.GetText( mAGI.strArtifactPlusComment ),  (int)DM.ArtifactAbilityInfo( aType, gType ) );
			break;
		default:
			mAbilityLabel.text = string.Format( HDTextLanguage.TextManager.instance.GetText( mAGI.strArtifactPlusComment ),  DM.ArtifactAbilityInfo( aType, gType ) );
			break;
		}

		// Kept for the reveal in UpdatePopup, which shows only the black gold button when this is
		// true and the change and more buttons otherwise.
		mBlackGold = isBlackGold;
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
		// realtimeSinceStartup keeps the 0.3 second wait independent of Time.timeScale. For
		// example, a tap at 10.0 reveals on the first frame after 10.3. Clearing OpenFlag at the
		// end makes the reveal run once per tap.
		if( OpenFlag && (Time.realtimeSinceStartup - OpenTime) > 0.3f )
		{
			mNameLabel.gameObject.SetActive(true);
			mAbilityLabel.gameObject.SetActive(true);

			// A level above 1 shows the level-up marker, and a level of 1 or less hides it.
			if( mADC.mLevel > 1  )
			{
				LevelUpObject.SetActive(true);
			}
			else
			{
				LevelUpObject.SetActive(false);
			}

			if( mBlackGold )
			{
				BlackGoldButton.SetActive(true);
				mChangeButtonObject.SetActive(false);
				MoreButton.SetActive(false);
			}
			else
			{
				mChangeButtonObject.SetActive(true);
				MoreButton.SetActive(true);
				BlackGoldButton.SetActive(false);
			}
			mMainSprite.gameObject.SetActive(true);
			// Only SS grade starts the two corner effects, one from each opposite corner; any
			// other grade hides both.
			if( mADC.mGrade == DefineEnum.ArtifactGradeType.SS )
			{
				SSRectEffect[0].PosSetting( RectEffectScript.RectEffectStartPos.TopLeft );
				SSRectEffect[1].PosSetting( RectEffectScript.RectEffectStartPos.BottomRight );
			}
			else
			{
				SSRectEffect[0].gameObject.SetActive(false);
				SSRectEffect[1].gameObject.SetActive(false);
			}


			BoxObject.SetActive(false);
			mTouchButtonLabel.gameObject.SetActive(false);
			TouchButtonObject.SetActive(false);

			OpenFlag = false;

		}
	}
	
	protected override void LateUpdatePopup()
	{
		
	}

	public void CloseGamblePopup()
	{
		DeleteMethod();
	}
	
	void DeleteMethod()
	{
		// Both corner effects are deactivated before ClosePopup so they are off when the popup
		// closes.
		SSRectEffect[0].gameObject.SetActive(false);
		SSRectEffect[1].gameObject.SetActive(false);

		ClosePopup();
	}

	void OpenCelemony()
	{
		OpenCelomonyEndFlag = true;
	}

	public void ClickTouchButton()
	{
		//열기를 완료했을 때만 작동한다.
		if( !OpenCelomonyEndFlag )
		{
			return;
		}

		//한번만 클릭할 수 있다.
		if( OpenFlag )
		{
			return;
		}

		// The timestamp is compared in UpdatePopup. Stop before Play restarts the particle system
		// from its beginning on every tap.
		OpenTime = Time.realtimeSinceStartup;

		OpenEffect.gameObject.SetActive(true);
		OpenEffect.Stop();
		OpenEffect.Play();

		OpenFlag = true;
	}

	public void ClickMoreButton()
	{
		// The check needs the cost to be at most the current magic stone count, so an equal amount
		// is enough.
		if( CommonHeader.ArtifactBuySaleCost <= DataManager.instance.m_nMagicStone )
		{
			DataManager.instance.UseMagicStone( CommonHeader.ArtifactBuySaleCost );
			DataManager.instance.ArtifactSaleFlag = true;
			DataManager.instance.ArtifactSaleTime = 0;

			DefineStruct.ArtifactDataChild ADC = DM.ArtifactGamble( DefineEnum.ArtifactGambleType.MagicStone );

			// Setting is called without isBlackGold, so the default false makes the next reveal
			// show the change and more buttons.
			Setting( ADC.eType, ADC.mGrade );

			// Raised after the new draw so code watching this flag picks up the change, and the
			// save follows the stone spend and the draw.
			DataManager.instance.ArtifactPopupRefreshFlag = true;
			DataManager.instance.SaveDataFile();

			// Returns the popup to its closed-box state. OpenFlag is already false from the last
			// reveal and OpenCelomonyEndFlag stays true, so the next tap opens straight away.
			mNameLabel.gameObject.SetActive(false);
			mAbilityLabel.gameObject.SetActive(false);
			mChangeButtonObject.SetActive(false);
			mMainSprite.gameObject.SetActive(false);
			MoreButton.SetActive(false);
			BoxObject.SetActive(true);
			mTouchButtonLabel.gameObject.SetActive(true);
			TouchButtonObject.SetActive(true);
		}
		else
		{
			DormeBex.PopupManager.instance.CreateToast( HDTextLanguage.TextManager.instance.GetText("MagicStoneLack") );
		}
	}
}
