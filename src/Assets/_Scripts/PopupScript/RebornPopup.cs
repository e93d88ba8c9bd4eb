/*
 * Reborn popup. InitializePopup computes the point reward pt from the last played wave and shows
 * it with the accumulated points and the ranking change. Both reborn buttons require the last wave
 * to be at least 100, and the super button also spends magic stones. RebornPlay then marks the
 * game as reborning and records a start time. UpdatePopup polls that time and, four seconds later,
 * runs process once: it resets the run to wave 1, grants the points (doubled if chosen), reports
 * the ranking and closes all popups.
 */
using UnityEngine;
using DormeBex;
using DG.Tweening;
using HDNetwork;
using HDTextLanguage;

public class RebornPopup : PopupBase
{
    public UILabel TitleLabel;
    public UILabel RankingLabel;
    public UILabel BottomTextLabel1;
    public UILabel BottomTextLabel2;
    public UILabel BottomTextLabel3;

    public UILabel Box1LeftTitleLabel;
    public UILabel Box1RightTitleLabel;
    public UILabel Box1LeftCommentLabel;
    public UILabel Box1RightCommentLabel;

    public UILabel Box2TitleLabel;
    public UILabel PointLabel;
    public UILabel PointCommentLabel;

    public UILabel Button2xLabel;
    public UILabel MagicStoneLabel;
    public UILabel RebornButtonLabel;

    public UILabel RebornScoreLabel;

    public UISprite RebornObject;

    private DataManager DM;

    /// <summary>
    /// RebornPlay sets ReborningTime and ReborningInit, and UpdatePopup reads them. mDoubleReward
    /// records which button started the reborn. pt holds the base reward, computed once at
    /// initialization.
    /// </summary>
    private float ReborningTime;
    private bool mDoubleReward;
    private bool ReborningInit;
    private int pt;

