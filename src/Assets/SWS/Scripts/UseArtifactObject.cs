/*
 * Drives one artifact equipment slot, identified by its index into the data manager's slot list.
 * Open or LockSetting sets that index, and Refresh draws the slot as filled, empty but openable,
 * or locked with its wave condition and price. A click shows the installed artifact's info popup,
 * or, while the data manager's change flag is set, installs the stored chosen artifact into this
 * slot and clears the flag. Update animates an install arrow on each open slot while that flag is
 * up. Locked slots are bought with magic stones through a question popup whose confirm callback
 * opens the slot.
 */
using UnityEngine;

public class UseArtifactObject : MonoBehaviour 
{
	public UISprite mMainSprite;
	public UISprite mGradeSprite;
	//고정아이템의 오브젝트묶음
	public GameObject[] mLockObjects;
	//고정아이템일경우 필요한 n회 라벨
	public UILabel mLockLabel;
	public UILabel mCostLabel;
	public UILabel mButtonLabel;
	public UILabel mLevelLabel;
	public UIButton mMainButton;

	public GameObject InstallArrowObject;
	public UILabel InstallLabel;
	public Transform InstallArrowTrans   ;
	public TweenPosition ArrowTP;
	float MoveArrowTime;
	
	int mObjectIndex = 0;		//오브젝트 리스트의 인덱스


	public int mArtifactIndex;
	//아티팩트 타입, 등급
	public DefineEnum.ArtifactType mArtifactType;
	public DefineEnum.ArtifactGradeType mArtifactGradeType;

	DataManager DM;

	public RectEffectScript[] RectEffect;
	bool OpenCelemonyFlag = false;
	bool AnimationFlag = false;

	void Awake()
	{
		HDTextLanguage.TextManager.instance.SetFont(mLockLabel);
		HDTextLanguage.TextManager.instance.SetFont(mCostLabel);
		HDTextLanguage.TextManager.instance.SetFont(mButtonLabel);
		HDTextLanguage.TextManager.instance.SetFont(mLevelLabel);
		HDTextLanguage.TextManager.instance.SetFont(InstallLabel);

		InstallLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_install");

		DM = DataManager.instance;
	}

