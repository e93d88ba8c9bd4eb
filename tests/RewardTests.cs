using System;
using UnityEngine;
using Xunit;

// Rewards and coupons, played through the host's scenes against the game-server stand-in in this process.
public class RewardTests
{
    static void ToMain(string ntp = null, string dataDir = null)
    {
        Play.ToMain(Play.Server, ntp, dataDir);
    }

    static DataManager DM { get { return DataManager.instance; } }

    static string Coupon(string code)
    {
        Play.Do("tap PreferencesOpen");
        Play.Do("tap PreferencesPopup2(Clone)/CouponButtonClick");
        EngineHost.Run(1f);
        Play.Do("label CouponPopup(Clone)/CouponLabel " + code);
        Play.Do("tap CouponPopup(Clone)/CouponOkClick");
        EngineHost.Run(2f);
        return Play.Do("show TextLabel");
    }

    static void ClosePopups()
    {
        foreach (DormeBex.PopupBase p in UnityEngine.Object.FindObjectsOfType<DormeBex.PopupBase>()) UnityEngine.Object.Destroy(p.gameObject);
        DormeBex.PopupManager.instance.PopupReset();
        EngineHost.Run(0.5f);
    }

    // Settings -> Coupon -> the typed code -> Web_Coupon -> the server; CouponTextPopup lists what was given.
    // The same code again, and a code the server does not know, are answered with the game's refusal text.
    [Fact]
    public void CouponGivesItsItemsOnceAndRefusesUsedOrWrongCodes()
    {
        ToMain();
        long gold = DM.m_nGold;
        int stones = DM.m_nMagicStone;
        string shown = Coupon("welcome");
        Assert.Contains("CouponTextPopup(Clone)", shown);
        Assert.Contains("TextLabel: Gold 5000\\nMagic stones 20\\n\\nreceived!", shown);
        Assert.Equal(gold + 5000, DM.m_nGold);
        Assert.Equal(stones + 20, DM.m_nMagicStone);
        Play.Do("call CouponTextPopup OkButton");
        Play.Do("call CouponPopup ClosePopup");
        EngineHost.Run(1f);
        Play.Do("key escape");                        // the answer came after the wait began: the back key closes the settings
        EngineHost.Run(1f);
        Assert.DoesNotContain("PreferencesPopup2", Play.Do("show popup"));
        ClosePopups();

        int tickets = DM.BossTicket, artifacts = DM.ArtifactBuyFreeCount;
        Assert.Contains("Boss tickets 2\\nArtifact tickets 1", Coupon("BOSSDAY"));
        Assert.Equal(tickets + 2, DM.BossTicket);
        Assert.Equal(artifacts + 1, DM.ArtifactBuyFreeCount);
        ClosePopups();

        foreach (string refused in new[] { "WELCOME", "NOSUCHCODE" })
        {
            shown = Coupon(refused);
            Assert.Contains("TextPopup(Clone)", shown);
            Assert.Contains("TextLabel: This coupon is not valid.", shown);
            Assert.Equal(gold + 5000, DM.m_nGold);
            ClosePopups();
        }

        // The pre-registration reward: the character tab's top cell sends its coupon at the tenth tap, once.
        stones = DM.m_nMagicStone;
        for (int i = 0; i < 9; i++) Play.Do("tap CharacterCellObjectUp(Clone)/ClickPreBook");
        EngineHost.Run(2f);
        Assert.Equal(stones, DM.m_nMagicStone);
        Play.Do("tap CharacterCellObjectUp(Clone)/ClickPreBook");
        EngineHost.Run(2f);
        Assert.Contains("TextLabel: Magic stones 100\\nWeapon material 10", Play.Do("show TextLabel"));
        Assert.True(DM.PrebookFlag);
        ClosePopups();
        Program.Quit();
        ToMain(null, Play.DataDir);
        for (int i = 0; i < 10; i++) Play.Do("tap CharacterCellObjectUp(Clone)/ClickPreBook");
        EngineHost.Run(2f);
        Assert.DoesNotContain("TextPopup", Play.Do("show popup"));
        Assert.Equal(stones + 100, DM.m_nMagicStone);
    }

