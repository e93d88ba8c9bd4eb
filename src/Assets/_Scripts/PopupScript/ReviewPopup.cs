/*
 * Rating prompt that increments nReviewPopupActiveCount each time it is created. Next closes the
 * popup, and marks the prompt complete once it has been shown more than twice. The negative answer
 * grants 10000 gold, marks the prompt complete, saves, and replaces this popup with the email
 * popup. The positive answer opens the store page and shows a notice popup when the app resumes.
 */
using UnityEngine;
using DormeBex;
using HDTextLanguage;
using DG.Tweening;

public class ReviewPopup : PopupBase
{
    public UILabel TextLabel;
    public UILabel NextLabel;
    public UILabel NoFunLabel;
    public UILabel HoneyFunLabel;

    private bool isBackgroundFlag;

    protected override void InitializePopup()
    {
        m_MeObject = gameObject;

        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

        DataManager.instance.nReviewPopupActiveCount++;

        TextManager.instance.SetFont(TextLabel);
        TextManager.instance.SetFont(NextLabel);
        TextManager.instance.SetFont(NoFunLabel);
        TextManager.instance.SetFont(HoneyFunLabel);
    }

    protected override void StartPopup()
    {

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

    public void NextButtonClick()
    {
        // The first and second showings only close. From the third showing on, the count is 3 or
        // more and the flag is set.
        if (DataManager.instance.nReviewPopupActiveCount > 2)
        {
            DataManager.instance.bReviewPopupCompleteFlag = true;
        }
        ClosePopup();
    }

    public void NoFunButtonClick()
    {
        DataManager.instance.StoreAndAchievAddGold(10000);
        DataManager.instance.bReviewPopupCompleteFlag = true;
        DataManager.instance.SaveDataFile();
        PopupManager.instance.CreatePopup(DefineEnum.PopupType.EmailSendPopup, DefineEnum.PopupAddType.PrevDelete);
    }

    public void HoneyFunButtonClick()
    {
        Application.OpenURL("market://details?id=com.example.app");
        DataManager.instance.bReviewPopupBackgroundFlag = true;
        isBackgroundFlag = true;
    }

    /// <summary>
    /// Unity calls this with pause false when the app returns to the foreground. The notice appears
    /// only on a return after HoneyFunButtonClick, tracked by isBackgroundFlag, and the flag is
    /// then cleared so the notice appears once.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
        }
        else
        {
            if (isBackgroundFlag)
            {
                PopupManager.instance.CreateTextPopup("10000보상을 받았습니다", DefineEnum.PopupAddType.PrevDelete);
                isBackgroundFlag = false;
            }
        }
    }
}