	//고정아이템을 소환한다.
	public void LockSetting(int Index)
	{
		//오브젝트 인덱스 세팅
		mObjectIndex = Index;
		
		//n회 전투시 라벨 세팅
		mLockLabel.text =  string.Format( HDTextLanguage.TextManager.instance.GetText("Common_WaveOpen"), CommonHeader.ArtifactSlotLockCondition[Index] );
		
		//슬롯가격 라벨 세팅
		mCostLabel.text = "x"+CommonHeader.ArtifactSlotOpenCost[Index];
		
		//버튼 라벨 세팅
		mButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Open");

		// Level and grade are hidden because a locked slot has no artifact to describe. The
		// condition and cost above come from per-slot CommonHeader arrays, so Index must be in
		// range of both.
		mLevelLabel.gameObject.SetActive(false);

		mGradeSprite.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start () 
	{
		AnimationFlag = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// AnimationFlag stops the arrow restarting every frame while the change flag stays up.
		// Refresh clears it once the change flag drops, and an install here clears it too.
		if( DM.ArtifactChangeFlag && !AnimationFlag )
		{
			if( DM.mArtifactSlotDataList[mObjectIndex].mOpenFlag )
			{
				AnimationFlag = true;
				StartArrowAnimation();
			}
		}

	}

	//해금된 아이템은 데이터 세팅필요
	public void Open( int Index )
	{
		// Index must be valid for the slot list, since Refresh indexes that list with it.
		mObjectIndex = Index;

		for( int i=0;i<mLockObjects.Length;i++ )
		{
			mLockObjects[i].SetActive(false);
		}

		Refresh();
	}

	public void Refresh()
	{
		// A slot with a type shows its sprite, grade and level, with the level looked up by type
		// and then by grade in the artifact data list.
		if( DM.mArtifactSlotDataList[mObjectIndex].eType != DefineEnum.ArtifactType.None ) //있으면
		{
			//액팩트 스프라이트, 레벨,등급 세팅
			mMainSprite.spriteName = DM.mArtifactInfoList[ DM.mArtifactSlotDataList[mObjectIndex].eType ].strArtifactSpriteName;
			mMainButton.normalSprite = mMainSprite.spriteName;

			mGradeSprite.spriteName = DM.GetArtifactGradeSpriteName( DM.mArtifactSlotDataList[mObjectIndex].mGrade );
			mGradeSprite.gameObject.SetActive(true);

			mLevelLabel.gameObject.SetActive(true);
			mLevelLabel.text = "Lv."+DM.mArtifactDataList[DM.mArtifactSlotDataList[mObjectIndex].eType].vData[DM.mArtifactSlotDataList[mObjectIndex].mGrade].mLevel;
			RectEffectChangeState();
		}
		else //없으면
		{
			//해금된 슬롯 또는 해금조건 충족
			if( DM.mArtifactSlotDataList[mObjectIndex].mOpenFlag || CommonHeader.ArtifactSlotLockCondition[mObjectIndex]<=DM.mHighRevivalWave )
			{
				mMainSprite.spriteName = "ui_relic_44";
				mMainButton.normalSprite = mMainSprite.spriteName;
				
				mGradeSprite.gameObject.SetActive(false);
				mLevelLabel.gameObject.SetActive(false);
				
			}
			//미해금
			else
			{
				LockSetting(mObjectIndex);
				mGradeSprite.gameObject.SetActive(false);
				mLevelLabel.gameObject.SetActive(false);
			}
		}

		// With no change pending, the arrow is hidden and AnimationFlag is reset, so a later
		// change can start the animation again.
		if( !DM.ArtifactChangeFlag )
		{
			InstallArrowObject.SetActive(false);
			AnimationFlag = false;
		}

	}
	
	//아이템 클릭
	public void ClickUseArtifactItem()
	{
		// Only opened slots react here; a locked slot is bought through ClickOpenBuy instead.
		if( DM.mArtifactSlotDataList[mObjectIndex].mOpenFlag == true ) //해금된 슬롯
		{
			if( DM.mArtifactSlotDataList[mObjectIndex].eType != DefineEnum.ArtifactType.None )//있으면
			{
				if( DM.ArtifactChangeFlag )
				{
					// Swap path: the previous artifact is uninstalled before the slot is
					// overwritten with the chosen type and grade, and then the new one is
					// installed.
					DM.ArtifactInstall( DM.mArtifactSlotDataList[mObjectIndex].eType, DM.mArtifactSlotDataList[mObjectIndex].mGrade, false );
					
					DM.mArtifactSlotDataList[mObjectIndex].eType = DM.ChangeChoiceArtifactType;
					DM.mArtifactSlotDataList[mObjectIndex].mGrade = DM.ChangeChoiceArtifactGradeType;
					
					DM.ArtifactInstall( DM.mArtifactSlotDataList[mObjectIndex].eType, DM.mArtifactSlotDataList[mObjectIndex].mGrade, true );
					
					DM.ArtifactPopupRefreshFlag = true;
					// Clearing the flag ends the pending change for every slot, but only this
					// slot's arrow is hidden here.
					DM.ArtifactChangeFlag = false;
					AnimationFlag = false;
					InstallArrowObject.SetActive(false);
					Refresh();

					// Ability, skill and related data are recomputed only after the slot data has
					// changed.
					DM.ArtifactAbilityAllRefresh();
                    DM.SetSkillInitialize();
                    DM.ConquerorDataUpdate();
				}
				else
				{
					// With no change pending, the info popup opens in view mode, which hides its
					// install button and skips the slot scan.
					GameObject PopupObj = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.ArtifactInfoPopup, DefineEnum.PopupAddType.Overlap);
					PopupObj.GetComponent<ArtifactInfoPopup>().Setting( DM.mArtifactSlotDataList[mObjectIndex].eType, DM.mArtifactSlotDataList[mObjectIndex].mGrade, true );	
				}
			}
			else//없으면
			{
				// An empty slot ignores clicks unless a change is pending, and it skips the
				// uninstall because nothing is installed there.
				if( DM.ArtifactChangeFlag )
				{
					DM.mArtifactSlotDataList[mObjectIndex].eType = DM.ChangeChoiceArtifactType;
					DM.mArtifactSlotDataList[mObjectIndex].mGrade = DM.ChangeChoiceArtifactGradeType;
					
					DM.ArtifactInstall( DM.mArtifactSlotDataList[mObjectIndex].eType, DM.mArtifactSlotDataList[mObjectIndex].mGrade, true );
					
					DM.ArtifactChangeFlag = false;

					DM.ArtifactPopupRefreshFlag = true;
					AnimationFlag = false;
					InstallArrowObject.SetActive(false);
					Refresh();

					DM.ArtifactAbilityAllRefresh();
                    DM.SetSkillInitialize();
                    DM.ConquerorDataUpdate();
				}
			}
		}

	}

