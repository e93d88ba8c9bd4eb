/*
 * Shows a scrollable list of fairies of one type, attacker or healer, and the skill icons that go
 * with them. DataSetting picks the type, clones one cell per entry in the matching DataManager
 * fairy list, stacks the cells vertically, sets the skill slots from each entry's purchase state,
 * and registers the cells with ListManager. DataUpdate later refreshes only the skill sprites from
 * the same data. DisablePopup removes the registered list, choosing the list view type by the same
 * rule that DataSetting used to add it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FairyChangePopup : DormeBex.PopupBase {

    public UILabel TitleLabel;
    public UILabel TextLabel;
    public UILabel AbilityLabel;
    public UIPanel CellPanel;
    public GameObject CellObject;

    /// <summary>
    /// Holds the cells built by the latest DataSetting call, in data order. CellRePosition reads
    /// them by index, and this same list object is the one passed to ListManager.addList.
    /// </summary>
    private List<GameObject> CellObjectList;
    
    /// <summary>
    /// Set by DataSetting and read again by DataUpdate and DisablePopup. Any value other than
    /// Attaker maps to SurvivalFairyTab when lists are added or deleted.
    /// </summary>
    public DefineEnum.FairyType eFairyType;

    /// <summary>
    /// Slot k is driven by fairy entry k + 1, so entries 1 through 5 need at least five elements
    /// here and in SkillLabel. Entry 0 never gets a slot.
    /// </summary>
    public UISprite[] SkillSprite;
    public UILabel[] SkillLabel;
    public UILabel AbilityCommentLabel;
    public UILabel AbilityOnLabel;

    protected override void InitializePopup() {
        m_MeObject = gameObject;
        // 펫 목록에서 나타에네이션 타입은 왼쪽으로 밀리는 형태
        SetAppearAnimationType(DefineEnum.PopupAnimationType.Left);

        // 폰트 설정.
        HDTextLanguage.TextManager.instance.SetFont(TitleLabel);
        HDTextLanguage.TextManager.instance.SetFont(TextLabel);
        HDTextLanguage.TextManager.instance.SetFont(AbilityLabel);
        HDTextLanguage.TextManager.instance.SetFont(AbilityCommentLabel);
        HDTextLanguage.TextManager.instance.SetFont(AbilityOnLabel);
        for (int i = 0; i < SkillLabel.Length; i++)
        {
            HDTextLanguage.TextManager.instance.SetFont(SkillLabel[i]);
        }

        CellPanel.sortingOrder = 1;
    }

    // 해당 메소드는 최초로 한번만 호출되는 함수이다. 해당 함수에서는 팝업이 생성 시 위치등을 조정을 할 수 있다.
    protected override void CreateInit() {
        // Puts the cell panel one depth above this popup's own panel and starts its render queue
        // 20 higher, so the cells render over the popup's widgets.
        CellPanel.depth = GetComponent<UIPanel>().depth + 1;
        CellPanel.startingRenderQueue = GetComponent<UIPanel>().startingRenderQueue + 20;

        // Keeps the current x and pins y at -287, with z at 0.
        transform.localPosition = new Vector3(transform.localPosition.x, -287f, 0f);

        // The ability heading and comment texts are set here, so they are assigned once and not
        // again on each DataSetting call.
        AbilityOnLabel.text = HDTextLanguage.TextManager.instance.GetText("PetChangePopup_UseAbility");
        HDTextLanguage.TextManager.instance.SetFont(AbilityOnLabel);
        AbilityCommentLabel.text = HDTextLanguage.TextManager.instance.GetText("PetChangePopup_Comment");
        HDTextLanguage.TextManager.instance.SetFont(AbilityCommentLabel);
    }

    // 해당 메소드는 중복 생성 시 한번만 호출되는 함수이다. 이 메소드를 제외한 
    // 아래 4개의 메소드는 팝업이 켜지고 꺼질 시 호출되는 함수이다.
    protected override void StartPopup() 
    {
    }

    protected override void EnablePopup() 
    {
    }
    
    protected override void DisablePopup() {
        // This must resolve the type exactly as the addList call at the end of DataSetting does.
        // If the two differ, the popup deletes a different list from the one it registered.
        ListManager.GetInstance().deleteList((eFairyType == DefineEnum.FairyType.Attaker) ? DefineEnum.ListViewType.CombatFairyTab
            : DefineEnum.ListViewType.SurvivalFairyTab);
    }

    protected override void UpdatePopup() 
    {
    }

    protected override void LateUpdatePopup() 
    {
    }
    
    /// <summary>
    /// Builds the popup for one fairy type. A type other than Attaker or Healer creates no cells
    /// and leaves CellObjectList as it was, but the scroll reset, repositioning and addList below
    /// still run.
    /// </summary>
    public void DataSetting(DefineEnum.FairyType type)
    {
        eFairyType = type;

        if (eFairyType == DefineEnum.FairyType.Attaker)
        {
            TitleLabel.text = HDTextLanguage.TextManager.instance.GetText("PetChangePopup_Title1");
            HDTextLanguage.TextManager.instance.SetFont(TitleLabel);
            // A new list is created on each call, so CellObjectList only ever holds the cells from
            // this call.
            CellObjectList = new List<GameObject>();
            
            for (int i = 0; i < DataManager.instance.vAttackerFairyInfo.Count; i++)
            {
                // Each cell is a clone of the CellObject template and receives the type, its index
                // in the data list, and this popup.
                GameObject go = Instantiate<GameObject>(CellObject);
                go.GetComponent<FairyCellObject>().DataSetting(eFairyType, i, this);
                go.SetActive(true);
                go.transform.parent = CellPanel.transform;
                go.transform.localScale = Vector3.one;
                // Every cell starts at the local origin, and CellRePosition stacks them after the
                // loop.
                go.transform.localPosition = new Vector3(0f, 0f, 0f);
                // The width is truncated to int. For example, with a FixedRatio of 1 the width is
                // 720 × 0.98 = 705.6, which becomes 705.
                go.GetComponent<UIWidget>().width = (int)(720f * Util.instance.FixedRatio * 0.98f);
                CellObjectList.Add(go);

                // Entries in the Enough or Use state get the colored icon; every other state falls
                // to the else branch and gets the "_gray" variant.
                if (DataManager.instance.vAttackerFairyInfo[i].ePurchaseState == DefineEnum.FairyState.Enough
                    || DataManager.instance.vAttackerFairyInfo[i].ePurchaseState == DefineEnum.FairyState.Use)
                {
                    // When nFairySkillType is 0, the slot for this entry is left untouched and
                    // keeps whatever sprite and text it already had.
                    if (DataManager.instance.vAttackerFairyInfo[i].nFairySkillType != 0)
                    {
                        // Entries 1–3 share tier-1 art, 4 uses tier 2 and 5 uses tier 3. For
                        // example, i = 4 writes "fairyattackupgrade_2" and PetAbilityTitle2 into
                        // slot 3. Index 0 and indices above 5 match no case.
                        switch (i)
                        {
                            case 1:
                            case 2:
                            case 3:
                                SkillSprite[i - 1].spriteName = "fairyattackupgrade_1";
                                SkillLabel[i - 1].text = HDTextLanguage.TextManager.instance.GetText("PetAbilityTitle1");
                                HDTextLanguage.TextManager.instance.SetFont(SkillLabel[i - 1]);
                                break;
                            case 4:
                                SkillSprite[i - 1].spriteName = "fairyattackupgrade_2";
                                SkillLabel[i - 1].text = HDTextLanguage.TextManager.instance.GetText("PetAbilityTitle2");
                                HDTextLanguage.TextManager.instance.SetFont(SkillLabel[i - 1]);
                                break;
                            case 5:
                                SkillSprite[i - 1].spriteName = "fairyattackupgrade_3";
                                SkillLabel[i - 1].text = HDTextLanguage.TextManager.instance.GetText("PetAbilityTitle3");
                                HDTextLanguage.TextManager.instance.SetFont(SkillLabel[i - 1]);
                                break;
                        }
                    }
                }
                else
                {
                    // Same index-to-slot mapping as the colored branch, but with the gray sprite
                    // names, and the label text is still set.
                    if (DataManager.instance.vAttackerFairyInfo[i].nFairySkillType != 0)
                    {
                        switch (i)
                        {
                            case 1:
                            case 2:
                            case 3:
                                SkillSprite[i - 1].spriteName = "fairyattackupgrade_1_gray";
                                SkillLabel[i - 1].text = HDTextLanguage.TextManager.instance.GetText("PetAbilityTitle1");
                                HDTextLanguage.TextManager.instance.SetFont(SkillLabel[i - 1]);
                                break;
                            case 4:
                                SkillSprite[i - 1].spriteName = "fairyattackupgrade_2_gray";
                                SkillLabel[i - 1].text = HDTextLanguage.TextManager.instance.GetText("PetAbilityTitle2");
                                HDTextLanguage.TextManager.instance.SetFont(SkillLabel[i - 1]);
                                break;
                            case 5:
                                SkillSprite[i - 1].spriteName = "fairyattackupgrade_3_gray";
                                SkillLabel[i - 1].text = HDTextLanguage.TextManager.instance.GetText("PetAbilityTitle3");
                                HDTextLanguage.TextManager.instance.SetFont(SkillLabel[i - 1]);
                                break;
                        }
                    }
                }   
            }
        }
        else if (eFairyType == DefineEnum.FairyType.Healer)
        {
            // The healer branch mirrors the attacker branch, using the fairyhealupgrade sprites
            // and the PetAbilityTitle4–6 texts for the three tiers.
            TitleLabel.text = HDTextLanguage.TextManager.instance.GetText("PetChangePopup_Title2");
            CellObjectList = new List<GameObject>();

            for (int i = 0; i < DataManager.instance.vHealerFairyInfo.Count; i++)
            {
                GameObject go = Instantiate<GameObject>(CellObject);
                go.GetComponent<FairyCellObject>().DataSetting(eFairyType, i, this);
                go.SetActive(true);
                go.transform.parent = CellPanel.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = new Vector3(0f, 0f, 0f);
                go.GetComponent<UIWidget>().width = (int)(720f * Util.instance.FixedRatio * 0.98f);
                CellObjectList.Add(go);

                if (DataManager.instance.vHealerFairyInfo[i].ePurchaseState == DefineEnum.FairyState.Enough
                    || DataManager.instance.vHealerFairyInfo[i].ePurchaseState == DefineEnum.FairyState.Use)
                {
                    if (DataManager.instance.vHealerFairyInfo[i].nFairySkillType != 0)
                    {
                        switch (i)
                        {
                            case 1:
                            case 2:
                            case 3:
                                SkillSprite[i - 1].spriteName = "fairyhealupgrade_1";
                                SkillLabel[i - 1].text = HDTextLanguage.TextManager.instance.GetText("PetAbilityTitle4");
                                HDTextLanguage.TextManager.instance.SetFont(SkillLabel[i - 1]);
                                break;
                            case 4:
                                SkillSprite[i - 1].spriteName = "fairyhealupgrade_2";
                                SkillLabel[i - 1].text = HDTextLanguage.TextManager.instance.GetText("PetAbilityTitle5");
                                HDTextLanguage.TextManager.instance.SetFont(SkillLabel[i - 1]);
                                break;
                            case 5:
                                SkillSprite[i - 1].spriteName = "fairyhealupgrade_3";
                                SkillLabel[i - 1].text = HDTextLanguage.TextManager.instance.GetText("PetAbilityTitle6");
                                HDTextLanguage.TextManager.instance.SetFont(SkillLabel[i - 1]);
                                break;
                        }
                    }
                }
                else
                {
                    if (DataManager.instance.vHealerFairyInfo[i].nFairySkillType != 0)
                    {
                        switch (i)
                        {
                            case 1:
                            case 2:
                            case 3:
                                SkillSprite[i - 1].spriteName = "fairyhealupgrade_1_gray";
                                SkillLabel[i - 1].text = HDTextLanguage.TextManager.instance.GetText("PetAbilityTitle4");
                                HDTextLanguage.TextManager.instance.SetFont(SkillLabel[i - 1]);
                                break;
                            case 4:
                                SkillSprite[i - 1].spriteName = "fairyhealupgrade_2_gray";
                                SkillLabel[i - 1].text = HDTextLanguage.TextManager.instance.GetText("PetAbilityTitle5");
                                HDTextLanguage.TextManager.instance.SetFont(SkillLabel[i - 1]);
                                break;
                            case 5:
                                SkillSprite[i - 1].spriteName = "fairyhealupgrade_3_gray";
                                SkillLabel[i - 1].text = HDTextLanguage.TextManager.instance.GetText("PetAbilityTitle6");
                                HDTextLanguage.TextManager.instance.SetFont(SkillLabel[i - 1]);
                                break;

                        }
                    }
                }
            }
        }
        // The scroll view is reset before CellRePosition moves the cells, and the list is
        // registered only after the cells are in place.
        CellPanel.GetComponent<UIScrollView>().ResetPosition();
        CellRePosition();
        
        ListManager.GetInstance().addList(eFairyType == DefineEnum.FairyType.Attaker ? DefineEnum.ListViewType.CombatFairyTab
            : DefineEnum.ListViewType.SurvivalFairyTab, CellObjectList);
    }

    /// <summary>
    /// Re-applies only the sprite names, using the same state and tier rules as DataSetting. It
    /// creates no cells and changes no labels, and it relies on eFairyType from the last
    /// DataSetting call.
    /// </summary>
    public void DataUpdate()
    {
        if (eFairyType == DefineEnum.FairyType.Attaker)
        {
            // Walks the whole attacker list so that an entry whose purchase state changed switches
            // between its colored and gray sprite.
            for (int i = 0; i < DataManager.instance.vAttackerFairyInfo.Count; i++)
            {
                if (DataManager.instance.vAttackerFairyInfo[i].ePurchaseState == DefineEnum.FairyState.Enough
                    || DataManager.instance.vAttackerFairyInfo[i].ePurchaseState == DefineEnum.FairyState.Use)
                {
                    if (DataManager.instance.vAttackerFairyInfo[i].nFairySkillType != 0)
                    {
                        switch (i)
                        {
                            case 1:
                            case 2:
                            case 3:
                                SkillSprite[i - 1].spriteName = "fairyattackupgrade_1";
                                break;
                            case 4:
                                SkillSprite[i - 1].spriteName = "fairyattackupgrade_2";
                                break;
                            case 5:
                                SkillSprite[i - 1].spriteName = "fairyattackupgrade_3";
                                break;
                        }
                    }
                }
                else
                {
                    if (DataManager.instance.vAttackerFairyInfo[i].nFairySkillType != 0)
                    {
                        switch (i)
                        {
                            case 1:
                            case 2:
                            case 3:
                                SkillSprite[i - 1].spriteName = "fairyattackupgrade_1_gray";
                                break;
                            case 4:
                                SkillSprite[i - 1].spriteName = "fairyattackupgrade_2_gray";
                                break;
                            case 5:
                                SkillSprite[i - 1].spriteName = "fairyattackupgrade_3_gray";
                                break;
                        }
                    }
                }
            }
        }
        else if (eFairyType == DefineEnum.FairyType.Healer)
        {
            // The healer branch follows the same rules with the fairyhealupgrade sprites.
            for (int i = 0; i < DataManager.instance.vHealerFairyInfo.Count; i++)
            {
                if (DataManager.instance.vHealerFairyInfo[i].ePurchaseState == DefineEnum.FairyState.Enough
                    || DataManager.instance.vHealerFairyInfo[i].ePurchaseState == DefineEnum.FairyState.Use)
                {
                    if (DataManager.instance.vHealerFairyInfo[i].nFairySkillType != 0)
                    {
                        switch (i)
                        {
                            case 1:
                            case 2:
                            case 3:
                                SkillSprite[i - 1].spriteName = "fairyhealupgrade_1";
                                break;
                            case 4:
                                SkillSprite[i - 1].spriteName = "fairyhealupgrade_2";
                                break;
                            case 5:
                                SkillSprite[i - 1].spriteName = "fairyhealupgrade_3";
                                break;
                        }
                    }
                }
                else
                {
                    if (DataManager.instance.vHealerFairyInfo[i].nFairySkillType != 0)
                    {
                        switch (i)
                        {
                            case 1:
                            case 2:
                            case 3:
                                SkillSprite[i - 1].spriteName = "fairyhealupgrade_1_gray";
                                break;
                            case 4:
                                SkillSprite[i - 1].spriteName = "fairyhealupgrade_2_gray";
                                break;
                            case 5:
                                SkillSprite[i - 1].spriteName = "fairyhealupgrade_3_gray";
                                break;

                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Places each cell below the previous one so the edges are 8 units apart: the new y is the
    /// previous y minus half the previous height minus half the current height minus 8. For
    /// example, with cells 100 high and the first at 0, the next cells land at -108 and -216. Cell
    /// 0 stays where it was, and with zero or one cell the loop does nothing.
    /// </summary>
    private void CellRePosition()
    {
        for (int i = 1; i < CellObjectList.Count; i++)
        {
            CellObjectList[i].transform.localPosition = new Vector3(0f, CellObjectList[i - 1].transform.localPosition.y
                - (CellObjectList[i - 1].GetComponent<UIWidget>().height * 0.5f) - ((CellObjectList[i].GetComponent<UIWidget>().height * 0.5f) + 8f), 0f);
        }
    }
}
