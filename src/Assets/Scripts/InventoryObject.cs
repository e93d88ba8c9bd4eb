/*
 * Draws one artifact inventory slot. mObjectIndex is the key into DM.mArtifactStorageList, and the
 * value stored there is an artifact id. That id selects the sprites and the ArtifactDataChild that
 * decide how the slot looks. Refresh shows an opened artifact at full colour with its level and
 * used marker, an unopened one dimmed, and an absent key as a blank slot. ClickItem turns the same
 * id into a type and grade for the info popup.
 */
using UnityEngine;
using DefineStruct;
using HDTextLanguage;
using DormeBex;
using System.Text;

public class InventoryObject : MonoBehaviour
{
    public UISprite mMainSprite;
    public UISprite mGradeSprite;

    public GameObject mUseSprite;

    public UILabel mUseLabel;
    public UILabel mLevelLabel;
    

    /// <summary>
    /// Alpha 25/255, about 0.1, dims artifacts that are not opened.
    /// </summary>
    private Color ImpossibleColor = new Color(1f, 1f, 1f, 25 / 255f);
    private Color possibleColor = new Color(1f, 1f, 1f, 1f);

    ArtifactDataChild mADC;
    private DataManager DM;

    /// <summary>
    /// Set by InvtoryInit or InventorySetting. Refresh, Empty and ClickItem all read it as the
    /// storage key.
    /// </summary>
    private int mObjectIndex;

    /// <summary>
    /// Reused for the level text so each refresh does not concatenate fresh strings.
    /// </summary>
    StringBuilder sb;

    /// <summary>
    /// DM and sb are assigned here. Refresh depends on both, so it must not run before Awake.
    /// </summary>
    private void Awake()
    {
        DM = DataManager.instance;

        TextManager.instance.SetFont(mUseLabel);
        TextManager.instance.SetFont(mLevelLabel);

        sb = new StringBuilder();

        mUseLabel.text = TextManager.instance.GetText("ArtifactUsedText");
    }

    public void InvtoryInit(int Index)
    {
        mObjectIndex = Index;
        Refresh();
    }

    /// <summary>
    /// UObject is null at the check, so this path stores the index and then calls Empty.
    /// </summary>
    public void InventorySetting(int Index, bool isUse = false)
    {
        mObjectIndex = Index;

        UniversalObject UObject = null;

        if (UObject != null)
        {
        }
        else
        {
            Empty();
        }
    }

    public void Refresh()
    {
        // When the storage list has no entry at this index, the else branch clears both sprites
        // and hides the labels.
        if (DM.mArtifactStorageList.ContainsKey(mObjectIndex))
        {
            mADC = DM.GetArtifactDataChildToIndex(DM.mArtifactStorageList[mObjectIndex]);

            mMainSprite.spriteName = DM.GetArtifactImageSpriteName(DM.mArtifactStorageList[mObjectIndex]);
            mGradeSprite.spriteName = DM.GetArtifactGradeSpriteName(DM.mArtifactStorageList[mObjectIndex]);

            // The open flag picks the full-colour display with a level label; otherwise the
            // artifact is drawn dimmed with no level and no used marker.
            if (mADC.mOpenFlag)
            {
                mMainSprite.color = possibleColor;
                mLevelLabel.gameObject.SetActive(true);

                // Clears the builder before appending, so level 7 yields exactly "Lv.7".
                sb.Remove(0, sb.Length);
                sb.Append("Lv.");
                sb.Append(mADC.mLevel);

                mLevelLabel.text = sb.ToString();
                mUseSprite.SetActive(mADC.mUseFlag);
            }
            else
            {
                mMainSprite.spriteName = DM.GetArtifactImageSpriteName(DM.mArtifactStorageList[mObjectIndex]);
                mGradeSprite.spriteName = DM.GetArtifactGradeSpriteName(DM.mArtifactStorageList[mObjectIndex]);

                mMainSprite.color = ImpossibleColor;

                mLevelLabel.gameObject.SetActive(false);
                mUseSprite.gameObject.SetActive(false);
            }
        }
        else
        {
            mMainSprite.spriteName = string.Empty;
            mGradeSprite.spriteName = string.Empty;
            mLevelLabel.gameObject.SetActive(false);
            mUseSprite.SetActive(false);
        }
    }

