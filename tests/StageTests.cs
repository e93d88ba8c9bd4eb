using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Reborn and sub-heroes, boss stages, the infinite dungeon and the rankings, played through the host's scenes
// against the game-server stand-in started in this process.
public class StageTests
{
    /// <summary>
    /// This is static, so the wave-120 player is built once and then shared by every test in the
    /// class.
    /// </summary>
    static string wave120;   // the data folder of a player whom the coupon WAVE120 took to wave 120 (made once)

    // A fresh player, or (wave120) a copy of the player at wave 120 with the 10 tickets of the boss-open reward.
    static DataManager Start(bool atWave120)
    {
        if (!atWave120) { Play.ToMain(Play.Server, Play.Ntp); return DataManager.instance; }
        if (wave120 == null) wave120 = ToWave120();
        // Each test gets its own copy of the folder, so no test's changes reach the shared one.
        string dir = Path.Combine(Path.GetTempPath(), "heroassassin-stage-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        foreach (string f in Directory.GetFiles(wave120)) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
        Play.ToMain(Play.Server, Play.Ntp, dir);
        // The banner does not always come up after the restart, so it is only closed when found.
        if (Find("BannerPopup") != null) Play.Do("call BannerPopup ExitButton");
        return DataManager.instance;
    }

    // Settings -> Coupon -> WAVE120: Web_Coupon moves the player to wave 120; the boss and dungeon open popups come up
    // (the boss one hands 10 tickets), the autosave keeps them, and the coupon's OK restarts the game from Logo.
    static string ToWave120()
    {
        Play.ToMain(Play.Server, Play.Ntp);
        Play.Do("tap PreferencesOpen");
        EngineHost.Run(1);
        Play.Do("tap PreferencesPopup2(Clone)/CouponButtonClick");
        EngineHost.Run(1);
        Play.Do("label PopupParent/CouponPopup(Clone)/CouponLabel WAVE120");
        Play.Do("tap CouponPopup(Clone)/CouponOkClick");
        EngineHost.Run(2);
        Assert.NotNull(Find("InfiniteStageOpenPopup"));
        Play.Do("tap InfiniteStageOpenPopup(Clone)/ClickOKButton");
        EngineHost.Run(1);
        Play.Do("tap BossStageOpenPopup(Clone)/ClickOKButton");
        Assert.True(Play.Landed(() => DataManager.instance.BossTicket == 10));
        // 12 s lets the 10 s autosave keep the tickets before the coupon's restart.
        EngineHost.Run(12);
        Play.Do("tap CouponTextPopup(Clone)/OkButton");
        EngineHost.Run(6);
        Play.Do("tap StartButton");
        EngineHost.Run(8);
        Assert.Equal(120, DataManager.instance.m_nNowWave);
        Assert.Equal(10, DataManager.instance.BossTicket);
        Program.Quit();
        return Play.DataDir;
    }

    static GameObject Find(string popup) { return GameObject.Find("PopupParent/" + popup + "(Clone)"); }
    static List<string> Shown() { return Program.LabelTexts(GameObject.Find("PopupParent")); }
    static List<string> Hud() { return Program.LabelTexts(GameObject.Find("HUD")); }
    static void Showing(string labelEnd, List<string> labels) { Assert.Contains(labels, s => s.EndsWith(labelEnd)); }

    // The reborn popup offers the points of wave 120 (100 + 1 + 3 + 4 for the three 5-wave steps past 101),
    // reborn sends the player to wave 1 with them, posts them to the reborn ranking, and the sub-hero tab spends them.
    [Fact]
    public void RebornEarnsPointsThatRecruitAndUpgradeSubHeroes()
    {
        DataManager dm = Start(true);
        Play.Do("tap ClickRevivalButton");
        EngineHost.Run(1);
        Showing("PointLabel: 108", Shown());
        Play.Do("tap RebornPopup(Clone)/ClickNormalRebornButton");
        EngineHost.Run(6);
        Assert.Null(Find("RebornPopup"));
        Assert.Equal(1, dm.m_nNowWave);
        Assert.Equal(120, dm.mHighRevivalWave);
        Assert.Contains("RebornPointLabel: 108", Hud());
        // The server answers with 1st place for the points just posted.
        Assert.Equal(1, dm.mConquerorNowRanking);            // the server's standing of the 108 points posted

        Play.Do("tap RevivalTabButton");
        RevivalCellObject[] cells = UnityEngine.Object.FindObjectsOfType<RevivalCellObject>();
        RevivalCellObject warrior = cells.First(c => c.mType == DefineEnum.ConquerorType.Warrior);
        RevivalCellObject magician = cells.First(c => c.mType == DefineEnum.ConquerorType.Magician);
        Play.Tap(magician, "Unlock");                         // needs the warrior at Lv.5 first: refused
        Assert.False(dm.GetConquerorisOpened(DefineEnum.ConquerorType.Magician));
        Play.Tap(warrior, "Unlock");                          // 10 points
        Play.Tap(warrior, "Buy");                             // Lv.2 for 5
        Assert.Equal(2, dm.GetConquerorLevel(DefineEnum.ConquerorType.Warrior));
        // 108 - 10 for the unlock - 5 for Lv.2 = 93.
        Assert.Equal(93, dm.ConquerorPoint);
        Assert.Contains("RebornPointLabel: 93", Hud());
        Play.Tap(warrior, "Evolution");
        EngineHost.Run(1);
        Play.Do("tap EvolutionPopup(Clone)/ClickEvolutionUpgradeButton");   // evolution needs Lv.5: refused
        Showing("TextLabel: " + HDTextLanguage.TextManager.instance.GetText("EvolutionLevelLessText"), Shown());
    }

    // The boss stages listed by the highest wave (stage 3 still locked), an entry costs the stage's tickets,
    // the boss grows a level per time step until the hero falls, and the result pays the rewards and keeps the best score.
    [Fact]
    public void BossStageCostsTicketsAndItsResultPaysRewards()
    {
        DataManager dm = Start(true);
        Play.Do("tap BossStageButtonSprite");
        EngineHost.Run(1);
        List<string> list = Shown();
        Showing("BossTicketLabel: : 10", list);
        Showing("Lock/LockLabel: " + string.Format(HDTextLanguage.TextManager.instance.GetText("BossStageCell_LockText"), 200), list);
        Assert.Equal(3, list.Count(s => s.Contains("/CellTitle: ")));             // ceil(120 / 100) + 1 stages
        Play.Tap(UnityEngine.Object.FindObjectsOfType<BossStageCellObject>().First(c => c.mStageIndex == 1), "Open");
        // Stage 1 takes 5 of the 10 tickets.
        Assert.Equal(5, dm.BossTicket);
        Assert.Equal(DefineEnum.GameMode.Boss, dm.eGameMode);
        // Polls every 3 s for up to 240 s until the hero falls and the result shows.
        for (int i = 0; i < 80 && Find("BossResultPopup") == null; i++) EngineHost.Run(3);
        Assert.NotNull(Find("BossResultPopup"));
        long score = dm.BossStageScore;
        Assert.True(score > 0);
        Assert.Contains("BossBottomUIScoreLabel: " + score, Hud());
        list = Shown();
        Showing("NowScoreLabel: " + string.Format(CommonHeader.GoldFormat, score), list);
        // The reward gold is the last word of the label with its commas removed, so "1,234"
        // becomes 1234.
        int gold = int.Parse(list.First(s => s.Contains("RewardLabels_9: ")).Split(' ').Last().Replace(",", ""));
        long before = dm.m_nGold;
        Play.Do("tap BossResultPopup(Clone)/ClickOkButton");
        EngineHost.Run(1);
        Assert.Equal(before + gold, dm.m_nGold);
        Assert.Equal(score, dm.vWorldBossStageData[0].nBestScore);
        Showing("CellPanel/BossStageCellObject(Clone)/PrevTitle: " + string.Format(CommonHeader.GoldFormat, score), Shown());
        Play.Do("tap BossStagePopup(Clone)/ClickClose");
        EngineHost.Run(1);
        Assert.Equal(DefineEnum.GameMode.Single, dm.eGameMode);
    }

    // The infinite dungeon and its ranking: the dungeon runs until the hero falls; its kill score becomes the best score, is posted to
    // the infinite ranking, and the standing that the server answers is shown in the HUD.
    [Fact]
    public void InfiniteDungeonScoreIsPostedAndItsStandingShown()
    {
        DataManager dm = Start(true);
        Play.Do("call GameMain ClickInfiniteButton");
        EngineHost.Run(1);
        Showing("MyScoreLabel: " + string.Format(HDTextLanguage.TextManager.instance.GetText("InfiniteMyScoreText"), 0), Shown());
        Play.Do("call InfinitePopup ClickEnterInfiniteDungeon");
        EngineHost.Run(6);
        Assert.Equal(DefineEnum.GameMode.InfiniteDungeon, dm.eGameMode);
        // Polls every 3 s for up to 180 s until the dungeon ends back in Single mode.
        for (int i = 0; i < 60 && dm.eGameMode != DefineEnum.GameMode.Single; i++) EngineHost.Run(3);
        Assert.Equal(DefineEnum.GameMode.Single, dm.eGameMode);
        long score = dm.mInfiniteBestScore;
        Assert.True(score > 0);
        EngineHost.Run(3);                                    // InfiniteRankingCo waits 2 s
        Assert.Equal(1, dm.mInfiniteNowRanking);
        List<string> hud = Hud();
        // [d276fb] and [-] are NGUI color tags around the word "ranking".
        Assert.Contains("StageRankingNavigatorLabel: [d276fb]" + HDTextLanguage.TextManager.instance.GetText("Common_Ranking") + " : [-]1(-)", hud);
        Assert.Contains("StageRankingScoreLabel: " + string.Format(CommonHeader.GoldFormat, score), hud);
    }

    // The hero's revival: at wave 120 the level-1 hero falls; the first revival is free (once: it stays used
    // after a restart), the next one costs 5 gems; one more by an ad, after which the back key still answers.
    [Fact]
    public void FallenHeroRevivesFreeOnceThenForGems()
    {
        DataManager dm = Start(true);
        GameMain gm = GameObject.Find("HUD").GetComponent<GameMain>();
        Play.Do("tap StartButton");                            // the wave's challenge button
        EngineHost.Run(1);
        int wave = dm.m_nNowWave;
        // The free button shows exactly when m_nFreeRevivalCount is 0 or less, so the count is the
        // number of free revivals already used.
        Func<bool> fallen = () => DataManager.instance.HeroManager[0].Stat.HP <= 0 && gm.DieTImeBackgroundObject.activeSelf && gm.FreeRevivalButton.activeSelf != (dm.m_nFreeRevivalCount > 0);
        for (int i = 0; i < 40 && !fallen(); i++) EngineHost.Run(1);
        Assert.True(fallen());
        Play.Do("tap FreeRevivalButton");
        Assert.Equal(DefineEnum.GameState.PLAY, dm.m_eGameState);
        // The count of 1 marks the free revival as used.
        Assert.Equal(1, dm.m_nFreeRevivalCount);
        Assert.Equal(wave, dm.m_nNowWave);                    // back on the wave where the hero fell
        Program.Quit();                                       // the free revival is used up: it stays so after a restart
        Play.ToMain(Play.Server, Play.Ntp, Play.DataDir);
        dm = DataManager.instance;
        gm = GameObject.Find("HUD").GetComponent<GameMain>();
        if (Find("BannerPopup") != null) Play.Do("call BannerPopup ExitButton");
        Play.Do("tap StartButton");
        EngineHost.Run(1);
        wave = dm.m_nNowWave;
        for (int i = 0; i < 40 && !fallen(); i++) EngineHost.Run(1);
        Assert.True(fallen());
        Assert.True(gm.RevivalToMagicStoneButton.activeSelf);
        int gems = dm.m_nMagicStone;                          // the achievements' rewards so far
        Assert.True(gems >= 5);
        Play.Do("tap RevivalToMagicStoneButton");             // 5 gems
        EngineHost.Run(1);
        Assert.Equal(DefineEnum.GameState.PLAY, dm.m_eGameState);
        Assert.Equal(gems - 5, dm.m_nMagicStone);
        Assert.Equal(wave, dm.m_nNowWave);
        for (int i = 0; i < 40 && !fallen(); i++)             // the offers that came with the fall pause the game
        {
            if (DormeBex.PopupManager.instance.PopupOpenCount() > 0) Play.Do("key escape");
            EngineHost.Run(1);
        }
        Assert.True(fallen());
        Play.Do("tap RevivalToAdButton");                     // the ad's result comes a frame later
        EngineHost.Run(0.1f);
        Assert.Equal(DefineEnum.GameState.PLAY, dm.m_eGameState);
        Assert.Equal(wave, dm.m_nNowWave);
        // Up to 10 escapes at 0.1 s intervals, closing any offers until ExitPopup opens.
        for (int i = 0; i < 10 && Find("ExitPopup") == null; i++) { Play.Do("key escape"); EngineHost.Run(0.1f); }
        Assert.NotNull(Find("ExitPopup"));                    // the back key still answers: the wait indicator is off
    }

    // Each cleared new wave adds to the stage score and posts it (Web_RegistRanking); the HUD's navigator shows
    // the standing the server answers. Player A clears two waves, then player B one: A stands 1st, B 2nd. Two more
    // starts of A sign in with the uuid that the server gave it, its score's (Web_RegistPushToken sends it back).
    [Fact]
    public void StageRankingsOfTwoPlayersAreTheServersOrder()
    {
        string ranking = "StageRankingNavigatorLabel: [d276fb]" + "{0} : [-]{1}(-)";
        DataManager a = ClearWaves(2);
        Assert.Equal(2, a.NormalStageScore);
        // The exact place depends on other tests, so only B standing below A is asserted later.
        int first = a.mNowRanking;   // other tests' players may stand on the same server: the order is what counts
        Assert.Contains(string.Format(ranking, HDTextLanguage.TextManager.instance.GetText("Common_Ranking"), first), Hud());
        Assert.Contains("StageRankingScoreLabel: 2", Hud());
        Program.Quit();
        string uuid = a.UniqueID;
        for (int i = 0; i < 2; i++)
        {
            EngineHost.Reset();
            Program.Start();
            EngineHost.Run(6f);                                   // Title: signed in, the answer's uuid taken
            Assert.Equal(uuid, DataManager.instance.UniqueID);
            Program.Quit();
        }

        DataManager b = ClearWaves(1);
        Assert.Equal(1, b.NormalStageScore);
        // B's score of 1 must rank below A's score of 2.
        Assert.True(b.mNowRanking > first);
        Assert.Contains(string.Format(ranking, HDTextLanguage.TextManager.instance.GetText("Common_Ranking"), b.mNowRanking), Hud());
    }

    // The locks these jobs check: a new player is told that boss stages open at wave 20 and the dungeon at wave 50,
    // and reborn before wave 100 is refused; nothing is entered or spent.
    [Fact]
    public void ANewPlayerIsToldWhatIsStillLocked()
    {
        DataManager dm = Start(false);
        Func<string, string> text = HDTextLanguage.TextManager.instance.GetText;
        Play.Do("call GameMain ClickBossStageButton");
        Play.Do("call GameMain ClickInfiniteButton");
        Play.Do("call GameMain ClickRevivalButton");
        EngineHost.Run(0.5f);
        Play.Do("call RebornPopup ClickNormalRebornButton");
        List<string> shown = Shown();
        Showing("TextLabel: " + string.Format(text("BossLockText"), 20), shown);
        Showing("TextLabel: " + string.Format(text("BossLockText"), 50), shown);
        Showing("TextLabel: " + text("ConquerorWaveLackText"), shown);
        Showing("PointLabel: 0", shown);
        EngineHost.Run(5);
        Assert.Null(Find("BossStagePopup"));
        Assert.Null(Find("InfinitePopup"));
        Assert.Equal(DefineEnum.GameMode.Single, dm.eGameMode);
        Assert.Equal(0, dm.mRevivalCount);
        Assert.Equal(0, dm.ConquerorPoint);
    }

    // A fresh player reads the opening story, then challenges and clears waves 1..n.
    static DataManager ClearWaves(int n)
    {
        DataManager dm = Start(false);
        // The opening story is paged through, at most 40 times, so that StartButton can be
        // reached.
        for (int i = 0; i < 40 && Find("StoryPopup") != null; i++) { Play.Do("call StoryPopup NextStory"); EngineHost.Run(1); }
        for (int w = 1; w <= n; w++)
        {
            Play.Do("tap StartButton");
            // Waits up to 30 s per wave for WAIT with the next wave number.
            for (int i = 0; i < 60 && !(dm.m_eGameState == DefineEnum.GameState.WAIT && dm.m_nNowWave == w + 1); i++) EngineHost.Run(0.5f);
            Assert.Equal(w + 1, dm.m_nNowWave);
        }
        EngineHost.Run(1);                                    // the answer and the navigator
        return dm;
    }
}
