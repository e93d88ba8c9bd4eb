/*
 * Holds the game's localized strings as a singleton. There is one source table per language,
 * filled through AddText, and one active table, TextList, that lookups read. TextInitialize or
 * LoadText copies the chosen language's table into TextList and then clears that source, so
 * switching language later needs the text added again. GetText returns the string for a key. If
 * the active table is null or empty, it first asks DataManager to read the text data, and it
 * returns the key itself when the key is missing. SetFont and SetForceFont give labels one of the
 * two fonts loaded in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

namespace HDTextLanguage
{
    public class TextManager : MonoBehaviour
    {
        /// <summary>
        /// Per-language source tables keyed by text code. Each is emptied once its contents are
        /// copied into TextList.
        /// </summary>
        private Dictionary<string, string> KoreanTextList, EnglishTextList, SpainishTextList,
           JapaneseTextList, FrenchTextList, ChieseSimplifiedTextList, ChineseTraditionalTextList, RussianTextList;

        /// <summary>
        /// Active table read by GetText. It is a separate copy, so clearing a source table leaves
        /// it intact.
        /// </summary>
        Dictionary<string, string> TextList;

        private static TextManager _instance;

        bool Initialize = false;

        /// <summary>
        /// Returns the scene's TextManager, or creates one on a new GameObject that is kept across
        /// scene loads. Unity runs Awake during AddComponent, so the tables exist before the getter
        /// returns.
        /// </summary>
        public static TextManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(TextManager)) as TextManager;

                    if (_instance == null)
                    {


                        var go = new GameObject("TextManager");
                        DontDestroyOnLoad(go);

                        _instance = go.AddComponent<TextManager>();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Fonts loaded from Resources in Awake. SetFont uses JPFont for Japanese and newFont for
        /// codes other than English and Korean.
        /// </summary>
        Font newFont;
        Font JPFont;

        /// <summary>
        /// Creates the empty source tables; AddText depends on this having run.
        /// </summary>
        void Awake()
        {
            KoreanTextList = new Dictionary<string, string>();
            EnglishTextList = new Dictionary<string, string>();
            SpainishTextList = new Dictionary<string, string>();
            JapaneseTextList = new Dictionary<string, string>();
            FrenchTextList = new Dictionary<string, string>();
            ChieseSimplifiedTextList = new Dictionary<string, string>();
            ChineseTraditionalTextList = new Dictionary<string, string>();
            RussianTextList = new Dictionary<string, string>();
            newFont = (Font)Resources.Load("Font/NanumGothicBold", typeof(Font));
            JPFont = (Font)Resources.Load("Font/NotoSansCJK", typeof(Font));
        }

        /// <summary>
        /// Picks the active language. With no country code yet, it follows the device language,
        /// maps any unlisted language to English and records the matching code in DataManager.
        /// Otherwise the stored code decides. In both cases the choice is saved.
        /// </summary>
        public void TextInitialize()
        {
            if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.None)
            {
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Korean:
                        TextList = new Dictionary<string, string>(KoreanTextList);
                        // Clearing after the copy empties the source only; TextList keeps its own
                        // entries.
                        KoreanTextList.Clear();
                        DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.KR;
                        break;
                    case SystemLanguage.Spanish:
                        TextList = new Dictionary<string, string>(SpainishTextList);
                        SpainishTextList.Clear();
                        DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.ES;
                        break;
                    case SystemLanguage.Japanese:
                        TextList = new Dictionary<string, string>(JapaneseTextList);
                        JapaneseTextList.Clear();
                        DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.JP;
                        break;
                    case SystemLanguage.French:
                        TextList = new Dictionary<string, string>(FrenchTextList);
                        FrenchTextList.Clear();
                        DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.FR;
                        break;
                    case SystemLanguage.ChineseSimplified:
                        TextList = new Dictionary<string, string>(ChieseSimplifiedTextList);
                        ChieseSimplifiedTextList.Clear();
                        DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.CN;
                        break;
                    case SystemLanguage.ChineseTraditional:
                        TextList = new Dictionary<string, string>(ChineseTraditionalTextList);
                        ChineseTraditionalTextList.Clear();
                        DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.TW;
                        break;
                    case SystemLanguage.Russian:
                        TextList = new Dictionary<string, string>(RussianTextList);
                        RussianTextList.Clear();
                        DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.RU;
                        break;
                    default:
                        TextList = new Dictionary<string, string>(EnglishTextList);
                        EnglishTextList.Clear();
                        DataManager.instance.m_eCountryCode = DefineEnum.HDCountryCode.US;
                        break;
                }
            }
            else
            {
                // Codes without a case, including US, fall through to the English table.
                switch (DataManager.instance.m_eCountryCode)
                {
                    case DefineEnum.HDCountryCode.KR:
                        {
                            TextList = new Dictionary<string, string>(KoreanTextList);
                            KoreanTextList.Clear();
                        }
                        break;
                    case DefineEnum.HDCountryCode.ES:
                        {
                            TextList = new Dictionary<string, string>(SpainishTextList);
                            SpainishTextList.Clear();
                        }
                        break;
                    case DefineEnum.HDCountryCode.JP:
                        {
                            TextList = new Dictionary<string, string>(JapaneseTextList);
                            JapaneseTextList.Clear();
                        }
                        break;
                    case DefineEnum.HDCountryCode.FR:
                        {
                            TextList = new Dictionary<string, string>(FrenchTextList);
                            FrenchTextList.Clear();
                        }
                        break;
                    case DefineEnum.HDCountryCode.CN:
                        {
                            TextList = new Dictionary<string, string>(ChieseSimplifiedTextList);
                            ChieseSimplifiedTextList.Clear();
                        }
                        break;
                    case DefineEnum.HDCountryCode.TW:
                        {
                            TextList = new Dictionary<string, string>(ChineseTraditionalTextList);
                            ChineseTraditionalTextList.Clear();
                        }
                        break;
                    case DefineEnum.HDCountryCode.RU:
                        {
                            TextList = new Dictionary<string, string>(RussianTextList);
                            RussianTextList.Clear();
                        }
                        break;
                    default:
                        {
                            TextList = new Dictionary<string, string>(EnglishTextList);
                            EnglishTextList.Clear();
                        }
                        break;
                }
            }
            // Runs after both branches, so a code taken from the device language is stored as
            // well.
            SaveLanguageData();
        }

        /// <summary>
        /// The enum is stored as its integer value and written out immediately with
        /// PlayerPrefs.Save.
        /// </summary>
        public void SaveLanguageData()
        {
            PlayerPrefs.SetInt("LanguageSave", (int)DataManager.instance.m_eCountryCode);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Empties every source table that exists and skips any not yet created. TextList and the
        /// country code are left as they are, so lookups keep working.
        /// </summary>
        public void Reset()
        {
            if (KoreanTextList != null)
            {
                KoreanTextList.Clear();
            }
            if (EnglishTextList != null)
            {
                EnglishTextList.Clear();
            }
            if (SpainishTextList != null)
            {
                SpainishTextList.Clear();
            }
            if (JapaneseTextList != null)
            {
                JapaneseTextList.Clear();
            }
            if (FrenchTextList != null)
            {
                FrenchTextList.Clear();
            }
            if (ChieseSimplifiedTextList != null)
            {
                ChieseSimplifiedTextList.Clear();
            }
            if (ChineseTraditionalTextList != null)
            {
                ChineseTraditionalTextList.Clear();
            }
            if (RussianTextList != null)
            {
                RussianTextList.Clear();
            }
        }

        /// <summary>
        /// Adds one string to the given language's source table. Dictionary.Add throws if that
        /// title is already present in the language. Codes without a case, such as None, are
        /// dropped.
        /// </summary>
        public void AddText(DefineEnum.HDCountryCode CountryCode, string title, string text)
        {
            switch (CountryCode)
            {
                case DefineEnum.HDCountryCode.KR:
                    KoreanTextList.Add(title, text);
                    break;
                case DefineEnum.HDCountryCode.US:
                    EnglishTextList.Add(title, text);
                    break;
                case DefineEnum.HDCountryCode.ES:
                    SpainishTextList.Add(title, text);
                    break;
                case DefineEnum.HDCountryCode.JP:
                    JapaneseTextList.Add(title, text);
                    break;
                case DefineEnum.HDCountryCode.FR:
                    FrenchTextList.Add(title, text);
                    break;
                case DefineEnum.HDCountryCode.CN:
                    ChieseSimplifiedTextList.Add(title, text);
                    break;
                case DefineEnum.HDCountryCode.TW:
                    ChineseTraditionalTextList.Add(title, text);
                    break;
                case DefineEnum.HDCountryCode.RU:
                    RussianTextList.Add(title, text);
                    break;
            }
        }


        /// <summary>
        /// Like TextInitialize, but it chooses only by device language. It neither reads nor
        /// changes the stored country code and saves nothing. So a Korean device whose code is US
        /// loads Korean text here.
        /// </summary>
        public void LoadText()
        {
            if (TextList != null)
            {
                TextList = null;
            }
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean:
                    TextList = new Dictionary<string, string>(KoreanTextList);
                    KoreanTextList.Clear();
                    break;
                case SystemLanguage.Spanish:
                    TextList = new Dictionary<string, string>(SpainishTextList);
                    SpainishTextList.Clear();
                    break;
                case SystemLanguage.Japanese:
                    TextList = new Dictionary<string, string>(JapaneseTextList);
                    JapaneseTextList.Clear();
                    break;
                case SystemLanguage.French:
                    TextList = new Dictionary<string, string>(FrenchTextList);
                    FrenchTextList.Clear();
                    break;
                case SystemLanguage.ChineseSimplified:
                    TextList = new Dictionary<string, string>(ChieseSimplifiedTextList);
                    ChieseSimplifiedTextList.Clear();
                    break;
                case SystemLanguage.ChineseTraditional:
                    TextList = new Dictionary<string, string>(ChineseTraditionalTextList);
                    ChineseTraditionalTextList.Clear();
                    break;
                case SystemLanguage.Russian:
                    TextList = new Dictionary<string, string>(RussianTextList);
                    RussianTextList.Clear();
                    break;
                default:
                    TextList = new Dictionary<string, string>(EnglishTextList);
                    EnglishTextList.Clear();
                    break;
            }
        }

        /// <summary>
        /// A null or empty active table triggers DataManager.ReadTextData before the lookup. A
        /// missing key returns the key unchanged; GetText("StoryCompleteMent") yields
        /// "StoryCompleteMent" when absent, so callers see the code instead of null.
        /// </summary>
        public string GetText(string codeKey)
        {
            if (TextList == null)
            {
                DataManager.instance.ReadTextData();
            }
            else if (TextList.Count == 0)
            {
                DataManager.instance.ReadTextData();
            }

            if (TextList.ContainsKey(codeKey))
            {
                return TextList[codeKey];
            }
            else
            {
                return codeKey;
            }
        }

        /// <summary>
        /// English and Korean keep the label's own font. Japanese gets JPFont, and every other
        /// code, including None, gets newFont. Null labels are ignored.
        /// </summary>
        public void SetFont(UILabel label)
        {
            if (label != null)
            {
                switch (DataManager.instance.m_eCountryCode)
                {
                    case DefineEnum.HDCountryCode.US:
                    case DefineEnum.HDCountryCode.KR:
                        break;
                    case DefineEnum.HDCountryCode.JP:
                        {
                            label.trueTypeFont = JPFont;
                        }
                        break;
                    default:
                        {
                            label.trueTypeFont = newFont;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Applies newFont whatever the language; null labels are ignored.
        /// </summary>
        public void SetForceFont(UILabel label)
        {
            if (label != null)
            {
                label.trueTypeFont = newFont;
            }
        }

    }
}
