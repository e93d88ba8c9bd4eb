/*
 * Shows one conqueror entry in the revival list (portrait, level, ability text and the unlock,
 * level-up and evolution buttons) and handles taps on those buttons. Init binds the cell to a
 * ConquerorType, caches its data and info records from DataManager, sets fonts and fixed texts,
 * then calls InformationRefresh, which rebuilds the whole view from current state. UpdateData lets
 * the list manager re-run that refresh. The click handlers spend ConquerorPoint through
 * DataManager and then ask ListManager to refresh every registered cell, because a change in
 * points can change which buttons are payable in other cells too.
 */
using UnityEngine;
using DefineEnum;
using DefineStruct;
using DormeBex;

public class RevivalCellObject : CellBase {

	public UISprite CharacterSprite;
	public UILabel NameLabel;
	public UILabel AbilityLabel;
    public UILabel CommentLabel;
    public UILabel LevelLabel;
    public UILabel BuyButtonLabel;
    public UILabel EvolutionButtonLabel;
	public UILabel UnlockConditionLabel;
	public UILabel UnlockPointLabel;
	public UILabel UnlockButtonTextLabel;
	public GameObject UnlockSprite;
	public UILabel PointLabel;
	public GameObject BuyButton;
	public GameObject EvolutionButton;
	public GameObject UnlockButton;

	/// <summary>
	/// Set by Init. mData is looked up by the enum value as key, but mInfo is read from a list by
	/// its integer value, so that list's order must follow the enum order.
	/// </summary>
	public ConquerorType mType;
	public ConquerorData mData;
	public ConquerorInfo mInfo;

	/// <summary>
	/// Each sprite and button pair is tinted together: the code writes the sprite colour and then
	/// copies it into all four button state colours, so hover or press does not bring back a
	/// different tint.
	/// </summary>
	public UISprite EvolutionButtonSprite;
	public UIButton EvolutionButtonOBject;

	public UISprite UnlockButtonSprite;
	public UIButton UnlockButtonObject;

	public UISprite UpgradeButtonSprite;
	public UIButton UpgradeButtonObject;

    /// <summary>
    /// Assigned in Awake and used by InformationRefresh and all click handlers.
    /// </summary>
    DataManager DM;

    /// <summary>
    /// Reused for every ability text; each build clears it first with Remove(0, Length).
    /// </summary>
    System.Text.StringBuilder sb;

    string lv = "Lv.{0}";

    /// <summary>
    /// The locked portrait takes the type value plus one, and the opened portrait adds the
    /// evolution level plus one. For type value 2 at evolution 0, both give "3-1", so a locked
    /// conqueror shows its first-stage image with only a darker tint.
    /// </summary>
    string ImageNameNotOpen = "{0}-1";
	string ImageNameOpen = "{0}-{1}";
	
	void Awake(){
		DM = DataManager.instance;
        sb = new System.Text.StringBuilder();
	}

    /// <summary>
    /// Must be called once before the cell is shown or refreshed, since every later method reads
    /// mType, mData and mInfo.
    /// </summary>
    public void Init(ConquerorType eType)
    {
		mType = eType;
		mData = DataManager.instance.m_vConquerorDataList[eType];
		mInfo = DataManager.instance.m_vConquerorInfoList[(int)eType];

        //텍스트 폰트 셋팅 
        HDTextLanguage.TextManager.instance.SetFont (NameLabel);
        HDTextLanguage.TextManager.instance.SetFont (AbilityLabel);
        HDTextLanguage.TextManager.instance.SetFont (CommentLabel);
        HDTextLanguage.TextManager.instance.SetFont (LevelLabel);
        HDTextLanguage.TextManager.instance.SetFont (BuyButtonLabel);
        HDTextLanguage.TextManager.instance.SetFont (EvolutionButtonLabel);
		HDTextLanguage.TextManager.instance.SetFont (UnlockPointLabel);
		HDTextLanguage.TextManager.instance.SetFont (UnlockConditionLabel);
		HDTextLanguage.TextManager.instance.SetFont (UnlockButtonTextLabel);
		HDTextLanguage.TextManager.instance.SetFont (PointLabel);

        //텍스트 문구 셋팅 

        NameLabel.text = HDTextLanguage.TextManager.instance.GetText (mInfo.strConquerorName);
        CommentLabel.text = HDTextLanguage.TextManager.instance.GetText (mInfo.strConquerorText);
        EvolutionButtonLabel.text = HDTextLanguage.TextManager.instance.GetText ("EvolutionTitleText");
        // This label can later be replaced by InformationRefresh with the complete text when no
        // further level-up is possible.
        BuyButtonLabel.text = HDTextLanguage.TextManager.instance.GetText ("Common_LevelUp");


        InformationRefresh();
    }

