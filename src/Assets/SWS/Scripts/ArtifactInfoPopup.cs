/*
 * Shows one artifact's sprite, grade, level, name and ability, and outside view mode offers to
 * install it. Outside view mode, Setting also records the chosen type and grade on the data
 * manager. It then scans the open slots for one already holding the same type, and a match shows
 * an overlap notice. ClickChangeButton either swaps that slot to the chosen grade at once, or
 * raises the data manager's change flag so that a slot object performs the install on its next
 * click. OpeningMethod starts the SS corner effects for unlocked artifacts.
 */
using UnityEngine;

public class ArtifactInfoPopup : DormeBex.PopupBase 
{
	public GameObject OvelapPopObject;

	public UISprite mMainSprite;
	public UISprite mGradeSprite;
	public UILabel mLevelLabel;
	public UILabel mNameLabel;
	public UILabel mAbilityLabel;
	public UILabel mChangeButtonLabel;
	public UILabel mOverlapLabel;

	public GameObject mChangeButtonObject;

	DataManager DM;
	DefineStruct.ArtifactDataChild mADC;
	DefineStruct.ArtifactGradeInfo mAGI;

	DefineStruct.UseArtifactData UAD;

	public RectEffectScript[] SSRectEffect;

	bool mUsed = false;

	/// <summary>
	/// Full white with alpha 25/255, about 10 percent opacity, applied to the sprite of a locked
	/// artifact.
	/// </summary>
	Color ImpossibleColor = new Color(1,1,1,25/255f);

	DefineEnum.ArtifactType mAType;
	DefineEnum.ArtifactGradeType mGType;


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
		
		HDTextLanguage.TextManager.instance.SetFont( mLevelLabel );
		HDTextLanguage.TextManager.instance.SetFont( mNameLabel );
		HDTextLanguage.TextManager.instance.SetFont( mAbilityLabel );
		HDTextLanguage.TextManager.instance.SetFont( mChangeButtonLabel );
		HDTextLanguage.TextManager.instance.SetFont( mOverlapLabel );
		
		OpenAfterDelegate = new OpenDelegate( OpeningMethod );

	}

	//아티팩트 정보를 창에 세팅함.
	public void Setting( DefineEnum.ArtifactType aType, DefineEnum.ArtifactGradeType gType, bool view = false )
	{
		mADC = DM.mArtifactDataList[ aType ].vData[ gType ];
		mAGI = DM.mArtifactInfoList[ aType ];
		int useIndex = 0;

		mAType = aType;
		mGType = gType;

		//스프라이트 등록
		mMainSprite.spriteName = mAGI.strArtifactSpriteName;
		mGradeSprite.spriteName = DM.GetArtifactGradeSpriteName( gType );
		
		//레벨등록
		mLevelLabel.text = "Lv." + mADC.mLevel;
		
		//이름 등록
		mNameLabel.text = HDTextLanguage.TextManager.instance.GetText( mAGI.strArtifactName );

		mChangeButtonLabel.text = HDTextLanguage.TextManager.instance.GetText( "Common_install" );
		//변경 버튼 표시
		mChangeButtonObject.SetActive( !view );

		//보기모드의 진행유무
		if( !view )
		{
			//바뀔 아티팩트 등급, 타입 저장
			DM.ChangeChoiceArtifactType = aType;
			DM.ChangeChoiceArtifactGradeType = gType;
			
			//착용중인지
			for( int i=0;i<DM.mArtifactSlotDataList.Count; i++ )
			{
				UAD = DM.mArtifactSlotDataList[i];
				if( UAD.mOpenFlag )
				{
					//착용중이면
					if( UAD.eType == aType )
					{
						mUsed = true;
						useIndex = i;
						break;
					}
				}
			}
			
			//착용중
			if( mUsed )
			{
				OvelapPopObject.SetActive(true);
				// The template receives the localized artifact name, the installed grade and the
				// new grade, both grades given as enum names.
				mOverlapLabel.text = string.Format( HDTextLanguage.TextManager.instance.GetText("ArtifactChangeText"), HDTextLanguage.TextManager.instance.GetText( mAGI.strArtifactName ), UAD.mGrade.ToString(), gType.ToString() );
			}
			//착용중이아님
			else
			{
				OvelapPopObject.SetActive(false);
			}
		}

		//잠겨있다면
		if( !mADC.mOpenFlag )
		{
			mMainSprite.color = ImpossibleColor;
			mLevelLabel.gameObject.SetActive(false);
			mAbilityLabel.text = HDTextLanguage.TextManager.instance.GetText( mAGI.strArtifactComment );
		}
		//해금되있다면
		else
		{
			// The arguments are grouped as in the gamble popup: start value plus truncated
			// ability, truncated ability alone, or the raw ability value.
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

	public void ClickChangeButton()
	{
		if( mUsed )
		{
			// The old entry is uninstalled before UAD is overwritten, because its type and grade
			// are gone afterwards. The new entry is installed after the overwrite.
			DM.ArtifactInstall( UAD.eType, UAD.mGrade, false );
			
			
			UAD.eType = DM.ChangeChoiceArtifactType;
			UAD.mGrade = DM.ChangeChoiceArtifactGradeType;
			
			DM.ArtifactInstall( UAD.eType, UAD.mGrade, true );

			DM.ArtifactPopupRefreshFlag = true;

			// After the swap, ability, skill and related data are recomputed in the same order the
			// slot object uses after its own install.
			DM.ArtifactAbilityAllRefresh();

            DM.SetSkillInitialize();
            DM.ConquerorDataUpdate();
          

            SSRectEffect[0].gameObject.SetActive(false);
            SSRectEffect[1].gameObject.SetActive(false);
        
		}
		else
		{
			SSRectEffect[0].gameObject.SetActive(false);
			SSRectEffect[1].gameObject.SetActive(false);

			
			
			// No slot is chosen yet. The flag makes each open slot object start its install arrow
			// in Update, and the next slot click installs the stored choice.
			DM.ArtifactChangeFlag = true;
		}

		ClosePopup();
	
	}

	public void CloseArtifactPopup()
	{
		SSRectEffect[0].gameObject.SetActive(false);
		SSRectEffect[1].gameObject.SetActive(false);
		ClosePopup();
	}

	void OpeningMethod()
	{
		// Corner effects are handled only for an unlocked artifact. SS grade starts them, any
		// other grade hides them, and a locked artifact leaves them as they are.
		if( mADC.mOpenFlag )
		{
			if( mGType == DefineEnum.ArtifactGradeType.SS  )
			{
				SSRectEffect[0].PosSetting( RectEffectScript.RectEffectStartPos.TopLeft );
				SSRectEffect[1].PosSetting( RectEffectScript.RectEffectStartPos.BottomRight );
			}
			else
			{
				SSRectEffect[0].gameObject.SetActive(false);
				SSRectEffect[1].gameObject.SetActive(false);
			}
		}

	}
}