    // Connect and auto reward: at the start the game asks the server (Web_AutoReward) whether rewards wait and
    // shows the button; ClickConnetReward claims them (Web_GetAutoReward -> each code through Web_Coupon) once.
    [Fact]
    public void ConnectRewardClaimsTheServersWaitingRewardsOnce()
    {
        ToMain();
        GameMain gm = UnityEngine.Object.FindObjectOfType<GameMain>();
        Assert.True(gm.ConnectRewardObject.activeSelf);
        long gold = DM.m_nGold;
        float buff = DM.m_vStoreBuffData[(int)DefineEnum.StoreBuffType.Gold].fTime;
        Play.Do("tap ConnectRewardObject");
        EngineHost.Run(2f);
        Assert.Contains("TextLabel: Gold 1000\\nGold x2 1800 s", Play.Do("show TextLabel"));
        Assert.Equal(gold + 1000, DM.m_nGold);
        Assert.True(DM.m_vStoreBuffData[(int)DefineEnum.StoreBuffType.Gold].fTime > buff + 1700);
        Assert.False(gm.ConnectRewardObject.activeSelf);
        Play.Do("key escape");                        // the wait is over: the back key closes the answer
        EngineHost.Run(1f);
        Assert.DoesNotContain("CouponTextPopup", Play.Do("show popup"));
        ClosePopups();

        Play.Do("call GameMain ClickConnetReward");   // claimed: the button is gone and a second call sends nothing
        EngineHost.Run(2f);
        Assert.DoesNotContain("CouponTextPopup", Play.Do("show"));
        Assert.Equal(gold + 1000, DM.m_nGold);
    }

    // Offline money: the save keeps the time server's time; a start after time away offers the comeback gold,
    // m_nWaveInMaxGoldCount * 0.1 a minute (at most 10 hours). Without a time server nothing is offered.
    [Fact]
    public void OfflineMoneyPaysForTheMinutesAwayByTheTimeServer()
    {
        ToMain(Play.Ntp);
        string dir = Play.DataDir;
        Program.Quit();
        GameServer.ClockAhead = TimeSpan.FromMinutes(30);
        ToMain(Play.Ntp, dir);
        GameMain gm = UnityEngine.Object.FindObjectOfType<GameMain>();
        Assert.True(gm.ComebackGoldButton.activeSelf);
        long gold = DM.m_nGold;
        Play.Do("tap ComebackGoldButton");
        EngineHost.Run(1f);
        double minutes = (EvriRen.NTPClient.CurrentTime() - DM.ServerRealTime).TotalMinutes;
        long money = long.Parse(GameObject.Find("OfflineMoneyPopup(Clone)/MoneyLabel").GetComponent<UILabel>().text.Replace(",", ""));
        Assert.InRange(money, (long)(DM.m_nWaveInMaxGoldCount * 0.1 * (minutes - 0.5)), (long)(DM.m_nWaveInMaxGoldCount * 0.1 * minutes) + 1);
        Assert.True(money > 0);
        Play.Do("call OfflineMoneyPopup ClickYesButton");
        EngineHost.Run(1f);
        Assert.Equal(gold + money, DM.m_nGold);
        Assert.False(gm.ComebackGoldButton.activeSelf);
        Program.Quit();

        GameServer.ClockAhead = TimeSpan.FromMinutes(60);
        try
        {
            ToMain(null, dir);                          // an hour later, but no time server: no comeback gold
            Assert.False(UnityEngine.Object.FindObjectOfType<GameMain>().ComebackGoldButton.activeSelf);
        }
        finally { GameServer.ClockAhead = TimeSpan.Zero; }
    }

    // Play-time reward: the PlayReward table's first row (5000 gold after 300 s of play) is refused before its
    // time and paid after it; the next row (magic stones) follows.
    [Fact]
    public void PlayRewardPaysEachRowAfterItsPlayTime()
    {
        ToMain();
        long gold = DM.m_nGold;
        Play.Do("tap PlayRewardButtonObject");
        Play.Do("call PlayRewardPopup GetButtonClick");  // too early: nothing
        EngineHost.Run(1f);
        Assert.Equal(0, DM.NowPlayRewardIndex);
        Play.Do("call PlayRewardPopup Exit");
        EngineHost.Run(1f);

        EngineHost.Run(300f);                            // five minutes of play
        Assert.Contains("PlayRewardTimeLabel: Get reward!", Play.Do("show PlayReward"));
        Play.Do("tap PlayRewardButtonObject");
        Assert.Contains("NowRewardLabel: 5000 gold", Play.Do("show NowReward"));
        Play.Do("call PlayRewardPopup GetButtonClick");
        Play.Landed(() => DM.m_nGold == gold + 5000);    // the coins fly to the counter on the wall clock
        Assert.Equal(gold + 5000, DM.m_nGold);
        Assert.Equal(1, DM.NowPlayRewardIndex);
        Assert.Contains("NowRewardLabel: 5 magic stones", Play.Do("show NowReward"));
    }

    static bool Active(string path) { GameObject g = GameObject.Find(path); return g != null && g.activeInHierarchy; }

