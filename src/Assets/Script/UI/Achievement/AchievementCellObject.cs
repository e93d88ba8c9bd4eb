/*
 * Shows one achievement as a row in a reusable cell list, reading its table entry and current
 * count from DataManager by AchieveType. AchievementCellData carries per-row values whose names
 * match the cell's own fields. The cell draws one of three states: completed (marker only),
 * claimable (get button) or in progress (impossible button with reward text). Redrawing happens in
 * LateUpdate only after m_bRefreshFlag is set, while a get button click grants the reward through
 * DataManager and redraws at once. Awake must run first, because both paths use the DM and sb it
 * caches.
 */
using UnityEngine;
using HDTextLanguage;
using System.Text;

/// <summary>
/// Row data for the reusable list; it satisfies IReuseCellData through the Index property.
/// </summary>
public class AchievementCellData : IReuseCellData
{
    public int m_Index;
    /// <summary>
    /// Reads and writes the public m_Index field, so both names always hold the same value.
    /// </summary>
    public int Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }

    public string AchievementSpriteName; 

    public DefineEnum.AchievementConditionType AchieveType;

    public DefineStruct.AchievementInfo m_AchievementInfo;

    public string ConditionCountText;

    public string RewardCountText;

    public bool m_bRefreshFlag;
}

public class AchievementCellObject : CellBase {
    public UILabel NameLabel;
    public UILabel TextLabel;
    public UIButton GetAchievementButton;
    public UILabel GetAchievementLabel;
    public UILabel RewardCountLabel;
    public UISprite EquipSprite;
    public UILabel ConditionCountLabel; 
    public GameObject AchievementCompleteObject;
    public GameObject ImpossibleButton;
    public UILabel ImpossibleLabel;
    public UILabel GoldLabel;
    public UILabel GetLabel;

    public string AchievementSpriteName; 
    public DefineEnum.AchievementConditionType AchieveType;

    public DefineStruct.AchievementInfo m_AchievementInfo;

    public string ConditionCountText;

    public string RewardCountText;

    /// <summary>
    /// Set to true to request one redraw; LateUpdate clears it before redrawing, so one request
    /// gives exactly one redraw.
    /// </summary>
    public bool m_bRefreshFlag;

    /// <summary>
    /// Cached by LateUpdate from DataManager and compared against MaxValue to decide whether the
    /// reward can be claimed.
    /// </summary>
    private long NowValue;
    private long MaxValue;
    public UILabel AchievementPlayingLabel;

    /// <summary>
    /// Cached in Awake from DataManager.instance; every later method depends on it being set.
    /// </summary>
    DataManager DM;
    /// <summary>
    /// Reused for each count text so that a refresh does not allocate a new builder.
    /// </summary>
    StringBuilder sb;

    /// <summary>
    /// Sets the labels whose text does not depend on the achievement (gold, get, in-progress) and
    /// applies the font to them once. The text of the other labels is filled in later by
    /// LateUpdate.
    /// </summary>
    private void Awake() {
        DM = DataManager.instance;
        sb = new StringBuilder();

        GoldLabel.text = TextManager.instance.GetText("Gold");
        GetLabel.text = TextManager.instance.GetText("Common_Get");

        TextManager.instance.SetFont(GoldLabel);
        TextManager.instance.SetFont(GetLabel);

        TextManager.instance.SetFont(TextLabel);
        TextManager.instance.SetFont(NameLabel);

        TextManager.instance.SetFont(RewardCountLabel);
        TextManager.instance.SetFont(GetAchievementLabel);
        TextManager.instance.SetFont(ImpossibleLabel);

        TextManager.instance.SetFont(AchievementPlayingLabel);
        AchievementPlayingLabel.text = TextManager.instance.GetText("SpecialMissionIngText");
    }

