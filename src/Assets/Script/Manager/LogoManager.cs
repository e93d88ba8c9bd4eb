/*
 * Runs the startup logo screen: Start applies screen settings, loads text and saved language data
 * and calls GCMInit, then the first LateUpdate starts the logo tween sequence, which ends by
 * loading the Title scene. m_bIsLoading keeps the sequence from starting more than once.
 */
using System.Collections;
using DefineEnum;
using HDNative;
using HDTextLanguage;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class LogoManager : MonoBehaviour
{
    public TweenAlpha LogoAlpha;
    public TweenScale LogoScale;

    private bool m_bIsLoading;

    private void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Screen.SetResolution( 720, 1280 , true);
        m_bIsLoading = false;

        DataManager.instance.ReadTextData();
        // Runs between ReadTextData and TextInitialize, so the saved country code is set before
        // text initialization.
        LoadLanguageData();

        TextManager.instance.TextInitialize();

        NativeManager.instance.GCMInit();
    }

    /// <summary>
    /// Always returns 0. It restores m_eCountryCode from the int under LanguageSave and leaves the
    /// code unchanged when that key is absent.
    /// </summary>
    public long LoadLanguageData()
    {
        long dataLength = 0;

        if (PlayerPrefs.HasKey("LanguageSave"))
            DataManager.instance.m_eCountryCode = (DefineEnum.HDCountryCode)PlayerPrefs.GetInt("LanguageSave");

        return dataLength;
    }

    private void LateUpdate()
    {
        if (!m_bIsLoading)
        {
            StartCoroutine(LogoPlay());
            m_bIsLoading = true;
        }
    }

    IEnumerator LogoPlay()
    {
        yield return new WaitForSeconds(0.5f);

        LogoAlpha.duration = 0.2f;
        LogoAlpha.Play(true);
        LogoScale.duration = 0.2f;
        LogoScale.Play(true);

        // The timeline is a 0.5 s wait, a 0.2 s fade-in and scale, a 1.5 s hold and a 0.1 s
        // fade-out, so about 2.1 s passes before the load starts.
        yield return new WaitForSeconds(1.5f);
        LogoAlpha.duration = 0.1f;
        LogoAlpha.Play(false);

        yield return new WaitForSeconds(0.1f);

        StartCoroutine(LoadGameScene());
    }

    IEnumerator LoadGameScene()
    {
        var sync = SceneManager.LoadSceneAsync("Title");

        // Yields once per frame until the async load completes.
        while (!sync.isDone)
        {
            yield return true;
        }
    }
}