    // Hurdle, mission and treasure rewards, played: a won wave 1 gives no hurdle reward; a saved game that has
    // reached wave 100 (and has done 8 special missions) gets it (gold, four materials, magic stones) when its next wave
    // ends, once. Waves played on hurt the hero 50 times: the 9th special mission (HeroDamage) pays 5 critical runes
    // (MissionRewardPopup). After a lost wave and 180 s of play the treasure chest comes by itself with a wave's second
    // monster; with 5 magic stones it gives five times ceil(highest wave / 100) * 20000 gold.
    [Fact]
    public void HurdleMissionAndTreasureRewardsComeFromPlayedWaves()
    {
        ToMain();
        for (int i = 0; i < 40 && Active("StoryPopup(Clone)"); i++) { Play.Do("call StoryPopup NextStory"); EngineHost.Run(1f); }
        Play.Do("tap StartButton");
        Assert.True(Play.RunUntil(() => DM.m_eGameState == DefineEnum.GameState.WAIT && DM.m_nNowWave == 2, 40f));
        EngineHost.Run(1f);
        Assert.False(Active("HudleRewardPopup(Clone)"));

        DM.m_nNowWave = DM.m_nLastPlayWave = DM.mHighRevivalWave = 100;   // saved, as a game that got there
        DM.nNowMissionIndex = 8;
        DM.bReviewPopupCompleteFlag = true;
        Program.Quit();
        ToMain(null, Play.DataDir);
        long gold = DM.m_nGold;
        int swords = DM.m_vHeroItemData[0].nItemCount, runes = DM.m_vRuneInfoList[DefineEnum.RuneType.Critical].nRuneValue;
        Play.Do("tap StartButton");                       // "Challenge wave 100"
        EngineHost.Run(1f);
        Play.Do("call BossStageOpenPopup ClickOKButton");
        Play.Do("call InfiniteStageOpenPopup ClickOKButton");
        Play.Do("call PackagePopup ExitButton");          // the offers shown at a start
        Play.Do("call BannerPopup ExitButton");
        Assert.False(Active("HudleRewardPopup(Clone)"));
        Assert.True(Play.RunUntil(() => DM.m_eGameState == DefineEnum.GameState.WAIT && Active("HudleRewardPopup(Clone)"), 60f));
        Assert.Contains("TextLabel: You passed a milestone wave!", Program.LabelTexts(GameObject.Find("HudleRewardPopup(Clone)")));
        Assert.InRange(DM.m_nGold, gold + 300000, gold + 310000);   // and the wave's own coins
        Assert.Equal(10, DM.m_nMagicStone);
        Assert.Equal(swords + 20, DM.m_vHeroItemData[0].nItemCount);
        Play.Do("key escape");
        EngineHost.Run(1f);

        bool lost = false;
        for (int i = 0; i < 400 && GameObject.Find("Treasure(Clone)") == null; i++)
        {
            EngineHost.Run(0.5f);
            lost |= DM.m_eGameResultType == DefineEnum.GameResultType.LOSE;
            Assert.False(Active("HudleRewardPopup(Clone)"));
            if (DormeBex.PopupManager.instance.PopupOpenCount() > 0) Play.Do("key escape");   // offers after a loss
            if (DM.m_eGameState == DefineEnum.GameState.WAIT && DM.GM.AutoButton.activeSelf) Play.Do("tap StartButton");
        }
        Assert.NotNull(GameObject.Find("Treasure(Clone)"));
        Assert.True(lost);
        Assert.Equal(DefineEnum.GameState.PLAY, DM.m_eGameState);

        Play.Do("tap AchievementTabButton");
        EngineHost.Run(1f);
        Play.Do("call AchievementTabScript ClickSpecialMissionReward");
        Assert.Contains("TextLabel: 5 " + HDTextLanguage.TextManager.instance.GetText("MissionRewardGetText"), Program.LabelTexts(GameObject.Find("MissionRewardPopup(Clone)")));
        Assert.Equal(runes + 5, DM.m_vRuneInfoList[DefineEnum.RuneType.Critical].nRuneValue);
        Assert.Equal(9, DM.nNowMissionIndex);
        Play.Do("call AchievementTabScript ClickSpecialMissionReward");   // the next one is not done: nothing
        Assert.Equal(9, DM.nNowMissionIndex);

        gold = DM.m_nGold;
        Play.Do("tap Treasure(Clone)");
        EngineHost.Run(1f);
        Assert.Contains("GoldGoldLabel: 20000", Program.LabelTexts(GameObject.Find("TreasurePopup(Clone)")));
        TreasurePopup chest = GameObject.Find("TreasurePopup(Clone)").GetComponent<TreasurePopup>();
        Assert.True(chest.MagicStoneButton.activeSelf && chest.GetButton.activeSelf && chest.ADButton.activeSelf);
        Assert.False(chest.GetButton2.activeSelf || chest.ADButton2.activeSelf);   // those two stand in when stones fall short
        Play.Do("tap TreasurePopup(Clone)/MagicStoneButton");
        Assert.True(Play.RunUntil(() => DM.m_nGold >= gold + 100000, 20f));
        Assert.Equal(5, DM.m_nMagicStone);
    }
}
