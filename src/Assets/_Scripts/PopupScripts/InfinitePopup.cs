/*
 * Shows the infinite-dungeon entry screen with the player's best score, kill count and ranking,
 * and pauses the game while it is open. Every exit shown here unpauses the game: closing runs
 * DeleteMethod, which is also registered as DeleteDelegate, and entering starts the dungeon before
 * closing all popups.
 */
using UnityEngine;

public class InfinitePopup : DormeBex.PopupBase {
    public UILabel InfiniteTitleLabel;
    public UILabel MyScoreLabel;
    public UILabel KilledMonsterLabel;
    public UILabel RankingLabel;
    public UILabel EnterButtonLabel;
    public UILabel TicketLabel;

    bool bEnjoyfulFlag = false;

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

        HDTextLanguage.TextManager.instance.SetFont(InfiniteTitleLabel);
        HDTextLanguage.TextManager.instance.SetFont(MyScoreLabel);
        HDTextLanguage.TextManager.instance.SetFont(KilledMonsterLabel);
        HDTextLanguage.TextManager.instance.SetFont(RankingLabel);
        HDTextLanguage.TextManager.instance.SetFont(EnterButtonLabel);
        HDTextLanguage.TextManager.instance.SetFont(TicketLabel);

        InfiniteTitleLabel.text = HDTextLanguage.TextManager.instance.GetText("InfiniteTitleText");
        EnterButtonLabel.text = HDTextLanguage.TextManager.instance.GetText("EnterButtonText");

        // The game is paused here, and each exit path is responsible for calling GamePause(false).
        DataManager.instance.GamePause(true);
        // Registering DeleteMethod means a removal triggered through DeleteDelegate also unpauses
        // the game, not just the close button.
        DeleteDelegate = this.DeleteMethod;

        // 나의 주간 최대 클리어 스테이지
        MyScoreLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("InfiniteMyScoreText"), DataManager.instance.mInfiniteBestScore);
        // 웨이브 중에 죽인 몬스터
        KilledMonsterLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("InfiniteKilledMonsterText"), DataManager.instance.mInfiniteMonsterKillCount);
        // 나의 랭킹
        RankingLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_Ranking") + string.Format(" [5ff280]{0}[-]", DataManager.instance.mInfiniteBestRanking);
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

    public void ClickCloseButton()
    {
        DeleteMethod();
    }

    /// <summary>
    /// The game is unpaused before ClosePopup, the same order the close button uses.
    /// </summary>
    public void DeleteMethod()
    {
        DataManager.instance.GamePause(false);
        ClosePopup();
    }

    /// <summary>
    /// Starts the dungeon at wave 0, then closes every open popup, this one included, and finally
    /// unpauses the game.
    /// </summary>
    public void ClickEnterInfiniteDungeon()
    {
        DataManager.instance.GoInfiniteDungeonWave(0);
        DormeBex.PopupManager.instance.CloseAllPopup();
        DataManager.instance.GamePause(false);
    }
}
