/*
 * Confirms an upgrade for a single fairy. FairySetting must run first: it stores the fairy data
 * and its list cell, then fills in the title, the price and a current-to-next ability line.
 * ClickUpgrade looks the price up again and spends magic stones only when the balance covers it.
 * It then levels the fairy, refreshes that cell and the character stat cells, and closes the
 * popup.
 */
using UnityEngine;

public class FairyUpgradePopup : DormeBex.PopupBase {
    public UILabel TitleLabel;
    public UILabel TextLabel;
    public UILabel CancelLabel;
    public UILabel PriceLabel;

    public DefineEnum.FairyType eType;
    public int FairyIndex;

    private DefineStruct.FairyInfo m_FairyInfo;

    private FairyCellObject mFco;

    /// <summary>
    /// The stored info and cell are what ClickUpgrade uses later, so calling ClickUpgrade before
    /// FairySetting would use unset data.
    /// </summary>
    public void FairySetting(DefineStruct.FairyInfo FairyInfo, FairyCellObject fco)
    {
        m_FairyInfo = FairyInfo;
        mFco = fco;

        // 다국어
        TitleLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("PetUpgradePopupTitle"), HDTextLanguage.TextManager.instance.GetText(m_FairyInfo.strName));
        PriceLabel.text = DataManager.instance.GetFairyUpgradePrice(m_FairyInfo.nFairyType, m_FairyInfo.nFairyIndex).ToString();

        if (m_FairyInfo.nFairyType == DefineEnum.FairyType.Attaker)
        {
            // Ability values are fractions turned into whole percents with a ceiling. For example,
            // 0.123 becomes 12.3 and shows as 13. The last argument selects the current level (0)
            // or the next one (1).
            int current = Mathf.CeilToInt(DataManager.instance.GetFairyLevelAbility(m_FairyInfo.nFairyType, m_FairyInfo.nFairyIndex, 0) * 100f);
            int next = Mathf.CeilToInt(DataManager.instance.GetFairyLevelAbility(m_FairyInfo.nFairyType, m_FairyInfo.nFairyIndex, 1) * 100f);

            // Formats the same localized text twice, once with each value, joined by a newline and
            // an arrow colored with NGUI markup.
            TextLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(m_FairyInfo.strSkillComment + "_1"), current) +
                "\n[fe410c]→[-]" + string.Format(HDTextLanguage.TextManager.instance.GetText(m_FairyInfo.strSkillComment + "_1"), next);
        }
        else
        {
            int current = Mathf.CeilToInt(DataManager.instance.GetFairyLevelAbility(m_FairyInfo.nFairyType, m_FairyInfo.nFairyIndex, 0) * 100f);
            int next = Mathf.CeilToInt(DataManager.instance.GetFairyLevelAbility(m_FairyInfo.nFairyType, m_FairyInfo.nFairyIndex, 1) * 100f);

            TextLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText(m_FairyInfo.strSkillComment + "_1"), current) +
                "\n[fe410c]→[-]" + string.Format(HDTextLanguage.TextManager.instance.GetText(m_FairyInfo.strSkillComment + "_1"), next);
        }
    }

    protected override void InitializePopup() {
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

        // 폰트 셋팅.
        HDTextLanguage.TextManager.instance.SetFont(TitleLabel);
        HDTextLanguage.TextManager.instance.SetFont(TextLabel);
        HDTextLanguage.TextManager.instance.SetFont(CancelLabel);
        HDTextLanguage.TextManager.instance.SetFont(PriceLabel);
    }

    // 해당 메소드는 중복 생성 시 한번만 호출되는 함수이다. 이 메소드를 제외한 
    // 아래 4개의 메소드는 팝업이 켜지고 꺼질 시 호출되는 함수이다.
    protected override void StartPopup() {
    }

    protected override void EnablePopup() {
    }

    protected override void DisablePopup() {
    }

    protected override void UpdatePopup() {
    }

    protected override void LateUpdatePopup() {
    }

    /// <summary>
    /// The price is looked up again at click time, so the check uses the current data and not the
    /// text shown in PriceLabel.
    /// </summary>
    public void ClickUpgrade()
    {
        int price = DataManager.instance.GetFairyUpgradePrice(m_FairyInfo.nFairyType, m_FairyInfo.nFairyIndex);
        // A price equal to the balance is enough. The stones are spent before the level-up, and
        // the cell and stat tab are refreshed only after it.
        if (price <= DataManager.instance.m_nMagicStone)
        {
            DataManager.instance.UseMagicStone(price);
            DataManager.instance.LevelupFairy(m_FairyInfo.nFairyType, m_FairyInfo.nFairyIndex);
            mFco.InformationUpdate();

            ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.CharacterStatTab);
            ClosePopup();
        }
        else
            DormeBex.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("MagicStoneLack"));
    }
}