	/// <summary>
	/// 정보를 갱신합니다..
	/// </summary>
	void InformationRefresh(){
		// The opened branch shows level, level-up and evolution controls; the locked branch shows
		// only the unlock button and its condition or price.
		if (DataManager.instance.GetConquerorisOpened (mType)) {
			CharacterSprite.color = new Color (1, 1, 1);
			LevelLabel.text = string.Format (lv, mData.nConquerorNowLevel);
			UnlockButton.SetActive (false);
			BuyButton.SetActive (true);
			EvolutionButton.SetActive (true);

			CharacterSprite.color = new Color (1, 1, 1);
			CharacterSprite.spriteName = string.Format (ImageNameOpen, (int)mData.eConquerorType + 1, mData.nConquerorEvolutionLevel+1);

			// At maximum evolution the evolution button is greyed and relabelled. The button stays
			// active, and ClickEvolutionButton answers a tap with a toast.
			if (mData.nConquerorEvolutionLevel == CommonHeader.ConquerorEvolutionLevelMax) {
				EvolutionButtonLabel.text = HDTextLanguage.TextManager.instance.GetText ("EvolutionMaxText");
				EvolutionButtonSprite.color = new Color (54f / 255f, 54f / 255f, 54f / 255f);
				EvolutionButtonOBject.defaultColor = EvolutionButtonSprite.color;
				EvolutionButtonOBject.hover = EvolutionButtonSprite.color;
				EvolutionButtonOBject.pressed = EvolutionButtonSprite.color;
				EvolutionButtonOBject.disabledColor = EvolutionButtonSprite.color;
			} 

			// True while one more level can be bought; otherwise the else branch shows the
			// complete text and the current ability without a next-level preview.
			if (DM.GetConquerorUpgradePossible (mType, 1)) {
				BuyButtonLabel.text = HDTextLanguage.TextManager.instance.GetText ("Common_LevelUp");
				PointLabel.text = string.Format (CommonHeader.GoldFormat, DM.GetConquerorUpgradeCost (mType));

				// The tint only signals whether the player can pay. The button stays clickable,
				// and ClickUpgradeButton checks the points again before spending.
				if (DM.ConquerorPoint >= DM.GetConquerorUpgradeCost (mType)) {
					UpgradeButtonSprite.color = new Color (255f / 255f, 255f / 255f, 255f / 255f);
					UpgradeButtonObject.defaultColor = UpgradeButtonSprite.color;
					UpgradeButtonObject.hover = UpgradeButtonSprite.color;
					UpgradeButtonObject.pressed = UpgradeButtonSprite.color;
					UpgradeButtonObject.disabledColor = UpgradeButtonSprite.color;
				} else {
					UpgradeButtonSprite.color = new Color (54f / 255f, 54f / 255f, 54f / 255f);
					UpgradeButtonObject.defaultColor = UpgradeButtonSprite.color;
					UpgradeButtonObject.hover = UpgradeButtonSprite.color;
					UpgradeButtonObject.pressed = UpgradeButtonSprite.color;
					UpgradeButtonObject.disabledColor = UpgradeButtonSprite.color;
				}

				// Evolution level 0 shows plain values. Higher levels append the evolution
				// multiplier after each value as an orange-red "(xN)" suffix.
				if (mData.nConquerorEvolutionLevel == 0) {
                    sb.Remove(0, sb.Length);
					// The text uses NGUI colour tags: [FFFFFF] starts the white current value, [-]
					// closes a colour, and after a newline the [FBB442] part with an arrow shows
					// the next level. Alchemist passes the ability value as returned, while the
					// default case casts it to int, so 12.7 shows as 12. Priest and Paladin
					// instead read a fixed table by evolution level and show no next-level line.
					switch (mType) {
					case ConquerorType.Alchemist:
                        sb.Append("[FFFFFF]");
                        sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText(mInfo.strConquerorAbilityText), DM.GetConquerorUIAbility(mType, mData.nConquerorNowLevel)));
                        sb.Append("[-]\n[FBB442]→");
                        sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText(mInfo.strConquerorAbilityText), DM.GetConquerorUIAbility(mType, mData.nConquerorNowLevel + 1)));
                        sb.Append("[-]");
						break;
					case ConquerorType.Priest:
                        sb.Append("[FFFFFF]");
                        sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText(mInfo.strConquerorAbilityText), CommonHeader.ConquerorPriestEvolutionAbility[mData.nConquerorEvolutionLevel]));
                        sb.Append("[-]");
						break;
					case ConquerorType.Paladin:
                        sb.Append("[FFFFFF]");
                        sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText(mInfo.strConquerorAbilityText), CommonHeader.ConquerorPaladinEvolutionAbility[mData.nConquerorEvolutionLevel]));
                        sb.Append("[-]");
						break;
					default:
                        sb.Append("[FFFFFF]");
                        sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText(mInfo.strConquerorAbilityText), (int)DM.GetConquerorUIAbility(mType, mData.nConquerorNowLevel)));
                        sb.Append("[-]\n[FBB442]→");
                        sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText(mInfo.strConquerorAbilityText), (int)DM.GetConquerorUIAbility(mType, mData.nConquerorNowLevel + 1)));
                        sb.Append("[-]");
						break;
					}
					AbilityLabel.text = sb.ToString();
				} else {
                    // Same layout as the evolution-0 case, plus the multiplier taken from
                    // GetConquerorEvolutionAbility for the current evolution level.
                    sb.Remove(0, sb.Length);
					switch (mType) {
					case ConquerorType.Alchemist:
                        sb.Append("[FFFFFF]");
                        sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText(mInfo.strConquerorAbilityText), DM.GetConquerorUIAbility(mType, mData.nConquerorNowLevel)));
                        sb.Append("[-][f7410d](x");
                        sb.Append(DM.GetConquerorEvolutionAbility(mType, mData.nConquerorEvolutionLevel));
                        sb.Append(")[-]\n[FBB442]→");
                        sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText(mInfo.strConquerorAbilityText), DM.GetConquerorUIAbility(mType, mData.nConquerorNowLevel + 1)));
                        sb.Append("[-][f7410d](x");
                        sb.Append(DM.GetConquerorEvolutionAbility(mType, mData.nConquerorEvolutionLevel));
                        sb.Append(")[-]");
						break;
					case ConquerorType.Priest:
                        sb.Append("[FFFFFF]");
                        sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText(mInfo.strConquerorAbilityText), CommonHeader.ConquerorPriestEvolutionAbility[mData.nConquerorEvolutionLevel]));
                        sb.Append("[-]");
						break;
					case ConquerorType.Paladin:
                        sb.Append("[FFFFFF]");
                        sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText(mInfo.strConquerorAbilityText), CommonHeader.ConquerorPaladinEvolutionAbility[mData.nConquerorEvolutionLevel]));
                        sb.Append("[-]");
						break;
					default:
                        sb.Append("[FFFFFF]");
                        sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText(mInfo.strConquerorAbilityText), (int)DM.GetConquerorUIAbility(mType, mData.nConquerorNowLevel)));
                        sb.Append("[-][f7410d](x");
                        sb.Append(DM.GetConquerorEvolutionAbility(mType, mData.nConquerorEvolutionLevel));
                        sb.Append(")[-]\n[FBB442]→");
                        sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText(mInfo.strConquerorAbilityText), (int)DM.GetConquerorUIAbility(mType, mData.nConquerorNowLevel + 1)));
                        sb.Append("[-][f7410d](x");
                        sb.Append(DM.GetConquerorEvolutionAbility(mType, mData.nConquerorEvolutionLevel));
                        sb.Append(")[-]");
						break;
					}
					AbilityLabel.text = sb.ToString();
				}
			} else {
				// Maxed level: only the current value (with its multiplier for the level-based
				// types) is shown, and the level-up button is greyed below.
				BuyButtonLabel.text = HDTextLanguage.TextManager.instance.GetText ("Common_Complete");
                sb.Remove(0, sb.Length);

                switch (mType) { 
                case ConquerorType.Priest: 
                    sb.Append("[FFFFFF]"); 
                    sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText(mInfo.strConquerorAbilityText), CommonHeader.ConquerorPriestEvolutionAbility[mData.nConquerorEvolutionLevel])); 
                    sb.Append("[-]"); 
                    break; 
                case ConquerorType.Paladin: 
                    sb.Append("[FFFFFF]"); 
                    sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText(mInfo.strConquerorAbilityText), CommonHeader.ConquerorPaladinEvolutionAbility[mData.nConquerorEvolutionLevel])); 
                    sb.Append("[-]"); 
                    break; 
                case ConquerorType.Alchemist: 
                    sb.Append("[FFFFFF]"); 
                    sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText(mInfo.strConquerorAbilityText), DM.GetConquerorUIAbility(mType, mData.nConquerorNowLevel))); 
                    sb.Append("[-][f7410d](x"); 
                    sb.Append(DM.GetConquerorEvolutionAbility(mType, mData.nConquerorEvolutionLevel)); 
                    sb.Append(")[-]"); 
                    break; 
                default: 
                    sb.Append("[FFFFFF]"); 
                    sb.Append(string.Format(HDTextLanguage.TextManager.instance.GetText(mInfo.strConquerorAbilityText), (int)DM.GetConquerorUIAbility(mType, mData.nConquerorNowLevel))); 
                    sb.Append("[-][f7410d](x"); 
                    sb.Append(DM.GetConquerorEvolutionAbility(mType, mData.nConquerorEvolutionLevel)); 
                    sb.Append(")[-]"); 
                    break; 
                } 

                AbilityLabel.text = sb.ToString();

				UpgradeButtonSprite.color = new Color (54f / 255f, 54f / 255f, 54f / 255f);
				UpgradeButtonObject.defaultColor = UpgradeButtonSprite.color;
				UpgradeButtonObject.hover = UpgradeButtonSprite.color;
				UpgradeButtonObject.pressed = UpgradeButtonSprite.color;
				UpgradeButtonObject.disabledColor = UpgradeButtonSprite.color;
			}
		} else {
            // Locked: no level text, and only the unlock button is active.
            LevelLabel.text = string.Empty;
			UnlockButton.SetActive (true);
			BuyButton.SetActive (false);
			EvolutionButton.SetActive (false);

			CharacterSprite.spriteName = string.Format (ImageNameNotOpen, (int)mData.eConquerorType + 1);
			CharacterSprite.color = new Color (70f / 255f, 70f / 255f, 70f / 255f);

			// The unlock button starts grey and is whitened further down only when a price is
			// shown and the player can pay it.
			UnlockButtonSprite.color = new Color (54f / 255f, 54f / 255f, 54f / 255f);
			UnlockButtonObject.defaultColor = UnlockButtonSprite.color;
			UnlockButtonObject.hover = UnlockButtonSprite.color;
			UnlockButtonObject.pressed = UnlockButtonSprite.color;
			UnlockButtonObject.disabledColor = UnlockButtonSprite.color;

			// An unlock index of -1 means no prerequisite. Otherwise the conqueror at that index
			// must reach nConquerorUnlockLevel. For example, with index 3, a required level of 10
			// and that conqueror at level 7, the condition text is shown instead of the price.
			if (mInfo.nConquerorUnlockIndex != -1 && DM.GetConquerorLevel ((ConquerorType)mInfo.nConquerorUnlockIndex) < mInfo.nConquerorUnlockLevel) {

				UnlockConditionLabel.text = string.Format (HDTextLanguage.TextManager.instance.GetText ("SubHeroOpenConditionText"), HDTextLanguage.TextManager.instance.GetText (DM.GetConquerorInfo ((ConquerorType)mInfo.nConquerorUnlockIndex).strConquerorName), mInfo.nConquerorUnlockLevel);
				UnlockConditionLabel.gameObject.SetActive (true);
				UnlockSprite.SetActive (false);
				UnlockButtonTextLabel.gameObject.SetActive (false);
				UnlockPointLabel.gameObject.SetActive (false);

			} else {
				// UnlockPointLabel receives the localized button text and UnlockButtonTextLabel
				// receives the formatted price.
				UnlockPointLabel.text = HDTextLanguage.TextManager.instance.GetText ("Popup_PackageBuyButtonText");
				UnlockButtonTextLabel.text = string.Format(CommonHeader.GoldFormat,mInfo.nConquerorUnlockPoint);

				UnlockSprite.SetActive (true);
				UnlockButtonTextLabel.gameObject.SetActive (true);
				UnlockPointLabel.gameObject.SetActive (true);
				UnlockConditionLabel.gameObject.SetActive (false);

				if (DM.ConquerorPoint >= mInfo.nConquerorUnlockPoint) {
					UnlockButtonSprite.color = new Color (255f / 255f, 255f / 255f, 255f / 255f);
					UnlockButtonObject.defaultColor = UnlockButtonSprite.color;
					UnlockButtonObject.hover = UnlockButtonSprite.color;
					UnlockButtonObject.pressed = UnlockButtonSprite.color;
					UnlockButtonObject.disabledColor = UnlockButtonSprite.color;
				} 
			}

			// A locked conqueror previews its level-1 ability.
			AbilityLabel.text = string.Format (HDTextLanguage.TextManager.instance.GetText (mInfo.strConquerorAbilityText), DM.GetConquerorUIAbility(mType,1));
		}
	}

	/// <summary>
	/// Called by ListManager for every registered cell. Only ConquerorRefresh redraws; RankRefresh
	/// is accepted and ignored.
	/// </summary>
	public override void UpdateData(int refreshType){
		switch (refreshType) {
		case (int)ViewRefreshType.ConquerorRefresh:
			InformationRefresh();
			break;
		case (int)ViewRefreshType.RankRefresh:
			break;
		}
	}
	#region //버튼 메서드
	/// <summary>
	/// 진화 버튼을 클릭했을 때 실행하는 메서드입니다.
	/// </summary>
	public void ClickEvolutionButton(){
		// Uses the same maximum check as InformationRefresh, so a greyed button gives a toast
		// instead of opening the popup.
		if(mData.nConquerorEvolutionLevel == CommonHeader.ConquerorEvolutionLevelMax){
			PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("EvolutionMaxText"));
		}else{
			GameObject go = PopupManager.instance.CreatePopup(PopupType.EvolutionPopup, PopupAddType.Overlap);
            go.GetComponent<EvolutionPopup>().Setting(mType);
		}
	}
	/// <summary>
	/// 업그레이드 버튼을 클릭했을 때 실행하는 메서드입니다.
	/// </summary>
	public void ClickUpgradeButton(){
		// Checks again that a level can be bought and that the points cover the cost, then plays
		// the effect, spends the points, raises the level by one and refreshes all conqueror
		// cells. The label updates after that depend on whether another level remains.
		if (DM.GetConquerorUpgradePossible (mType, 1)) {
			if (DM.ConquerorPoint >= DM.GetConquerorUpgradeCost (mType)) {
				EffectManager.instance.UIEffect(EffectType.CharacterUpgradeEffect,CharacterSprite.transform);
				DM.useConquerorPoint (DM.GetConquerorUpgradeCost (mType));
				DM.ConquerorUpgrade (mType, 1);
				// Refreshes every cell registered under ConquerorRefresh, not only this one, since
				// the lower point total can change which cells show as payable.
				ListManager.GetInstance().UpgradeAllCell(ListViewType.ConquerorRefresh);

				if (DM.GetConquerorUpgradePossible (mType, 1)) {
					PointLabel.text = string.Format (CommonHeader.GoldFormat, DM.GetConquerorUpgradeCost (mType));
					LevelLabel.text = string.Format (lv, mData.nConquerorNowLevel);
				} else {
					LevelLabel.text = string.Format (lv, mData.nConquerorNowLevel);
					BuyButtonLabel.text = HDTextLanguage.TextManager.instance.GetText ("Common_Complete");
					Debug.Log ("업그레이드 완료");
				}
			} else {
				PopupManager.instance.CreateToast (HDTextLanguage.TextManager.instance.GetText ("Common_ConquerorLess"));
			}
		} else {
			Debug.Log ("업그레이드 완료");
		}
	}

	/// <summary>
	/// Uses the negation of the condition checked in InformationRefresh, so a tap matches what the
	/// cell shows. Points are spent before SetConquerorUnlock. InformationRefresh then redraws this
	/// cell from the new state, and the list refresh updates the others.
	/// </summary>
	public void ClickUnlockButton(){
		if(mInfo.nConquerorUnlockIndex == -1 || DM.GetConquerorLevel ((ConquerorType)mInfo.nConquerorUnlockIndex) >= mInfo.nConquerorUnlockLevel){
			if(DM.ConquerorPoint >= mInfo.nConquerorUnlockPoint){
				DM.useConquerorPoint (mInfo.nConquerorUnlockPoint);
				UnlockButton.SetActive (false);
				BuyButton.SetActive (true);
				EvolutionButton.SetActive (true);
				DataManager.instance.SetConquerorUnlock(mType, 1);

				if (DM.GetConquerorUpgradePossible (mType, 1)) {
					LevelLabel.text = string.Format (lv, mData.nConquerorNowLevel);
					PointLabel.text = string.Format (CommonHeader.GoldFormat, DM.GetConquerorUpgradeCost (mType));
				} else {
					LevelLabel.text = string.Format (lv, mData.nConquerorNowLevel);
					BuyButtonLabel.text = HDTextLanguage.TextManager.instance.GetText ("Common_ConquerorLess");
				}
				InformationRefresh ();
				ListManager.GetInstance ().UpgradeAllCell (ListViewType.ConquerorRefresh);
			}else{
                // Not enough points: opens the package popup for this conqueror and shows a toast
                // saying points are short.
                GameObject go = PopupManager.instance.CreatePopup(PopupType.EvolutionPackagePopup, PopupAddType.Overlap);
                go.GetComponent<EvolutionPackagePopup>().Setting(mType, true);
				PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText ("Common_ConquerorLess"));
			}
		}else{
            // Prerequisite not met: opens the same package popup and toasts the same condition
            // text that the cell displays.
            GameObject go = PopupManager.instance.CreatePopup(PopupType.EvolutionPackagePopup, PopupAddType.Overlap);
            go.GetComponent<EvolutionPackagePopup>().Setting(mType, true);
			PopupManager.instance.CreateToast(string.Format (HDTextLanguage.TextManager.instance.GetText ("SubHeroOpenConditionText"), HDTextLanguage.TextManager.instance.GetText (DM.GetConquerorInfo ((ConquerorType)mInfo.nConquerorUnlockIndex).strConquerorName), mInfo.nConquerorUnlockLevel));
		}
	}
	#endregion
}
