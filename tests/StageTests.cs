using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 13-16: reborn and sub-heroes, boss stages, the infinite dungeon and the rankings, played through the host's scenes
// against the game-server stand-in started in this process.
public class StageTests
{
    const int Port = 8950;
    static readonly string Server = "http://127.0.0.1:" + Port + "/", Ntp = "127.0.0.1:" + Port;
    static bool serverUp;
    static string wave120;   // the data folder of a player whom the coupon WAVE120 took to wave 120 (made once)

    static void StartServer()
    {
        if (!serverUp) GameServer.Start(Port);
        serverUp = true;
    }

    // A fresh player, or (wave120) a copy of the player at wave 120 with the 10 tickets of the boss-open reward.
    static DataManager Start(bool atWave120)
    {
        StartServer();
        if (!atWave120) { Play.ToMain(Server, Ntp); return DataManager.instance; }
        if (wave120 == null) wave120 = ToWave120();
        string dir = Path.Combine(Path.GetTempPath(), "heroassassin-stage-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        foreach (string f in Directory.GetFiles(wave120)) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
        Play.ToMain(Server, Ntp, dir);
        if (Find("BannerPopup") != null) Play.Do("call BannerPopup ExitButton");
        return DataManager.instance;
    }

    // Settings -> Coupon -> WAVE120: Web_Coupon moves the player to wave 120; the boss and dungeon open popups come up
    // (the boss one hands 10 tickets), the autosave keeps them, and the coupon's OK restarts the game from Logo.
    static string ToWave120()
    {
        Play.ToMain(Server, Ntp);
        Play.Do("call GameMain PreferencesOpen");
        EngineHost.Run(1);
        Play.Do("call PreferencesPopup CouponButtonClick");
        EngineHost.Run(1);
        Play.Do("label PopupParent/CouponPopup(Clone)/CouponLabel WAVE120");
        Play.Do("call CouponPopup CouponOkClick");
        EngineHost.Run(2);
        Assert.NotNull(Find("InfiniteStageOpenPopup"));
        Play.Do("call InfiniteStageOpenPopup ClickOKButton");
        EngineHost.Run(1);
        Play.Do("call BossStageOpenPopup ClickOKButton");
        EngineHost.Run(12);
        Play.Do("call CouponTextPopup OkButton");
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

    // Job 13: the reborn popup offers the points of wave 120 (100 + 1 + 3 + 4 for the three 5-wave steps past 101),
    // reborn sends the player to wave 1 with them, posts them to the reborn ranking, and the sub-hero tab spends them.
    [Fact]
    public void RebornEarnsPointsThatRecruitAndUpgradeSubHeroes()
    {
        DataManager dm = Start(true);
        Play.Do("call GameMain ClickRevivalButton");
        EngineHost.Run(1);
        Showing("PointLabel: 108", Shown());
        Play.Do("call RebornPopup ClickNormalRebornButton");
        EngineHost.Run(6);
        Assert.Null(Find("RebornPopup"));
        Assert.Equal(1, dm.m_nNowWave);
        Assert.Equal(120, dm.mHighRevivalWave);
        Assert.Contains("RebornPointLabel: 108", Hud());
        Assert.Equal(1, dm.mConquerorNowRanking);            // the server's standing of the 108 points posted

        Play.Do("call GameMain ClickRevivalTabButton");
        RevivalCellObject[] cells = UnityEngine.Object.FindObjectsOfType<RevivalCellObject>();
        RevivalCellObject warrior = cells.First(c => c.mType == DefineEnum.ConquerorType.Warrior);
        RevivalCellObject magician = cells.First(c => c.mType == DefineEnum.ConquerorType.Magician);
        magician.ClickUnlockButton();                         // needs the warrior at Lv.5 first: refused
        Assert.False(dm.GetConquerorisOpened(DefineEnum.ConquerorType.Magician));
        warrior.ClickUnlockButton();                          // 10 points
        warrior.ClickUpgradeButton();                         // Lv.2 for 5
        Assert.Equal(2, dm.GetConquerorLevel(DefineEnum.ConquerorType.Warrior));
        Assert.Equal(93, dm.ConquerorPoint);
        Assert.Contains("RebornPointLabel: 93", Hud());
        warrior.ClickEvolutionButton();
        EngineHost.Run(1);
        Play.Do("call EvolutionPopup ClickEvolutionUpgradeButton");   // evolution needs Lv.5: refused
        Showing("TextLabel: " + HDTextLanguage.TextManager.instance.GetText("EvolutionLevelLessText"), Shown());
    }
}
