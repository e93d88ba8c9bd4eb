/*
 * Shows one entry in a language picker. DataSetting labels the cell with the native name for its
 * country code and highlights it with sprite "ui_6" if it is the current language. A click stores
 * that code in DataManager, saves it to PlayerPrefs and the data file, and then reloads the "Logo"
 * scene.
 */
using DefineEnum;
using UnityEngine;

public class LanguageCellObject : MonoBehaviour
{
    public UILabel          LanguageLabel;
    public HDCountryCode    CountryCode;

    public UISprite         BackgroundSprite;
    public UIButton         Button;

    void Awake()
    {
        HDTextLanguage.TextManager.instance.SetForceFont(LanguageLabel);
    }

    public void DataSetting(HDCountryCode codeType)
    {
        CountryCode = codeType;
        
        // A code not listed here leaves the label text unchanged.
        switch (CountryCode)
        {
            case HDCountryCode.US:
                LanguageLabel.text = "English";
                break;

            case HDCountryCode.ES:
                LanguageLabel.text = "Español";
                break;

            case HDCountryCode.FR:
                LanguageLabel.text = "Français";
                break;

            case HDCountryCode.JP:
                LanguageLabel.text = "日本語";
                break;

            case HDCountryCode.KR:
                LanguageLabel.text = "한국어";
                break;

            case HDCountryCode.CN:
                LanguageLabel.text = "简体中文";
                break;

            case HDCountryCode.TW:
                LanguageLabel.text = "繁體中文";
                break;
                
            case HDCountryCode.RU:
                LanguageLabel.text = "русский язык";
                break;
        }

        if (DataManager.instance.m_eCountryCode == CountryCode)
        {
            BackgroundSprite.spriteName = "ui_6";
            Button.normalSprite = "ui_6";
        }
    }

    public void ClickButton()
    {
        // The code must be set first because SaveLanguageData reads it back from DataManager.
        DataManager.instance.m_eCountryCode = CountryCode;

        // 변경된 언어 세이브
        SaveLanguageData();

        DataManager.instance.SaveDataFile();

        UnityEngine.SceneManagement.SceneManager.LoadScene("Logo");
    }

    public void SaveLanguageData()
    {
        PlayerPrefs.SetInt("LanguageSave", (int)DataManager.instance.m_eCountryCode);
        PlayerPrefs.Save();
    }

    
}