	//해금버튼 클릭
	public void ClickOpenBuy()
	{
		// Starting a slot purchase cancels any pending artifact change.
		DM.ArtifactChangeFlag = false;

		// Only the affordability check happens here; stones are spent in CallbackOpenSlot after
		// the player confirms.
		if( CommonHeader.ArtifactSlotOpenCost[mObjectIndex] <= DataManager.instance.m_nMagicStone )
		{
			GameObject PopupObj = DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.QuestionPopup, DefineEnum.PopupAddType.Overlap);
			QuestionPopup QPopup = PopupObj.GetComponent<QuestionPopup>();
			
			QPopup.TextSetting(string.Format( HDTextLanguage.TextManager.instance.GetText("ArtifactSlotBuyText"),CommonHeader.ArtifactSlotOpenCost[mObjectIndex] ), HDTextLanguage.TextManager.instance.GetText("Popup_PackageBuyButtonText"), HDTextLanguage.TextManager.instance.GetText("Common_Close") );
			QPopup.CallbackSetting( CallbackOpenSlot, null);
		}
		else
		{
			DormeBex.PopupManager.instance.CreateToast( HDTextLanguage.TextManager.instance.GetText("MagicStoneLack") );
		}
	}

	void CallbackOpenSlot()
	{
		//해금처리
		DM.mArtifactSlotDataList[mObjectIndex].mOpenFlag = true;

		
		//재료 소모처리
		DataManager.instance.UseMagicStone( CommonHeader.ArtifactSlotOpenCost[mObjectIndex] );

		// Open hides the lock objects and redraws the slot now that it is marked open and paid
		// for.
		Open( mObjectIndex );
	}

	public void OpenCelemonny()
	{
		// Once this is set, later Refresh calls also update the corner effects through
		// RectEffectChangeState.
		OpenCelemonyFlag = true;

		if( DM.mArtifactSlotDataList[mObjectIndex].mGrade == DefineEnum.ArtifactGradeType.SS  )
		{
			RectEffect[0].gameObject.SetActive(true);
			RectEffect[1].gameObject.SetActive(true);

			RectEffect[0].PosSetting( RectEffectScript.RectEffectStartPos.TopLeft );
			RectEffect[1].PosSetting( RectEffectScript.RectEffectStartPos.BottomRight );
		}
		else
		{
			RectEffect[0].gameObject.SetActive(false);
			RectEffect[1].gameObject.SetActive(false);
		}

	}

	public void RectEffectChangeState()
	{
		// Does nothing until OpenCelemonny has run, and after that it repeats OpenCelemonny's SS
		// grade check.
		if( !OpenCelemonyFlag )
		{
			return;
		}

		if( DM.mArtifactSlotDataList[mObjectIndex].mGrade == DefineEnum.ArtifactGradeType.SS  )
		{
			RectEffect[0].gameObject.SetActive(true);
			RectEffect[1].gameObject.SetActive(true);
			
			RectEffect[0].PosSetting( RectEffectScript.RectEffectStartPos.TopLeft );
			RectEffect[1].PosSetting( RectEffectScript.RectEffectStartPos.BottomRight );
		}
		else
		{
			RectEffect[0].gameObject.SetActive(false);
			RectEffect[1].gameObject.SetActive(false);
		}
		
	}

	public void RectEffectOff()
	{
		RectEffect[0].gameObject.SetActive(false);
		RectEffect[1].gameObject.SetActive(false);
	}

	public void StartArrowAnimation()
	{
		InstallArrowObject.SetActive(true);
		// PlayForward is followed by ResetToBeginning, so the tween starts again from its
		// beginning each time the arrow is shown.
		ArrowTP.PlayForward();
		ArrowTP.ResetToBeginning();
	}
}