    protected override void InitializePopup()
    {
        m_MeObject = gameObject;

        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = GetComponentInChildren<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();
        BackgroundObject = transform.FindChild("BackgroundPanel").gameObject;

        SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

        DeleteDelegate = DeleteMethod;

        DM = DataManager.instance;

        TextManager.instance.SetFont(TitleLabel);
        TextManager.instance.SetFont(RankingLabel);
        TextManager.instance.SetFont(BottomTextLabel1);
        TextManager.instance.SetFont(BottomTextLabel2);
        TextManager.instance.SetFont(BottomTextLabel3);

        TextManager.instance.SetFont(Box1LeftTitleLabel);
        TextManager.instance.SetFont(Box1RightTitleLabel);
        TextManager.instance.SetFont(Box1LeftCommentLabel);
        TextManager.instance.SetFont(Box1RightCommentLabel);

        TextManager.instance.SetFont(Box2TitleLabel);
        TextManager.instance.SetFont(PointLabel);
        TextManager.instance.SetFont(PointCommentLabel);

        TextManager.instance.SetFont(Button2xLabel);
        TextManager.instance.SetFont(MagicStoneLabel);
        TextManager.instance.SetFont(RebornButtonLabel);

        TextManager.instance.SetFont(RebornScoreLabel);

        // pt comes from the last played wave. When the Angel conqueror is open, the label shows pt
        // times its ability, cast to long. That is the same formula process uses when awarding,
        // but shown before any doubling.
        pt = DM.ConquerorPointCal(DM.m_nLastPlayWave);
        if (DM.GetConquerorisOpened(DefineEnum.ConquerorType.Angel))
        {
            PointLabel.text = string.Format(CommonHeader.GoldFormat, (long)(pt * DM.GetConquerorAbility(DefineEnum.ConquerorType.Angel)));
        }
        else
        {
            PointLabel.text = string.Format(CommonHeader.GoldFormat, pt);
        }
        // Uses NGUI color tags: the title is white, and the accumulated point total is green with
        // thousands separators.
        RebornScoreLabel.text = $"[FFFFFF]{TextManager.instance.GetText("BossResultPopup_PrevScoreTitleText")}[-]\n[4cee38]{DataManager.instance.AccConquerorPoint.ToString("#,##0")}[-]";
        TitleLabel.text = TextManager.instance.GetText("RebornButtonText");
        // With no accumulated points, both the rank and the change show dashes. Otherwise the
        // change is Now minus Prev. A positive value (a higher rank number) shows a blue down
        // arrow; a negative value shows a red up arrow with the absolute difference. For example,
        // prev 10 and now 7 gives a red up arrow with 3.
        if (DataManager.instance.AccConquerorPoint == 0)
        {
            RankingLabel.text = string.Format(TextManager.instance.GetText("EvolutionRankintTitleText"), "-", "[FFFFFF]-[-]");
        }
        else if (DataManager.instance.mConquerorNowRanking - DataManager.instance.mConquerorPrevRanking == 0)
        {
            RankingLabel.text = string.Format(TextManager.instance.GetText("EvolutionRankintTitleText"), DataManager.instance.mConquerorNowRanking, "[FFFFFF]-[-]");
        }
        else if (DataManager.instance.mConquerorNowRanking - DataManager.instance.mConquerorPrevRanking > 0)
        {
            RankingLabel.text = string.Format(TextManager.instance.GetText("EvolutionRankintTitleText"), DataManager.instance.mConquerorNowRanking, $"[0000FF]▼{DataManager.instance.mConquerorNowRanking - DataManager.instance.mConquerorPrevRanking}[-]");
        }
        else if (DataManager.instance.mConquerorNowRanking - DataManager.instance.mConquerorPrevRanking < 0)
        {
            RankingLabel.text = string.Format(TextManager.instance.GetText("EvolutionRankintTitleText"), DataManager.instance.mConquerorNowRanking, $"[FF0000]▲{DataManager.instance.mConquerorPrevRanking - DataManager.instance.mConquerorNowRanking}[-]");
        }
        else
        {
            RankingLabel.text = string.Format(TextManager.instance.GetText("EvolutionRankintTitleText"), "-", "[FFFFFF]-[-]");
        }
        BottomTextLabel1.text = TextManager.instance.GetText("EvolutionBottomText1");
        BottomTextLabel2.text = TextManager.instance.GetText("EvolutionBottomText2");
        BottomTextLabel3.text = TextManager.instance.GetText("EvolutionBottomText3");

        Box1LeftTitleLabel.text = TextManager.instance.GetText("EvolutionBox1LeftTitle");
        Box1LeftCommentLabel.text = TextManager.instance.GetText("EvolutionBox1CommentText");

        Box1RightTitleLabel.text = TextManager.instance.GetText("EvolutionBox1RightTitle");
        Box1RightCommentLabel.text = TextManager.instance.GetText("EvolutionBox1RightCommentText");

        Box2TitleLabel.text = TextManager.instance.GetText("EvolutionBox2TitleText");
        PointCommentLabel.text = TextManager.instance.GetText("EvolutionBox2CommentText");

        Button2xLabel.text = TextManager.instance.GetText("EvolutionLeftButtonText");
        RebornButtonLabel.text = TextManager.instance.GetText("EvolutionRightButtonText");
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
        // Waits in real time, unaffected by Time.timeScale, until more than 4 seconds after
        // RebornPlay, and only while GM.ReborningFlag stays set.
        if (DataManager.instance.GM.ReborningFlag && ReborningInit && Time.realtimeSinceStartup - ReborningTime > 4f)
        {
            process();
            // ReborningInit is cleared before closing so that process cannot run again on a later
            // frame.
            ReborningInit = false;
            PopupManager.instance.CloseAllPopup();
        }
    }

    protected override void LateUpdatePopup()
    {
    }

    public void ClickOKButton()
    {
        DeleteMethod();
    }

    public void DeleteMethod()
    {
        ClosePopup();
    }

    public void ClickSuperRebornButton()
    {
        // A reborn needs a last played wave of at least 100; at wave 99 this only shows a toast.
        if(DM.m_nLastPlayWave < 100 )
        {
            PopupManager.instance.CreateToast(TextManager.instance.GetText("ConquerorWaveLackText"));
        }
        else if (DM.m_nMagicStone >= CommonHeader.ConquerorSuperRewardCost)
        {
            // The stones are deducted at click time, before the 4-second wait in UpdatePopup.
            DM.UseMagicStone(CommonHeader.ConquerorSuperRewardCost);    // 마법석 뺌
            RebornPlay(true);
        }
        else
        {
            PopupManager.instance.CreateToast(TextManager.instance.GetText("MagicStoneLack"));
        }
    }

