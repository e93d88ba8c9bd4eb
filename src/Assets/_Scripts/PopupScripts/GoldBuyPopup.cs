/*
 * Plays the reward effect for buying gold. InitializePopup raises GoldBuyCompleteFlag, works out
 * the amount from the highest revival wave, and starts two coroutines: one spawns coins and then
 * clears the flag, the other spins and fades the backlight. CompleteButtonClick closes the popup
 * only after the flag has been cleared.
 */
using UnityEngine;
using System.Collections;
using System;

public class GoldBuyPopup : DormeBex.PopupBase
{
    public Transform GoldSprite;
    public UILabel GoldLabel;
    public GameObject BackLight;
    public UITexture Sprite;

    private int GetGold;

    public UILabel CloseLabel;

    protected override void InitializePopup()
    {
        DataManager.instance.GoldBuyCompleteFlag = true;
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

        Sprite = BackLight.GetComponent<UITexture>();
        // These coroutines start before GetGold is set, which is fine because CoinGetCeremony
        // yields until its 0.3 timer runs out before reading GetGold. Reading GetGold earlier
        // would find it still 0.
        StartCoroutine(CoinGetCeremony());
        StartCoroutine(BackLIght());

        // Rounds the wave divided by 100 upward. For example, wave 250 gives 2.5, which becomes 3,
        // times StoreDefaultBuyGold. Wave 0 gives 0 gold.
        GetGold = Convert.ToInt32(Mathf.CeilToInt(DataManager.instance.mHighRevivalWave / 100f) * CommonHeader.StoreDefaultBuyGold);

        GoldLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("Popup_GoldBuyText"), GetGold);
        CloseLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Close");

        // 다국어
        HDTextLanguage.TextManager.instance.SetFont(CloseLabel);
        // 다국어
        HDTextLanguage.TextManager.instance.SetFont(GoldLabel);
    }

    IEnumerator CoinGetCeremony()
    {
        float time = 0f;

        // The timers add Time.fixedDeltaTime once per frame, so the real waiting time depends on
        // the frame rate and not on wall-clock time.
        while (time < 0.3f)
        {
            time += Time.fixedDeltaTime;
            yield return null;
        }

        int minus = GetGold;

        // Splits the gold into five equal coins and puts any remainder in a sixth. For example,
        // 103 gives five coins of 20 and one coin of 3.
        for (int i = 0; i < 5; i++)
        {
            DataManager.instance.CreateCoin((GetGold / 5), GoldSprite.gameObject, DefineEnum.CoinGetType.Store);
            minus -= (GetGold / 5);
        }
        if(minus > 0)
            DataManager.instance.CreateCoin(minus, GoldSprite.gameObject, DefineEnum.CoinGetType.Store);

        while (time < 2.3f)
        {
            time += Time.fixedDeltaTime;
            yield return null;
        }
        DataManager.instance.GoldBuyCompleteFlag = false;

    }

    IEnumerator BackLIght()
    {
        float time = 0f;

        while(time < 4f)
        {
            time += Time.fixedDeltaTime;
            BackLight.transform.Rotate(new Vector3(0f, 0f, -20f * Time.fixedDeltaTime));
            if (time >= 3f)
            {
                // Fades alpha from 1 to 0 across the last timer unit, from 3 to 4, and the line
                // after the loop forces exactly 0.
                Sprite.alpha = 1f - ((time - 3f) / 1f);
            }
            yield return null;
        }
        Sprite.alpha = 0f;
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

    protected override void UpdatePopup()
    {
    }

    protected override void LateUpdatePopup()
    {
    }

    public void CompleteButtonClick()
    {
        // Clicks are ignored while GoldBuyCompleteFlag is still set, which lasts until
        // CoinGetCeremony's timer reaches 2.3.
        if (!DataManager.instance.GoldBuyCompleteFlag)
            ClosePopup();
    }
}
