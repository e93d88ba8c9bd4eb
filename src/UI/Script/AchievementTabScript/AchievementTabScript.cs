/*
 * Drives the achievement tab. On Start it builds one cell per achievement entry inside a scrolling
 * panel, stacks the cells below a title object, and hands the cell scripts to ListManager under
 * two list keys. It also shows the current special mission. SpecialMissionAllRefresh reads that
 * mission from DataManager into SMInfo and fills the title, reward icon, description and progress
 * gauge. SpecialMissionRefresh runs as a DataManager callback and redraws only the progress from
 * the cached SMInfo, so it relies on the full refresh having run first. ClickSpecialMissionReward
 * pays out the reward, advances the mission index in DataManager and redraws everything.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using DormeBex;
using DefineEnum;
using DefineStruct;

public class AchievementTabScript : MonoBehaviour {

	private string progressString = "{0}/{1}({2}%달성)";

	public UIPanel ScrollPanel;//업적 스크롤뷰.
	public UIReuseGrid ScrollGrid;//업적 스크롤뷰.

	public UIPanel CellPanel;//업적 목록 스크롤뷰.
	public UILabel AchievementTitleLabel;

	public GameObject AutoAchievementObject;
	/// <summary>
	/// Shown until LateUpdate sees a high revival wave of 21 or more. Nothing in this script turns
	/// it back on.
	/// </summary>
	public GameObject AchievementAutoUpgradeButtonLock;

	public UILabel AchievementGetButtonLabel;
	public UILabel AchievementLockLabel;
	public GameObject AchievementTitleObject;
	
	private int width;
	private bool Initflag = false;
	/// <summary>
	/// Reused by AchievementTitleRefresh, which clears it before each use.
	/// </summary>
	private StringBuilder sb;

	/// <summary>
	/// Holds the title object at index 0, followed by each visible cell. CellRePosition stacks
	/// entries in this order, so index 0 is the fixed anchor.
	/// </summary>
	private List<GameObject> CellObjectList;
	/// <summary>
	/// Holds the script of every created cell, including the hidden one. The same list object is
	/// registered with ListManager.
	/// </summary>
	private List< AchievementCellObject > AchievementCellList;


	// Use this for initialization
	void Start() {
		// The lists and builder are created before the callbacks are hooked up, because
		// AchievementTitleRefresh writes into sb.
		CellObjectList = new List<GameObject>();
		AchievementCellList = new List<AchievementCellObject>();
		sb = new StringBuilder();

		DataManager.AchievementTitleDelegate achievementtitledelegate = new DataManager.AchievementTitleDelegate(AchievementTitleRefresh);
		// Once added, DataManager calls AchievementTitleRefresh and SpecialMissionRefresh when its
		// data changes. Nothing in this script removes them.
		DataManager.instance.AchievementTitleCallback += achievementtitledelegate;

		DataManager.SpecialMissionDelegate specialmissiondelegate = new DataManager.SpecialMissionDelegate(SpecialMissionRefresh);
		DataManager.instance.SpecialMissionCallback += specialmissiondelegate;

		AchievementGetButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("AchievementGetAllText");
		HDTextLanguage.TextManager.instance.SetFont(AchievementGetButtonLabel);
		HDTextLanguage.TextManager.instance.SetFont(AchievementTitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(AchievementLockLabel);

		//업적 타이틀 처리.
		AchievementTitleObject.SetActive(true);
		// The title is moved under CellPanel so it scrolls with the cells. Its start height is the
		// absolute value of the panel's y offset.
		AchievementTitleObject.transform.parent = CellPanel.transform;
		AchievementTitleObject.transform.localScale = Vector3.one;
		AchievementTitleObject.transform.localPosition = new Vector3(0f, Mathf.Abs(CellPanel.transform.localPosition.y), 0f);
		// Widget width is 98% of 720 scaled by FixedRatio and truncated. For example, a FixedRatio
		// of 1 gives 705.6, which becomes 705.
		AchievementTitleObject.GetComponent<UIWidget>().width = (int)(720f * Util.instance.FixedRatio * 0.98f);
		CellObjectList.Add(AchievementTitleObject);

		//하나의 업적 개체 길이(타이틀, 셀) + Cell간 여백
		int offset = AchievementTitleObject.GetComponent<UIWidget>().height + 7;
		DataManager dm = DataManager.instance;
		// There is one cell per achievement entry. Each entry is looked up with i cast to
		// AchievementConditionType, so every index from 0 to Count-1 must resolve to an entry.
		int max = dm.m_vAchievementData.Count;
		for (int i = 0; i<max ; i++) {
			// At index 8 the cell is created inactive. It is added to AchievementCellList but not
			// to CellObjectList, so CellRePosition skips it and the visible stack closes the gap.
			// It still gets its data and refresh flag and is registered with ListManager.
			if (i == 8) {
				GameObject SecondCell = Instantiate(Resources.Load("Prefab/Cell/AchievementCellObject") as GameObject) as GameObject;
				SecondCell.SetActive(false);
				SecondCell.transform.parent = CellPanel.transform;
				SecondCell.transform.localScale = Vector3.one;
				SecondCell.transform.localPosition = new Vector3(0f, Mathf.Abs(CellPanel.transform.localPosition.y) - offset, 0f);
				SecondCell.GetComponent<UIWidget>().width = (int)(720f * Util.instance.FixedRatio * 0.98f);

				AchievementCellObject cellScript = SecondCell.GetComponent<AchievementCellObject>();
				cellScript.AchieveType = (AchievementConditionType)i;
				cellScript.m_AchievementInfo = dm.m_vAchievementData[(AchievementConditionType)i];
				// Marks the new cell so its script can redraw from the assigned m_AchievementInfo.
				cellScript.m_bRefreshFlag = true;

				AchievementCellList.Add(cellScript);
			} else {
				GameObject cell = Instantiate(Resources.Load("Prefab/Cell/AchievementCellObject") as GameObject) as GameObject;
				cell.SetActive(true);
				cell.transform.parent = CellPanel.transform;
				cell.transform.localScale = Vector3.one;
				cell.transform.localPosition = new Vector3(0f, Mathf.Abs(CellPanel.transform.localPosition.y) - offset, 0f);
				cell.GetComponent<UIWidget>().width = (int)(720f * Util.instance.FixedRatio * 0.98f);

				AchievementCellObject cellScript = cell.GetComponent<AchievementCellObject>();
				cellScript.AchieveType = (AchievementConditionType)i;
				cellScript.m_AchievementInfo = dm.m_vAchievementData[(AchievementConditionType)i];
				cellScript.m_bRefreshFlag = true;

				AchievementCellList.Add(cellScript);
				CellObjectList.Add(cell);
			}

		}

		// Runs after every cell exists, so each one can be placed against the final height of the
		// entry above it.
		CellRePosition();

		//스크롤뷰 맨위로.
		CellPanel.GetComponent<UIScrollView>().ResetPosition();

		HDTextLanguage.TextManager.instance.SetFont(SpecialTitleLabel);
		HDTextLanguage.TextManager.instance.SetFont(SpecialProgreassLabel);
		HDTextLanguage.TextManager.instance.SetFont(SpecialRewardLabel);
		HDTextLanguage.TextManager.instance.SetFont(SpecialMissionLabel);
		HDTextLanguage.TextManager.instance.SetFont(GetButtonLabel);
		HDTextLanguage.TextManager.instance.SetFont(SpecialRewardTitle1Label);
		HDTextLanguage.TextManager.instance.SetFont(SpecialRewardTitle2Label);

		GetButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("PlayRewardGetText");
		SpecialTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("SpecialMissionTitle");
		SpecialRewardTitle1Label.text = HDTextLanguage.TextManager.instance.GetText("SpecialMissionTitle2");
		SpecialRewardTitle2Label.text = HDTextLanguage.TextManager.instance.GetText("SpecialMissionRewardTitle");
		
		// Fills SMInfo before the first special mission callback needs it.
		SpecialMissionAllRefresh();

		// The same list instance is registered under both view types, so changes made through
		// either key reach the same cell scripts.
		ListManager.GetInstance().addList(ListViewType.AchievementRefresh, AchievementCellList);
		ListManager.GetInstance().addList(ListViewType.AchievementSolo, AchievementCellList);

		// The title label shows localized text keyed by the current title's strText.
		AchievementTitleLabel.text = HDTextLanguage.TextManager.instance.GetText(dm.GetAchievementTitle().strText);
	}

	void LateUpdate() {
		// Checked every frame while the lock is visible. Once the best revival wave reaches 21,
		// the lock is hidden and the activeSelf test skips the check from then on.
		if ( AchievementAutoUpgradeButtonLock.activeSelf && DataManager.instance.mHighRevivalWave >= 21 ) {
			AchievementAutoUpgradeButtonLock.SetActive(false);
		}
	}

	/// <summary>
	/// Collects finished achievements through DataManager, passing AutoAchievementObject and true.
	/// It then has ListManager upgrade every registered cell, with WaveClear as the condition type.
	/// </summary>
	public void AchievementAutoGetButtonClick() {
		DataManager.instance.GetCompleteAchievement(AutoAchievementObject,true);
		ListManager.GetInstance().UpgradeAllCellAchievement(ListViewType.AchievementRefresh,AchievementConditionType.WaveClear);
	}

	/// <summary>
	/// This lighter redraw only updates progress and reads the target from the cached SMInfo. When
	/// no mission is available, it switches the labels to the fixed completion text and hides the
	/// reward icon.
	/// </summary>
	public void SpecialMissionRefresh() {
		if (DataManager.instance.GetPossibleSpecialMission()) {
			// Progress is the current count divided by the mission target. For example, 30 of 40
			// gives 0.75, which shows as 75% and scales the gauge to 0.75 on x.
			float progress = (float)DataManager.instance.nNowMissionCompleteValue / (float)SMInfo.nMissionCompleteValue;

			// At or over the target, for example 50 of 40 giving 1.25, the collect button replaces
			// the gauge and progress is capped at 1. The label then shows 100% and the bar never
			// overflows.
			if (progress >= 1) {
				GetButton.SetActive(true);
				RewardGauteObject.SetActive(false);
				progress = 1;
			}

			SpecialProgreassLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SpecialMissionCompleteText"), DataManager.instance.nNowMissionCompleteValue, SMInfo.nMissionCompleteValue, (int)(progress * 100));

			ForegroundGaugeSprite.transform.localScale = new Vector3(progress, 1, 1);
		} else {
			SpecialProgreassLabel.text = "완료";
			SpecialRewardLabel.text = "완료";
			SpecialMissionLabel.text = "완료";
			RewardSprite.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Reloads SMInfo for the mission at nNowMissionIndex and redraws every part of the panel. The
	/// title shows that index plus one, so index 0 appears as mission 1.
	/// </summary>
	private void SpecialMissionAllRefresh() {
		if (DataManager.instance.GetPossibleSpecialMission()) {
			SMInfo = DataManager.instance.GetNowSpecialMissionData();
			SpecialTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("SpecialMissionTitle") + " " + (DataManager.instance.nNowMissionIndex + 1);
			SpecialRewardLabel.text = SMInfo.nMissionRewardValue.ToString();

			float progress = (float)DataManager.instance.nNowMissionCompleteValue / (float)SMInfo.nMissionCompleteValue;

			if (progress >= 1) {
				GetButton.SetActive(true);
				RewardGauteObject.SetActive(false);
				progress = 1;
			}

			SpecialProgreassLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("SpecialMissionCompleteText"),
			                                           DataManager.instance.nNowMissionCompleteValue, SMInfo.nMissionCompleteValue, (int)(progress * 100));

			ForegroundGaugeSprite.transform.localScale = new Vector3(progress, 1, 1);

			// Picks the reward icon from the reward type. A type with no case here keeps the
			// previous sprite name.
			switch (SMInfo.eMissionRewardType) {
				case SpecialMissionRewardType.Gold:
					RewardSprite.spriteName = "ui_12";
					break;
				case SpecialMissionRewardType.MagicStone:
					RewardSprite.spriteName = "ui_14";
					break;
				case SpecialMissionRewardType.EquipWeaponMaterial:
					RewardSprite.spriteName = "equipment_ui_11";
					break;
				case SpecialMissionRewardType.EquipArmorMaterial:
					RewardSprite.spriteName = "equipment_ui_12";
					break;
				case SpecialMissionRewardType.EquipHelmetMaterial:
					RewardSprite.spriteName = "equipment_ui_14";
					break;
				case SpecialMissionRewardType.EquipShieldMaterial:
					RewardSprite.spriteName = "equipment_ui_13";
					break;
				case SpecialMissionRewardType.BuffAutoSwordAttack:
					RewardSprite.spriteName = "ui_store_4";
					break;
				case SpecialMissionRewardType.BuffAutoSkill:
					RewardSprite.spriteName = "ui_store_3";
					EquipNextSpriteSetting();
					break;
				case SpecialMissionRewardType.BuffAutoHeal:
					RewardSprite.spriteName = "ui_store_5";
					break;
				case SpecialMissionRewardType.BuffGameSpeed2X:
					RewardSprite.spriteName = "ui_store_6";
					break;
				case SpecialMissionRewardType.BuffGold2X:
					RewardSprite.spriteName = "ui_store_7";
					break;
				case SpecialMissionRewardType.RuneA:
					RewardSprite.spriteName = "ui_runic_3";
					break;
				case SpecialMissionRewardType.RuneC:
					RewardSprite.spriteName = "ui_runic_5";
					break;
				case SpecialMissionRewardType.RuneE:
					RewardSprite.spriteName = "ui_runic_2";
					break;
				case SpecialMissionRewardType.RuneH:
					RewardSprite.spriteName = "ui_runic_4";
					break;
				case SpecialMissionRewardType.RuneS:
					RewardSprite.spriteName = "ui_runic_1";
					break;

			}

			// Resizes the icon after its sprite name is set, because the scaling starts from the
			// sprite's native size.
			EquipNextSpriteSetting();

			// Chooses the localized description for the mission type and inserts the target count
			// into its single placeholder.
			switch (SMInfo.eMissionType) {
				case SpecialMissionType.TouchAttack:
					SpecialMissionLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("MissionRewardText_TouchAttack"), SMInfo.nMissionCompleteValue);
					break;
				case SpecialMissionType.TouchHeal:
					SpecialMissionLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("MissionRewardText_TouchHeal"), SMInfo.nMissionCompleteValue);
					break;
				case SpecialMissionType.WaveClear:
					SpecialMissionLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("MissionRewardText_WaveClear"), SMInfo.nMissionCompleteValue);
					break;
				case SpecialMissionType.CharUpgrade:
					SpecialMissionLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("MissionRewardText_CharUpgrade"),
					                                         SMInfo.nMissionCompleteValue);
					break;
				case SpecialMissionType.Rune:
					SpecialMissionLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("MissionRewardText_Rune"), SMInfo.nMissionCompleteValue);
					break;
				case SpecialMissionType.EquipMaterial:
					SpecialMissionLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("MissionRewardText_EquipMaterial"),
					                                         SMInfo.nMissionCompleteValue);
					break;
				case SpecialMissionType.MonsterHunt:
					SpecialMissionLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("MissionRewardText_Monster"), SMInfo.nMissionCompleteValue);
					break;
				case SpecialMissionType.HeroAttack:
					SpecialMissionLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("MissionRewardText_HeroAttack"), SMInfo.nMissionCompleteValue);
					break;
				case SpecialMissionType.HeroDamage:
					SpecialMissionLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("MissionRewardText_HeroDamage"),
					                                         SMInfo.nMissionCompleteValue);
					break;
				case SpecialMissionType.BossHunt:
					SpecialMissionLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("MissionRewardText_BossHunt"), SMInfo.nMissionCompleteValue);
					break;
				case SpecialMissionType.SkillUse:
					SpecialMissionLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("MissionRewardText_SkillUse"),SMInfo.nMissionCompleteValue);
					break;
			}
		} else {
			SpecialProgreassLabel.text = "완료";
			SpecialRewardLabel.text = "완료";
			SpecialMissionLabel.text = "완료";
			RewardSprite.gameObject.SetActive(false);
			// With no mission left, the gauge is shown full.
			ForegroundGaugeSprite.transform.localScale = new Vector3(1, 1, 1);
		}
	}

	/// <summary>
	/// Resets the icon to its native pixel size, then scales both sides by one ratio so the width
	/// becomes 60% of RewardSpriteRectObject. For example, a rect width of 100 and a native 50x40
	/// sprite give a ratio of 1.2, so the icon becomes 60x48.
	/// </summary>
	private void EquipNextSpriteSetting() {
		RewardSprite.MakePixelPerfect();
		float ratio = ((float)RewardSpriteRectObject.width * 0.6f) / (float)RewardSprite.width;
		RewardSprite.width = (int)((float)RewardSprite.width * ratio);
		RewardSprite.height = (int)((float)RewardSprite.height * ratio);
	}

	public void AchievementTitleRefresh() {
		DataManager dm = DataManager.instance;
		AchievementTitleInfo achinfo = dm.GetAchievementTitle();
		// The builder is emptied first so it holds only the current completed/needed pair, for
		// example "12/20".
		sb.Remove(0, sb.Length);
		sb.Append(dm.m_nAchievementCompleteCount);
		sb.Append("/");
		sb.Append(achinfo.nNeedAchievementCount);
		AchievementTitleLabel.text = HDTextLanguage.TextManager.instance.GetText(achinfo.strText);
	}

	//업적셀 위치 재조정.
	private void CellRePosition() {
		// Starts at 1 because the title is the anchor. Each entry's centre sits half the previous
		// height, half its own height and 7 units below the previous centre. For example, a title
		// of height 100 at y 0 puts an 80-high cell at 0 - 50 - 40 - 7 = -97.
		for (int i = 1; i < CellObjectList.Count; i++) {
			CellObjectList[i].transform.localPosition = new Vector3(0f, CellObjectList[i - 1].transform.localPosition.y - CellObjectList[i - 1].GetComponent<UIWidget>().height * 0.5f - CellObjectList[i].GetComponent<UIWidget>().height * 0.5f - 7, 0f);
		}
	}

	public void ClickSpecialMissionReward() {
		// The completion test reads the target from m_vSpecialMissionList at the current index,
		// not from SMInfo. The reward switch below uses SMInfo.
		if (DataManager.instance.nNowMissionCompleteValue >= DataManager.instance.m_vSpecialMissionList[DataManager.instance.nNowMissionIndex].nMissionCompleteValue) {
			PopupManager.instance.CreateMissionRewardToast(SMInfo);

			// These two DataManager flags are cleared whenever a reward is collected.
			DataManager.instance.CompleteMessageFlag = false;
			DataManager.instance.CompleteSpecialMission50Flag = false;

			switch (SMInfo.eMissionRewardType) {
				case SpecialMissionRewardType.Gold:
					DataManager.instance.StoreAndAchievAddGold(SMInfo.nMissionRewardValue);
					break;
				case SpecialMissionRewardType.MagicStone:
					DataManager.instance.AddMagicStone(SMInfo.nMissionRewardValue, false);
					break;
				case SpecialMissionRewardType.EquipWeaponMaterial:
					// The material slot numbers are 0 for weapon, 1 for armor, 2 for shield and 3
					// for helmet, so helmet and shield are not in enum order.
					DataManager.instance.AddDropItem(0, SMInfo.nMissionRewardValue);
					break;
				case SpecialMissionRewardType.EquipArmorMaterial:
					DataManager.instance.AddDropItem(1, SMInfo.nMissionRewardValue);
					break;
				case SpecialMissionRewardType.EquipHelmetMaterial:
					DataManager.instance.AddDropItem(3, SMInfo.nMissionRewardValue);
					break;
				case SpecialMissionRewardType.EquipShieldMaterial:
					DataManager.instance.AddDropItem(2, SMInfo.nMissionRewardValue);
					break;
				case SpecialMissionRewardType.BuffAutoSwordAttack:
					DataManager.instance.UseBuffItem(StoreBuffType.AutoSword, SMInfo.nMissionRewardValue, false);
					break;
				case SpecialMissionRewardType.BuffAutoSkill:
					DataManager.instance.UseBuffItem(StoreBuffType.AutoSkill, SMInfo.nMissionRewardValue, false);
					break;
				case SpecialMissionRewardType.BuffAutoHeal:
					DataManager.instance.UseBuffItem(StoreBuffType.AutoHeal, SMInfo.nMissionRewardValue, false);
					break;
				case SpecialMissionRewardType.BuffGameSpeed2X:
					DataManager.instance.UseBuffItem(StoreBuffType.GameSpeed, SMInfo.nMissionRewardValue, false);
					break;
				case SpecialMissionRewardType.BuffGold2X:
					DataManager.instance.UseBuffItem(StoreBuffType.Gold, SMInfo.nMissionRewardValue, false);
					break;
				case SpecialMissionRewardType.RuneA:
					DataManager.instance.AddRune(RuneType.Attack, SMInfo.nMissionRewardValue, false);
					break;
				case SpecialMissionRewardType.RuneC:
					DataManager.instance.AddRune(RuneType.Critical, SMInfo.nMissionRewardValue, false);
					break;
				case SpecialMissionRewardType.RuneE:
					DataManager.instance.AddRune(RuneType.Escape, SMInfo.nMissionRewardValue, false);
					break;
				case SpecialMissionRewardType.RuneH:
					DataManager.instance.AddRune(RuneType.Heal, SMInfo.nMissionRewardValue, false);
					break;
				case SpecialMissionRewardType.RuneS:
					DataManager.instance.AddRune(RuneType.Speed, SMInfo.nMissionRewardValue, false);
					break;
			}

			// Progress is reset and the index advanced before SpecialMissionAllRefresh, so the
			// redraw loads the next mission starting from zero.
			DataManager.instance.nNowMissionCompleteValue = 0;
			DataManager.instance.nNowMissionIndex++;

			// The button and gauge are reset to the in-progress state first.
			// SpecialMissionAllRefresh turns the button back on if the next mission is already
			// complete.
			GetButton.SetActive(false);
			RewardGauteObject.SetActive(true);

			SpecialMissionAllRefresh();

			// Updates the tab's new-content marker from DataManager's check for any reward that
			// can be collected.
			DataManager.instance.SetNewButtonActive(GameNewButtonUIType.ACHIEVEMENT, DataManager.instance.GetIsPossibleAchievementReward());
		}
	}
	
	/// <summary>
	/// The mission being shown, cached by SpecialMissionAllRefresh and read by
	/// SpecialMissionRefresh and ClickSpecialMissionReward.
	/// </summary>
	private SpecialMissionInfo SMInfo;
	/// <summary>
	/// Its width sets the reward icon's size in EquipNextSpriteSetting.
	/// </summary>
	public UIWidget RewardSpriteRectObject;
	public UISprite RewardSprite;
	public UILabel SpecialTitleLabel;
	public UILabel SpecialProgreassLabel;
	public UILabel SpecialRewardLabel;
	public UILabel SpecialMissionLabel;
	/// <summary>
	/// Scaled on x from 0 to 1 to show mission progress.
	/// </summary>
	public GameObject ForegroundGaugeSprite;
	public GameObject GetButton;
	public UILabel GetButtonLabel;
	/// <summary>
	/// The gauge group, swapped with GetButton when a mission reaches its target.
	/// </summary>
	public GameObject RewardGauteObject;
	public UILabel SpecialRewardTitle1Label;
	public UILabel SpecialRewardTitle2Label;
}