    /// <summary>
    /// Here the index itself is used as the artifact id: below 160 it is drawn dimmed, and from 160
    /// up the slot is blank.
    /// </summary>
    private void Setting()
    {
        if (mObjectIndex < 160)
        {
            mMainSprite.spriteName = DM.GetArtifactImageSpriteName(mObjectIndex);
            mGradeSprite.spriteName = DM.GetArtifactGradeSpriteName(mObjectIndex);
            mMainSprite.color = ImpossibleColor;
            mLevelLabel.gameObject.SetActive(false);
            mUseSprite.gameObject.SetActive(false);
        }
        else
        {
            mMainSprite.spriteName = string.Empty;
            mGradeSprite.spriteName = string.Empty;
            mLevelLabel.gameObject.SetActive(false);
            mUseSprite.SetActive(false);
        }
    }

    /// <summary>
    /// A stored artifact is shown dimmed with its level label active, and the label keeps whatever
    /// text it already held. An absent key gives a blank slot.
    /// </summary>
    public void Empty()
    {
        if (DM.mArtifactStorageList.ContainsKey(mObjectIndex))
        {
            mMainSprite.spriteName = DM.GetArtifactImageSpriteName(DM.mArtifactStorageList[mObjectIndex]);
            mGradeSprite.spriteName = DM.GetArtifactGradeSpriteName(DM.mArtifactStorageList[mObjectIndex]);
            mMainSprite.color = ImpossibleColor;

            mLevelLabel.gameObject.SetActive(true);
            mUseSprite.SetActive(false);
        }
        else
        {
            mMainSprite.spriteName = string.Empty;
            mGradeSprite.spriteName = string.Empty;
            mLevelLabel.gameObject.SetActive(false);
            mUseSprite.SetActive(false);
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void ClickItem()
    {
        // The two DataManager flags are set before any branch runs, so a click on an empty slot
        // still changes them.
        DM.ArtifactChangeFlag = false;
        DM.ArtifactPopupRefreshFlag = true;

        // There are three cases. Opened and used passes true, opened but unused passes false, and
        // stored but unopened passes true; no popup opens when the key is missing.
        if (DM.mArtifactStorageList.ContainsKey(mObjectIndex) &&
                DM.GetArtifactDataChildToIndex(DM.mArtifactStorageList[mObjectIndex]).mOpenFlag &&
                DM.GetArtifactDataChildToIndex(DM.mArtifactStorageList[mObjectIndex]).mUseFlag)
        {
            // Five grades per type: id 12 gives type 2 and grade 2, and id 7 gives type 1 and
            // grade 2.
            DefineEnum.ArtifactType type1 = (DefineEnum.ArtifactType)(DM.mArtifactStorageList[mObjectIndex] / 5);
            DefineEnum.ArtifactGradeType type2 = (DefineEnum.ArtifactGradeType)(DM.mArtifactStorageList[mObjectIndex] % 5);

            GameObject popup = PopupManager.instance.CreatePopup(DefineEnum.PopupType.ArtifactInfoPopup, DefineEnum.PopupAddType.Overlap);
            popup.GetComponent<ArtifactInfoPopup>().Setting(type1, type2, true);
        }
        else if (DM.mArtifactStorageList.ContainsKey(mObjectIndex) &&
            DM.GetArtifactDataChildToIndex(DM.mArtifactStorageList[mObjectIndex]).mOpenFlag)
        {
            DefineEnum.ArtifactType type1 = (DefineEnum.ArtifactType)(DM.mArtifactStorageList[mObjectIndex] / 5);
            DefineEnum.ArtifactGradeType type2 = (DefineEnum.ArtifactGradeType)(DM.mArtifactStorageList[mObjectIndex] % 5);

            GameObject popup = PopupManager.instance.CreatePopup(DefineEnum.PopupType.ArtifactInfoPopup, DefineEnum.PopupAddType.Overlap);
            popup.GetComponent<ArtifactInfoPopup>().Setting(type1, type2, false);
        }
        else if (DM.mArtifactStorageList.ContainsKey(mObjectIndex))
        {
            DefineEnum.ArtifactType type1 = (DefineEnum.ArtifactType)(DM.mArtifactStorageList[mObjectIndex] / 5);
            DefineEnum.ArtifactGradeType type2 = (DefineEnum.ArtifactGradeType)(DM.mArtifactStorageList[mObjectIndex] % 5);
            
            GameObject popup = PopupManager.instance.CreatePopup(DefineEnum.PopupType.ArtifactInfoPopup, DefineEnum.PopupAddType.Overlap);
            popup.GetComponent<ArtifactInfoPopup>().Setting(type1, type2, true);
        }
    }
}