    public void ClickNormalRebornButton()
    {
        if (DM.m_nLastPlayWave < 100)
        {
            PopupManager.instance.CreateToast(TextManager.instance.GetText("ConquerorWaveLackText"));
        }
        else
        {
            RebornPlay();
        }
    }

    /// <summary>
    /// Only arms the reborn. It stores the start time on both this popup and GM, sets
    /// GM.ReborningFlag, and shows the reborn effect and the touch-blocking object. The actual
    /// reset waits for UpdatePopup.
    /// </summary>
    void RebornPlay(bool DoubleReward = false)
    {
        ReborningTime = Time.realtimeSinceStartup;
        ReborningInit = true;
        mDoubleReward = DoubleReward;
        DataManager.instance.GM.ReborningFlag = true;
        DataManager.instance.GM.ReborningTime = Time.realtimeSinceStartup;
        RebornObject.gameObject.SetActive(true);
        DataManager.instance.GM.ReborningTouchBlockObject.SetActive(true);
    }

    void process()
    {
        // Keeps the highest wave ever reached before the wave counters are reset to 1.
        if (DM.mHighRevivalWave < DM.m_nLastPlayWave)
        {
            DM.mHighRevivalWave = DM.m_nLastPlayWave;
        }

        DM.m_nLastPlayWave = 1;
        DM.m_nNowWave = 1;

        DM.GM.AutoNextFlag = false;

        DM.GM.AutoNextWaveSprite.SetActive(true);
        DM.GM.AutoNextWaveButtonObject.SetActive(true);

        DM.GM.AutoCheckSprite.spriteName = "ui_mainnew_10";
        DM.GM.AutoCheckSpriteButton.normalSprite = "ui_mainnew_10";

        // Every hero stat level returns to 1 before GameHeroDataInit is called.
        DM.m_nHeroAttLevel = 1;
        DM.m_nHeroSwordLevel = 1;
        DM.m_nHeroHpLevel = 1;
        DM.m_nHeroDefLevel = 1;
        DM.m_nHeroCriticalLevel = 1;
        DM.m_nHeroRecoveryLevel = 1;

        DM.GameHeroDataInit(false, false);

        DM.StoryReset();

        DM.SetStoryGoldBonus();

        // The list cells are refreshed after the levels and the story bonus change, so the tabs
        // show the reset values.
        ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.CharacterStatTab);
        ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.SkillGoldCheck);
        ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.SkillUnlockCheck);


        DM.mRevivalCount++;

        DM.GM.NextWaveButtonProcess();

        // Doubling changes the field itself, and the Angel multiplier then applies to the doubled
        // value. For example, pt 500 becomes 1000, and with an ability of 1.5 the player gains
        // 1500.
        if (mDoubleReward)
        {
            pt = pt * 2;
        }

        if (DM.GetConquerorisOpened(DefineEnum.ConquerorType.Angel))
        {
            DM.addConquerorPoint((long)(pt * DM.GetConquerorAbility(DefineEnum.ConquerorType.Angel)));
        }
        else
        {
            DM.addConquerorPoint(pt);
        }

        DM.Storyinitialize();

        DM.GM.StoryTabObject.Clear();
        DM.GM.StoryTabObject.AddList();



        // Every skill goes back to level 0, and only the first skill in the list stays unlocked.
        for (int i = 0; i < DM.m_vHeroSkillData.Count; i++)
        {
            DM.m_vHeroSkillData[i].nSkillLevel = 0;
            DM.m_vHeroSkillData[i].bSkillUnlockStateFlag = i == 0 ? true : false;
        }
        DM.SetSkillInitialize();

        DM.GM.SkillButtonInitialize();

        ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.ConquerorRefresh);


        // Sends a Web_RegistRebornRanking request before the game moves to wave 1.
        NetworkManager.instance.Web_Request(new Web_RegistRebornRanking(null), false);


        DM.GoGameWave(1);
    }
}
