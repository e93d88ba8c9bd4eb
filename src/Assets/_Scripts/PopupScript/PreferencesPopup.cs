/*
 * Drives the settings popup. On initialization it copies the BGM, sound-effect and
 * push-notification flags held on DataManager.instance into paired on/off widgets, fills the
 * localized labels, and shows the device ID, the cloud ID and the current language name. Each
 * toggle handler flips its DataManager flag, redraws the same widgets and then acts on the audio
 * or notification system. The other handlers pass the request to shared managers: they jump to the
 * store tab, open the leaderboard, achievements or other popups, or start cloud save and load
 * requests whose results arrive through callbacks assigned on CloudSaveManager.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using System.Text;
using DormeBex;
using HDSound;
using HDTextLanguage;
using EvriRen;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine.UI;
using HDSocial;

public class PreferencesPopup : PopupBase
{
    /// <summary>
    /// These labels are assigned in the inspector. InitializePopup accepts null for most of them,
    /// but TitleLabel is written without a null check and must be assigned.
    /// </summary>
    public UILabel BGMLabel;
    public UILabel SoundLabel;
    public UILabel NotiLabel;
    /// <summary>
    /// Each toggle row (BGM, Sound, Push) has On and Off label and sprite objects, and the code
    /// keeps exactly one pair active. Each row also has a UISprite button whose sprite is
    /// ui_setting_6 when on and ui_setting_5 when off.
    /// </summary>
    public GameObject BGMOnLabel;
    public GameObject BGMOffLabel;
    public GameObject BGMOnSprite;
    public GameObject BGMOffSprite;
    public UISprite BGMSprite;
    public GameObject SoundOnLabel;
    public GameObject SoundOffLabel;
    public GameObject SoundOnSprite;
    public GameObject SoundOffSprite;
    public UISprite SoundSprite;
    public GameObject PushOnLabel;
    public GameObject PushOffLabel;
    public GameObject PushOnSprite;
    public GameObject PushOffSprite;
    public UISprite PushSprite;
    public UILabel ReviewLabel;
    public UILabel MagicStoneLabel;
    public UILabel RankingLabel;
    public UILabel AchievementLabel;
    public UILabel CouponLabel;
    public UILabel SaveDataLabel;
    public UILabel LoadDataLabel;
    public UILabel TitleLabel;
    public UILabel IDLabel;
    public UILabel LanguageLabel;
    public UILabel UUIDLabel;

    protected override void InitializePopup()
    {
        m_MeObject = gameObject;

        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

        // The widget state comes from the saved flag, not from the scene defaults, so reopening
        // the popup shows the current setting. The same blocks are repeated in the click handlers
        // and must be kept in step with them.
        if (DataManager.instance.m_bBGMFlag)
        {
            BGMOnSprite.SetActive(true);
            BGMOnLabel.SetActive(true);
            BGMOffLabel.SetActive(false);
            BGMOffSprite.SetActive(false);
            BGMSprite.spriteName = "ui_setting_6";
            // normalSprite is set as well as spriteName because NGUI's UIButton swaps back to
            // normalSprite after a hover or press. Without it the icon would revert to the old
            // state.
            BGMSprite.gameObject.GetComponent<UIButton>().normalSprite = "ui_setting_6";
        }
        else
        {
            BGMOnSprite.SetActive(false);
            BGMOnLabel.SetActive(false);
            BGMOffLabel.SetActive(true);
            BGMOffSprite.SetActive(true);
            BGMSprite.spriteName = "ui_setting_5";
            BGMSprite.gameObject.GetComponent<UIButton>().normalSprite = "ui_setting_5";
        }

        if (DataManager.instance.m_bSoundFlag)
        {
            SoundOnSprite.SetActive(true);
            SoundOnLabel.SetActive(true);
            SoundOffLabel.SetActive(false);
            SoundOffSprite.SetActive(false);
            SoundSprite.spriteName = "ui_setting_6";
            SoundSprite.gameObject.GetComponent<UIButton>().normalSprite = "ui_setting_6";
        }
        else
        {
            SoundOffLabel.SetActive(true);
            SoundOffSprite.SetActive(true);
            SoundOnSprite.SetActive(false);
            SoundOnLabel.SetActive(false);
            SoundSprite.spriteName = "ui_setting_5";
            SoundSprite.gameObject.GetComponent<UIButton>().normalSprite = "ui_setting_5";
        }

        if (DataManager.instance.m_bPushNotificationFlag)
        {
            PushOnSprite.SetActive(true);
            PushOnLabel.SetActive(true);
            PushOffLabel.SetActive(false);
            PushOffSprite.SetActive(false);
            PushSprite.spriteName = "ui_setting_6";
            PushSprite.gameObject.GetComponent<UIButton>().normalSprite = "ui_setting_6";
        }
        else
        {
            PushOffLabel.SetActive(true);
            PushOffSprite.SetActive(true);
            PushOnSprite.SetActive(false);
            PushOnLabel.SetActive(false);
            PushSprite.spriteName = "ui_setting_5";
            PushSprite.gameObject.GetComponent<UIButton>().normalSprite = "ui_setting_5";
        }

        // The ID lines use fixed English prefixes and are not localized.
        if (IDLabel != null)
        {
            IDLabel.text = "ID : " + Util.instance.GetUniqueID();
        }
        if (UUIDLabel != null)
        {
            UUIDLabel.text = "Cloud ID : " + CloudSaveManager.GetAccessId();
        }

        // Each optional label gets its localized text by key, then SetFont so the font matches the
        // current language.
        if (BGMLabel != null)
        {
            BGMLabel.text = TextManager.instance.GetText("Popup_Preferences_BGMText");
            TextManager.instance.SetFont(BGMLabel);
        }
        if (SoundLabel != null)
        {
            SoundLabel.text = TextManager.instance.GetText("Popup_Preferences_SoundText");
            TextManager.instance.SetFont(SoundLabel);
        }
        if (NotiLabel != null)
        {
            NotiLabel.text = TextManager.instance.GetText("Popup_Preferences_NotiText");
            TextManager.instance.SetFont(NotiLabel);
        }
        if (MagicStoneLabel != null)
        {
            MagicStoneLabel.text = TextManager.instance.GetText("Popup_Preferences_StoneText");
            TextManager.instance.SetFont(MagicStoneLabel);
        }
        if (RankingLabel != null)
        {
            RankingLabel.text = TextManager.instance.GetText("Popup_Preferences_RankingText");
            TextManager.instance.SetFont(RankingLabel);
        }
        if (AchievementLabel != null)
        {
            AchievementLabel.text = TextManager.instance.GetText("Popup_Preferences_AchieveText");
            TextManager.instance.SetFont(AchievementLabel);
        }
        if (ReviewLabel != null)
        {
            ReviewLabel.text = TextManager.instance.GetText("Popup_Preferences_ReviewText");
            TextManager.instance.SetFont(ReviewLabel);
        }
        if (CouponLabel != null)
        {
            CouponLabel.text = TextManager.instance.GetText("Popup_Preferences_CouponText");
            TextManager.instance.SetFont(CouponLabel);
        }
        if (SaveDataLabel != null)
        {
            SaveDataLabel.text = TextManager.instance.GetText("Popup_Preferences_SaveDataText");
            TextManager.instance.SetFont(SaveDataLabel);
        }
        if (LoadDataLabel != null)
        {
            LoadDataLabel.text = TextManager.instance.GetText("Popup_Preferences_LoadDataText");
            TextManager.instance.SetFont(LoadDataLabel);
        }

        TitleLabel.text = TextManager.instance.GetText("Popup_Preferences_Title");
        TextManager.instance.SetFont(TitleLabel);

        // Maps the saved country code to the language's own name. For any code not listed, the
        // label keeps whatever text it already had, but SetFont still runs.
        if (LanguageLabel != null)
        {
            switch (DataManager.instance.m_eCountryCode)
            {
                case DefineEnum.HDCountryCode.US:
                    LanguageLabel.text = "English";
                    break;
                case DefineEnum.HDCountryCode.ES:
                    LanguageLabel.text = "Español";
                    break;
                case DefineEnum.HDCountryCode.FR:
                    LanguageLabel.text = "Français";
                    break;
                case DefineEnum.HDCountryCode.JP:
                    LanguageLabel.text = "日本語";
                    break;
                case DefineEnum.HDCountryCode.KR:
                    LanguageLabel.text = "한국어";
                    break;
                case DefineEnum.HDCountryCode.CN:
                    LanguageLabel.text = "简体中文";
                    break;
                case DefineEnum.HDCountryCode.TW:
                    LanguageLabel.text = "繁體中文";
                    break;
                case DefineEnum.HDCountryCode.RU:
                    LanguageLabel.text = "русский язык";
                    break;
            }
            TextManager.instance.SetFont(LanguageLabel);
        }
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

    /// <summary>
    /// Toggles music. It flips m_bBGMFlag, redraws the row as InitializePopup does, and starts or
    /// stops playback right away.
    /// </summary>
    public void BGMButtonClick()
    {
        DataManager.instance.m_bBGMFlag = (DataManager.instance.m_bBGMFlag) ? false : true;
        if (DataManager.instance.m_bBGMFlag)
        {
            BGMOnSprite.SetActive(true);
            BGMOnLabel.SetActive(true);
            BGMOffLabel.SetActive(false);
            BGMOffSprite.SetActive(false);
            BGMSprite.spriteName = "ui_setting_6";
            BGMSprite.gameObject.GetComponent<UIButton>().normalSprite = "ui_setting_6";
            // The track depends on progress. For example, wave 498 plays GameBGM, while wave 499
            // and above play GameBGM2.
            if (DataManager.instance.m_nNowWave < 499)
            {
                SoundManager.instance.PlayBGM(eSound.GameBGM);
            }
            else
            {
                SoundManager.instance.PlayBGM(eSound.GameBGM2);
            }
        }
        else
        {
            BGMOnSprite.SetActive(false);
            BGMOnLabel.SetActive(false);
            BGMOffLabel.SetActive(true);
            BGMOffSprite.SetActive(true);
            BGMSprite.spriteName = "ui_setting_5";
            BGMSprite.gameObject.GetComponent<UIButton>().normalSprite = "ui_setting_5";
            SoundManager.instance.StopBGM();
        }
    }

    /// <summary>
    /// Toggles sound effects. Turning them off also stops every effect that is playing; turning
    /// them on plays nothing until the next effect is requested.
    /// </summary>
    public void SoundButtonClick()
    {
        DataManager.instance.m_bSoundFlag = (DataManager.instance.m_bSoundFlag) ? false : true;
        if (DataManager.instance.m_bSoundFlag)
        {
            SoundOnSprite.SetActive(true);
            SoundOnLabel.SetActive(true);
            SoundOffLabel.SetActive(false);
            SoundOffSprite.SetActive(false);
            SoundSprite.spriteName = "ui_setting_6";
            SoundSprite.gameObject.GetComponent<UIButton>().normalSprite = "ui_setting_6";
        }
        else
        {
            SoundOffLabel.SetActive(true);
            SoundOffSprite.SetActive(true);
            SoundOnSprite.SetActive(false);
            SoundOnLabel.SetActive(false);
            SoundSprite.spriteName = "ui_setting_5";
            SoundSprite.gameObject.GetComponent<UIButton>().normalSprite = "ui_setting_5";
            SoundManager.instance.PlaySoundAllStop();
        }
    }

    /// <summary>
    /// Toggles the push setting. Switching it off cancels all pending Android local notifications;
    /// switching it on schedules nothing here.
    /// </summary>
    public void NotiButtonClick()
    {
        DataManager.instance.m_bPushNotificationFlag = (DataManager.instance.m_bPushNotificationFlag) ? false : true;
        if (DataManager.instance.m_bPushNotificationFlag)
        {
            PushOnSprite.SetActive(true);
            PushOnLabel.SetActive(true);
            PushOffLabel.SetActive(false);
            PushOffSprite.SetActive(false);
            PushSprite.spriteName = "ui_setting_6";
            PushSprite.gameObject.GetComponent<UIButton>().normalSprite = "ui_setting_6";
        }
        else
        {
            PushOffLabel.SetActive(true);
            PushOffSprite.SetActive(true);
            PushOnSprite.SetActive(false);
            PushOnLabel.SetActive(false);
            PushSprite.spriteName = "ui_setting_5";
            PushSprite.gameObject.GetComponent<UIButton>().normalSprite = "ui_setting_5";
            AndroidNotificationManager.Instance.CancelAllLocalNotifications();
        }
    }

    public void EvaluateButtonClick()
    {

    }

    /// <summary>
    /// Sends the player to the store. It selects the store toggle, resets its scroll view,
    /// refreshes its grid cells and marks Store as the active tab. It unhides the tab area if
    /// m_bHideFlag is set, refreshes product data, and finally closes every popup, this one
    /// included.
    /// </summary>
    public void MagicStoneButtonClick()
    {
        DataManager.instance.GM.StoreToggleObject.Set(true, true);
        DataManager.instance.GM.StoreScrollView.ResetPosition();
        DataManager.instance.GM.StoreScrollGrid.UpdateAllCellData();

        DataManager.instance.m_eActiveTabType = DefineEnum.ActiveTabType.Store;

        if (DataManager.instance.m_bHideFlag)
        {
            DataManager.instance.GM.ClickHideTab();
        }

        DataManager.instance.StoreProductRefresh();
        PopupManager.instance.CloseAllPopup();
    }

    /// <summary>
    /// The social type is fixed to GooglePlay for both the leaderboard and the achievements.
    /// </summary>
    public void RankingButtonClick()
    {
        SocialManager.instance.ShowLeaderboard(DefineEnum.SocialType.GooglePlay);
    }
    public void AchievementClick()
    {
        SocialManager.instance.ShowAchievement(DefineEnum.SocialType.GooglePlay);
    }
    /// <summary>
    /// Uploads the locally saved data to the cloud. While savingflag is set, a click does nothing.
    /// </summary>
    public void SaveDataClick()
    {
        if (DataManager.instance.savingflag == true)
            return;

        // The result callback is assigned before the login check, so it is set even when the click
        // is refused for lack of login.
        CloudSaveManager.SaveResultCallback = DataManager.instance.CloudSaveDataCallback;

        if (SocialManager.instance.m_bLoginFlag == false)
        {
            PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("LoginPleaseText"), DefineEnum.PopupAddType.Overlap);
            return;
        }

        // Runs only when a SaveData entry exists in PlayerPrefs. The entry is stored as Base64 and
        // decoded to raw bytes for the upload. With no entry the click ends without any message.
        if (PlayerPrefs.HasKey("SaveData"))
        {
            // Starts DataManager's timeout handling before showing the preloader and sending the
            // request.
            DataManager.instance.savingTimeoutProcess();
            AndroidNativeUtility.ShowPreloader("Saving Data", "Wait 2 seconds please");
            CloudSaveManager.SaveRequest(Convert.FromBase64String(PlayerPrefs.GetString("SaveData")));
        }

    }
    /// <summary>
    /// Requests the cloud copy. loadingflag blocks repeat clicks, and the outcome goes to
    /// DataManager.CloudLoadDataCallback.
    /// </summary>
    public void LoadDataClick()
    {
        if (DataManager.instance.loadingflag == true)
            return;

        CloudSaveManager.LoadResultCallback = DataManager.instance.CloudLoadDataCallback;
        if (SocialManager.instance.m_bLoginFlag == false)
        {
            PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("LoginPleaseText"), DefineEnum.PopupAddType.Overlap);
            return;
        }

        // Unlike saving, this needs no local data, and the request is sent before the preloader is
        // shown.
        DataManager.instance.loadingTimeoutProcess();
        CloudSaveManager.LoadRequest();
        AndroidNativeUtility.ShowPreloader("Loading Data", "Wait 2 seconds please");
    }
    public void FacebookLoginButtonClick()
    {
    }

    public void GoogleLoginButtonClick()
    {
        SocialManager.instance.Login(DefineEnum.SocialType.GooglePlay);
    }

    public void ReviewButtonClick()
    {
        Application.OpenURL("market://details?id=com.example.app");
    }

    public void CouponButtonClick()
    {
        // The today-reward flag is cleared before the coupon popup is created, and the popup opens
        // with the Overlap add type.
        DataManager.instance.mCouponPopupTodayRewardUseFlag = false;
        PopupManager.instance.CreatePopup(DefineEnum.PopupType.CouponPopup, DefineEnum.PopupAddType.Overlap);
    }
    /// <summary>
    /// Opens the language selection popup with the Overlap add type.
    /// </summary>
    public void LanguageButtonClick()
    {
        PopupManager.instance.CreatePopup(DefineEnum.PopupType.LanguagePopup, DefineEnum.PopupAddType.Overlap);
    }
    /// <summary>
    /// Opens the VocPopup with the Overlap add type.
    /// </summary>
    public void ClickBugReportButton()
    {
        PopupManager.instance.CreatePopup(DefineEnum.PopupType.VocPopup, DefineEnum.PopupAddType.Overlap);
    }
}