    /// <summary>
    /// Does nothing until m_bRefreshFlag is set, so an idle cell costs only one check per frame.
    /// </summary>
    void LateUpdate() {
        if(m_bRefreshFlag == true) {
            m_bRefreshFlag = false;

            // Builds "(now/max)" with color tags, where "[-]" ends the last color. With now 3 and
            // max 10 the result is "[FFFFFF]([-][FF0000]3[-][FFFFFF]/10)[-]", which shows (3/10)
            // with the 3 in red.
            sb.Remove(0, sb.Length);
            sb.Append("[FFFFFF]");
            sb.Append("(");
            sb.Append("[-]");
            sb.Append("[FF0000]");
            sb.Append(DM.GetAchievementNowCount(AchieveType));
            sb.Append("[-]");
            sb.Append("[FFFFFF]");
            sb.Append("/");
            sb.Append(DM.m_vAchievementData[AchieveType].nRewardConditionCountMax);
            sb.Append(")");
            sb.Append("[-]");
            ConditionCountText = sb.ToString();
            ConditionCountLabel.text = ConditionCountText;

            // Read after the text is built; these two values choose between the claimable and
            // in-progress branches below.
            MaxValue = DM.m_vAchievementData[AchieveType].nRewardConditionCountMax;
            NowValue = DM.GetAchievementNowCount(AchieveType);

            // The completion flag is checked first, so a claimed achievement shows as completed
            // whatever its current count is.
            if(DataManager.instance.GetAchievementCompleteFlag(AchieveType) == true) {
                NameLabel.text = TextManager.instance.GetText(DM.m_vAchievementData[AchieveType].strName);
                // For TotalPlayTime the maximum is divided by 60 before it is formatted into the
                // description, so 3600 is shown as 60.
                if(AchieveType == DefineEnum.AchievementConditionType.TotalPlayTime) {
                    TextLabel.text = string.Format(TextManager.instance.GetText(DM.m_vAchievementData[AchieveType].strText), DM.m_vAchievementData[AchieveType].nRewardConditionCountMax / 60);
                }
                else {
                    TextLabel.text = string.Format(TextManager.instance.GetText(DM.m_vAchievementData[AchieveType].strText), DM.m_vAchievementData[AchieveType].nRewardConditionCountMax);
                }
                // Replaces the built count text with a fixed string in the completed state.
                ConditionCountLabel.text = "100/100";

                // Only the completion marker stays visible, which leaves nothing to click.
                GetAchievementButton.gameObject.SetActive(false);
                AchievementCompleteObject.SetActive(true);
                ImpossibleButton.SetActive(false);
            }
            else {
                // Count reached but not yet claimed: the get button is shown with the gold reward
                // formatted by CommonHeader.GoldFormat.
                if(NowValue >= MaxValue) {
                    NameLabel.text = TextManager.instance.GetText(DM.m_vAchievementData[AchieveType].strName);
                    if(AchieveType == DefineEnum.AchievementConditionType.TotalPlayTime) {
                        TextLabel.text = string.Format(TextManager.instance.GetText(DM.m_vAchievementData[AchieveType].strText), DM.m_vAchievementData[AchieveType].nRewardConditionCountMax / 60);
                    }
                    else {
                        TextLabel.text = string.Format(TextManager.instance.GetText(DM.m_vAchievementData[AchieveType].strText), DM.m_vAchievementData[AchieveType].nRewardConditionCountMax);
                    }
                    ConditionCountLabel.text = ConditionCountText;
                    RewardCountLabel.text = string.Format(CommonHeader.GoldFormat, DM.m_vAchievementData[AchieveType].nRewardCount);
                    MaxValue = DM.m_vAchievementData[AchieveType].nRewardConditionCountMax;

                    ImpossibleButton.SetActive(false);
                    GetAchievementButton.gameObject.SetActive(true);
                    AchievementCompleteObject.SetActive(false);
                }
                else {
                    // Count not reached: the impossible button is shown instead, and its label
                    // carries the reward amount through the text key.
                    NameLabel.text = TextManager.instance.GetText(DM.m_vAchievementData[AchieveType].strName);
                    if(AchieveType == DefineEnum.AchievementConditionType.TotalPlayTime) {
                        TextLabel.text = string.Format(TextManager.instance.GetText(DM.m_vAchievementData[AchieveType].strText), DM.m_vAchievementData[AchieveType].nRewardConditionCountMax / 60);
                    }
                    else {
                        TextLabel.text = string.Format(TextManager.instance.GetText(DM.m_vAchievementData[AchieveType].strText), DM.m_vAchievementData[AchieveType].nRewardConditionCountMax);
                    }
                    ConditionCountLabel.text = ConditionCountText;
                    RewardCountLabel.text = string.Format(CommonHeader.GoldFormat, DM.m_vAchievementData[AchieveType].nRewardCount);

                    ImpossibleLabel.text = string.Format(TextManager.instance.GetText("AchievementCell_ButtonText1"), DM.m_vAchievementData[AchieveType].nRewardCount);

                    ImpossibleButton.SetActive(true);
                    GetAchievementButton.gameObject.SetActive(false);
                    AchievementCompleteObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Grants the reward only when bCompleteFlag is false and the count has reached the maximum;
    /// otherwise the click does nothing. The display is then redrawn at once instead of waiting for
    /// m_bRefreshFlag.
    /// </summary>
    public void GetAchievementButtonClick() {
        // 보상 생성
        // 완료상태
            
        if(DM.m_vAchievementData[AchieveType].bCompleteFlag == false) {
            if(DM.GetAchievementNowCount(AchieveType) >= DM.m_vAchievementData[AchieveType].nRewardConditionCountMax) {
                // The coin effect receives the reward amount and the button's GameObject and runs
                // before GetAchievementReward.
                DM.AchievementCreateCoin(DM.m_vAchievementData[AchieveType].nRewardCount, GetAchievementButton.gameObject);
                DM.GetAchievementReward(AchieveType);

                // Count and flags are read again after the reward, so the redraw reflects whatever
                // GetAchievementReward changed. The text is stored but only assigned to the label
                // by the branches below.
                sb.Remove(0, sb.Length);
                sb.Append("[FFFFFF]");
                sb.Append("(");
                sb.Append("[-]");
                sb.Append("[FF0000]");
                sb.Append(DM.GetAchievementNowCount(AchieveType));
                sb.Append("[-]");
                sb.Append("[FFFFFF]");
                sb.Append("/");
                sb.Append(DM.m_vAchievementData[AchieveType].nRewardConditionCountMax);
                sb.Append(")");
                sb.Append("[-]");
                ConditionCountText = sb.ToString();

                // The same three-way choice as in LateUpdate, made on the state after the claim.
                if(DataManager.instance.GetAchievementCompleteFlag(AchieveType) == true) {
                    NameLabel.text = TextManager.instance.GetText(DM.m_vAchievementData[AchieveType].strName);
                    if(AchieveType == DefineEnum.AchievementConditionType.TotalPlayTime) {
                        TextLabel.text = string.Format(TextManager.instance.GetText(DM.m_vAchievementData[AchieveType].strText), DM.m_vAchievementData[AchieveType].nRewardConditionCountMax / 60);
                    }
                    else {
                        TextLabel.text = string.Format(TextManager.instance.GetText(DM.m_vAchievementData[AchieveType].strText), DM.m_vAchievementData[AchieveType].nRewardConditionCountMax);
                    }
                    // Written with parentheses here, unlike the text written in LateUpdate's
                    // completed branch.
                    ConditionCountLabel.text = "(100/100)";

                    AchievementCompleteObject.SetActive(true);
                    GetAchievementButton.gameObject.SetActive(false);
                    ImpossibleButton.SetActive(false);
                }
                else {
                    // Reached when the claim left the achievement incomplete; the count is checked
                    // again to pick claimable or in progress.
                    if(DM.GetAchievementNowCount(AchieveType) >= DM.m_vAchievementData[AchieveType].nRewardConditionCountMax) {
                        NameLabel.text = TextManager.instance.GetText(DM.m_vAchievementData[AchieveType].strName);
                        if(AchieveType == DefineEnum.AchievementConditionType.TotalPlayTime) {
                            TextLabel.text = string.Format(TextManager.instance.GetText(DM.m_vAchievementData[AchieveType].strText), DM.m_vAchievementData[AchieveType].nRewardConditionCountMax / 60);
                        }
                        else {
                            TextLabel.text = string.Format(TextManager.instance.GetText(DM.m_vAchievementData[AchieveType].strText), DM.m_vAchievementData[AchieveType].nRewardConditionCountMax);
                        }
                        ConditionCountLabel.text = ConditionCountText;
                        RewardCountLabel.text = string.Format(CommonHeader.GoldFormat, DM.m_vAchievementData[AchieveType].nRewardCount);
                        MaxValue = DM.m_vAchievementData[AchieveType].nRewardConditionCountMax;

                        AchievementCompleteObject.SetActive(false);
                        GetAchievementButton.gameObject.SetActive(true);
                        ImpossibleButton.SetActive(false);
                    }
                    else {
                        // In-progress state after a claim: the impossible button is activated
                        // before its label text is set.
                        NameLabel.text = TextManager.instance.GetText(DM.m_vAchievementData[AchieveType].strName);
                        if(AchieveType == DefineEnum.AchievementConditionType.TotalPlayTime) {
                            TextLabel.text = string.Format(TextManager.instance.GetText(DM.m_vAchievementData[AchieveType].strText), DM.m_vAchievementData[AchieveType].nRewardConditionCountMax / 60);
                        }
                        else {
                            TextLabel.text = string.Format(TextManager.instance.GetText(DM.m_vAchievementData[AchieveType].strText), DM.m_vAchievementData[AchieveType].nRewardConditionCountMax);
                        }
                        ConditionCountLabel.text = ConditionCountText;
                        RewardCountLabel.text = string.Format(CommonHeader.GoldFormat, DM.m_vAchievementData[AchieveType].nRewardCount);
                        MaxValue = DM.m_vAchievementData[AchieveType].nRewardConditionCountMax;

                        AchievementCompleteObject.SetActive(false);
                        GetAchievementButton.gameObject.SetActive(false);
                        ImpossibleButton.SetActive(true);
                        ImpossibleLabel.text = string.Format(TextManager.instance.GetText("AchievementCell_ButtonText1"), DM.m_vAchievementData[AchieveType].nRewardCount);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills sb with the same colored "(now/max)" markup as LateUpdate, using the current
    /// DataManager values. It does not assign the result to ConditionCountText or to any label.
    /// </summary>
    public void ConditionCountRefresh() {
        sb.Remove(0 , sb.Length);
        sb.Append("[FFFFFF]");
        sb.Append("(");
        sb.Append("[-]");
        sb.Append("[FF0000]");
        sb.Append(DM.GetAchievementNowCount(AchieveType));
        sb.Append("[-]");
        sb.Append("[FFFFFF]");
        sb.Append("/");
        sb.Append(DM.m_vAchievementData[AchieveType].nRewardConditionCountMax);
        sb.Append(")");
        sb.Append("[-]");
    }
}
