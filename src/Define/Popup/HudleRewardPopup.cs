/*
 * Shows a localized reward popup and credits a list of rewards to the player. InitializePopup
 * caches the tween and panel components, finds the background child, selects the Scale2 appear
 * animation and fills all four labels with localized text and fonts. RewardSetting then hands each
 * reward entry to DataManager according to its type. The lifecycle overrides add no behaviour of
 * their own.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudleRewardPopup : DormeBex.PopupBase {

    /// <summary>
    /// These labels must be assigned in the inspector, because InitializePopup writes to all of
    /// them without a null check.
    /// </summary>
    public UILabel TitleLabel;
    public UILabel RewardLabel;
    public UILabel TextLabel;
    public UILabel FairyTitleLabel;

    protected override void InitializePopup()
    {
        // 팝업에서 사용하는 메모리 생성.
        m_MeObject = gameObject;
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = GetComponentInChildren<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();
        // 백그라운드 오브젝트 설정.
        BackgroundObject = transform.FindChild("BackgroundPanel").gameObject;
        // 해당 팝업이 등장 시 애니메이션 타입. ex) Scale, Expand..등등
        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

        // 다국어
        TitleLabel.text = HDTextLanguage.TextManager.instance.GetText("Popup_HudleTitle");
        // 폰트 설정.
        HDTextLanguage.TextManager.instance.SetFont(TitleLabel);

        // 다국어
        RewardLabel.text = HDTextLanguage.TextManager.instance.GetText("Popup_HudleMainText2");
        // 폰트 설정.
        HDTextLanguage.TextManager.instance.SetFont(RewardLabel);

        // 다국어
        TextLabel.text = HDTextLanguage.TextManager.instance.GetText("Popup_HudleMainText");
        // 폰트 설정.
        HDTextLanguage.TextManager.instance.SetFont(TextLabel);

        FairyTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("Popup_HudleLittleTitle");
        HDTextLanguage.TextManager.instance.SetFont(FairyTitleLabel);
    }

    /// <summary>
    /// Rewards are credited as soon as this runs, so calling it twice with the same list grants
    /// everything twice. An empty list does nothing, and a null list throws at Count.
    /// </summary>
    public void RewardSetting(List<DefineStruct.HudleRewardInfo> rewardInfo)
    {
        for (int i = 0; i < rewardInfo.Count; i++)
        {
            // Reward types without a case here are skipped silently.
            switch (rewardInfo[i].eRewardType)
            {
                case DefineEnum.HudleRewardType.Gold:
                    DataManager.instance.StoreAndAchievAddGold(rewardInfo[i].eRewardValue);
                    break;
                case DefineEnum.HudleRewardType.WeaponMaterial:
                    // The four material cases map to drop-item indices 0 to 3 in order: weapon,
                    // armor, shield, helmet.
                    DataManager.instance.AddDropItem(0, rewardInfo[i].eRewardValue);
                    break;
                case DefineEnum.HudleRewardType.ArmorMaterial:
                    DataManager.instance.AddDropItem(1, rewardInfo[i].eRewardValue);
                    break;
                case DefineEnum.HudleRewardType.ShieldMaterial:
                    DataManager.instance.AddDropItem(2, rewardInfo[i].eRewardValue);
                    break;
                case DefineEnum.HudleRewardType.HelmetMaterial:
                    DataManager.instance.AddDropItem(3, rewardInfo[i].eRewardValue);
                    break;
                case DefineEnum.HudleRewardType.MagicStone:
                    DataManager.instance.AddMagicStone(rewardInfo[i].eRewardValue, false);
                    break;
            }
        }
    }

    // 해당 메소드는 중복 생성 시 한번만 호출되는 함수이다. 이 메소드를 제외한 
    // 아래 4개의 메소드는 팝업이 켜지고 꺼질 시 호출되는 함수이다.
    protected override void StartPopup()
    {
    }

    protected override void EnablePopup()
    {
    }

    protected override void DisablePopup()
    {
    }

    /// <summary>
    /// This is empty, so the popup does no per-frame work of its own.
    /// </summary>
    protected override void UpdatePopup()
    {
    }

    protected override void LateUpdatePopup()
    {
    }
}
