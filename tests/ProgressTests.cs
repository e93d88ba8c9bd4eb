using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Cond = DefineEnum.AchievementConditionType;

// Through the host's scenes as a player reaches them: achievements and special missions, the story, achievement
// titles and Google achievements.
public class ProgressTests
{
    static DataManager DM { get { return DataManager.instance; } }
    static string Text(string key) { return HDTextLanguage.TextManager.instance.GetText(key); }

    // The texts of the active popup of that name (null when none is open).
    static List<string> Popup(string name)
    {
        // Only direct children of PopupParent, by the prefab name with "(Clone)"; a hidden one
        // counts as none.
        foreach (Transform c in GameObject.Find("PopupParent").transform)
            if (c.gameObject.activeInHierarchy && c.name == name + "(Clone)") return Program.LabelTexts(c.gameObject);
        return null;
    }

    static AchievementCellObject Cell(Cond type)
    {
        // Null while the Achievements tab is not shown.
        foreach (AchievementCellObject c in UnityEngine.Object.FindObjectsOfType<AchievementCellObject>()) if (c.AchieveType == type) return c;
        return null;
    }

    // Ads for the buff of the first buff button; each one watched counts for WatchAD.
    static void WatchBuffAds(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Play.Do("call GameMain BuffButtonClick1");
            // Lets the ad popup open before ViewAd is called on it.
            EngineHost.Run(0.2f);
            // The command must print nothing.
            Assert.Equal("", Play.Do("call BuffAdPopup ViewAd"));
            EngineHost.Run(0.2f);
        }
    }

    [Fact]
    public void AchievementsCompleteAndPayTheirRewardAndTheSpecialMissionWaits()
    {
        Play.ToMain();
        Play.Do("tap AchievementTabButton");
        EngineHost.Run(1f);
        // Cells exist only after the tab has opened and a frame has run.
        AchievementCellObject hunter = Cell(Cond.MonsterKill), supporter = Cell(Cond.WatchAD);
        Assert.Equal(Text("Achievement_Name_WatchAD1"), supporter.NameLabel.text);
        Assert.Equal(Text("SpecialMissionTitle") + " 1", GameObject.Find("SpecialTitleLabel").GetComponent<UILabel>().text);

        // Nothing reached yet: a reward asked for too early changes nothing.
        hunter.GetAchievementButtonClick();
        Play.Do("call AchievementTabScript AchievementAutoGetButtonClick");
        Play.Do("call AchievementTabScript ClickSpecialMissionReward");
        EngineHost.Run(2f);
        // Nothing was paid, the first step is still shown and no mission moved.
        Assert.Equal(0, DM.m_nAchievementCompleteCount);
        Assert.Equal(Text("Achievement_Name_MonsterKill1"), hunter.NameLabel.text);
        Assert.Equal(0, DM.nNowMissionIndex);
        Assert.Null(Popup("MissionRewardPopup"));

        // Three ads complete "Supporter I" (its pop shows); "get all" pays its gold and moves the cell to the next step.
        WatchBuffAds(3);
        Assert.Equal("\"" + Text("Achievement_Name_WatchAD1") + "\" " + Text("Common_Complete"), GameObject.Find("AchievementPopLabel").GetComponent<UILabel>().text);
        long gold = DM.m_nGold;
        Play.Do("tap AutoAchievementObject");
        // 2000 is the first step's gold; the coins land on the wall clock, so game frames alone
        // would not be enough.
        Assert.True(Play.Landed(() => DM.m_nGold >= gold + 2000), "gold " + DM.m_nGold);
        EngineHost.Run(0.5f);
        Assert.Equal(Text("Achievement_Name_WatchAD2"), supporter.NameLabel.text);
        Assert.Equal(1, DM.m_nAchievementCompleteCount);

        // Auto achievements on: the next step (9 ads) is collected without a tap.
        Play.Do("call GameMain AutoAchievementCheck");
        // Six more make nine ads in all, the second step's count.
        WatchBuffAds(6);
        // Order 3 means the first two steps were collected; the second without a tap.
        Assert.True(Play.Landed(() => DM.m_vAchievementData[Cond.WatchAD].nOrder == 3), "order " + DM.m_vAchievementData[Cond.WatchAD].nOrder);
        Play.Do("call GameMain AutoAchievementCheck");

        Play.Do("call GameMain ClickMissionButton");
        EngineHost.Run(1f);
        Assert.NotNull(Popup("MissionPopup"));
    }

    [Fact]
    public void TheProloguePlaysAndAStoryChapterIsFinishedWithMagicStones()
    {
        Play.ToMain();
        EngineHost.Run(1f);
        // The prologue opens by itself a second after Main; its two scenes need about 8 s each.
        Assert.Contains("StoryPanel/Story1(Clone)/Label1: " + Text("StoryPopup_Prologue1"), Popup("StoryPopup"));
        EngineHost.Run(8f);
        Play.Do("call StoryPopup NextStory");
        EngineHost.Run(8f);
        Assert.Contains("StoryPanel/Story2(Clone)/Label1: " + Text("StoryPopup_Prologue5"), Popup("StoryPopup"));
        Play.Do("call StoryPopup NextStory");
        EngineHost.Run(1f);
        Assert.Null(Popup("StoryPopup"));

        // Finishing the first chapter now costs 5 magic stones; with none the game says so and the chapter stays open.
        Play.Do("tap StoryTabButton");
        EngineHost.Run(1f);
        Play.Tap(UnityEngine.Object.FindObjectOfType<StoryCellObject>(), "ClickSpeedComplete");
        EngineHost.Run(1f);
        Assert.Contains("MagicStoneLabel: x5", Popup("StoryCompletePopup"));
        Play.Do("tap StoryCompletePopup(Clone)/ClickOkButton");
        EngineHost.Run(0.5f);
        Assert.Contains("TextLabel: " + Text("MagicStoneLack"), Popup("ToastPopup"));
        // Refused for want of stones: the first chapter stays open.
        Assert.False(DM.m_vStoryData[0].bCompleteFlag);
        Play.Do("tap StoryCompletePopup(Clone)/ClickCloseButton");
        EngineHost.Run(1f);

        // 27 ads reach "Supporter III", whose reward is 30 magic stones; then the chapter is finished for 5.
        WatchBuffAds(27);
        Play.Do("tap AchievementTabButton");
        EngineHost.Run(1f);
        // One tap collects one step; 30 stones after three taps means only step III pays stones.
        for (int i = 0; i < 3; i++) { Play.Tap(Cell(Cond.WatchAD), "Get"); EngineHost.Run(0.5f); }
        Assert.Equal(30, DM.m_nMagicStone);
        Play.Do("tap StoryTabButton");
        EngineHost.Run(1f);
        Play.Tap(UnityEngine.Object.FindObjectOfType<StoryCellObject>(), "ClickSpeedComplete");
        EngineHost.Run(1f);
        Play.Do("tap StoryCompletePopup(Clone)/ClickOkButton");
        EngineHost.Run(1f);
        Assert.True(DM.m_vStoryData[0].bCompleteFlag);
        // 30 - 5 = 25.
        Assert.Equal(25, DM.m_nMagicStone);
        Assert.Equal(1f, DM.StoryGoldBonus(), 3);
        Assert.Equal(Text("StoryCompleteMent2"), UnityEngine.Object.FindObjectOfType<StoryCellObject>().ConditionCountLabel.text);

        // A saved game at wave 10, the hero levelled with its gold: wave 10 won, "Challenge wave 11" first plays chapter
        // 1's scene (Map_Change scenario 2 -> the Story table's Story3) and the game waits, paused, until it is read.
        var pm = DormeBex.PopupManager.instance;
        // Up to 30 escapes close whatever the ads left open, so the taps below reach the tabs.
        for (int i = 0; i < 30 && pm.PopupOpenCount() > 0; i++) { Play.Do("key escape"); EngineHost.Run(0.5f); }   // the ads' popups
        DM.m_nNowWave = DM.mHighRevivalWave = 10;
        Play.Do("tap CharacterTabButton");
        // Forty upgrade taps spread over the four character cells (#0 to #3) so wave 10 can be
        // won.
        for (int i = 0; i < 40; i++) Play.Do("tap CharacterTab/CellPanel/CharacterCellObject(Clone)#" + (i % 4) + "/Upgrade");
        Play.Do("tap StartButton");
        Assert.True(Play.Landed(() => DM.m_nNowWave == 11 && DM.GM.AutoButton.activeSelf));
        // Winning wave 10 plays no scene; chapter 1's scene comes with the next challenge.
        Assert.Null(Popup("StoryPopup"));
        Play.Do("tap StartButton");
        string scene = "StoryPanel/Story3(Clone)/Label1: " + Text("StoryPopup_Story1_1");
        Assert.True(Play.Landed(() => Popup("StoryPopup") != null && Popup("StoryPopup").Contains(scene)));   // once the coins are in
        // The game is paused while the scene is read; it resumes at 1 once the popup closes.
        Assert.Equal(0f, Time.timeScale);
        for (int i = 0; i < 40 && Popup("StoryPopup") != null; i++) { Play.Do("call StoryPopup NextStory"); EngineHost.Run(1f); }
        Assert.Null(Popup("StoryPopup"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Play.Landed(() => DM.m_eGameState == DefineEnum.GameState.PLAY && DM.m_nNowWave == 11));

        // With a best wave past 19 (a saved game's), a won wave asks for a review by itself, once; "No" thanks.
        DM.mHighRevivalWave = 20;
        Assert.True(Play.Landed(() => Popup("KindReviewPopup") != null));
        Assert.Contains("TextLabel: " + Text("Review_q1"), Popup("KindReviewPopup"));
        Play.Do("call KindReviewPopup ClickNoButton");
        EngineHost.Run(1f);
        Assert.Contains("TextLabel: " + Text("Review_q3"), Popup("TextPopup"));
        Play.Do("call TextPopup ClosePopup");
        Assert.True(Play.Landed(() => DM.m_nNowWave == 12 && DM.GM.AutoButton.activeSelf));
        Play.Do("tap StartButton");
        Assert.True(Play.Landed(() => DM.m_nNowWave == 13 && DM.GM.AutoButton.activeSelf));
        // Asked once: wave 12 won shows it no more.
        Assert.Null(Popup("KindReviewPopup"));
        Assert.Null(Popup("StoryPopup"));
    }

    [Fact]
    public void FiveAchievementsEarnTheNextTitleAndEquipmentUpgradesUnlockGoogleAchievements()
    {
        Play.ToMain();
        Play.Do("tap AchievementTabButton");
        EngineHost.Run(1f);
        UILabel title = GameObject.Find("AchievementTitleLabel").GetComponent<UILabel>();
        Assert.Equal(Text(DM.vAchievementTitleInfo[0].strText), title.text);

        // 20 equipment ads: 20 upgrades (Google achievements at 1, 5, 10, 20; the one at 30 stays locked) and 20 ads watched.
        Assert.True(HDSocial.SocialManager.instance.m_bLoginFlag);
        Play.Do("tap EquipmentTabButton");
        EngineHost.Run(1f);
        for (int i = 0; i < 20; i++)
        {
            Play.Do("call EquipCellScript AdUpgrade");
            EngineHost.Run(0.3f);
            Play.Do("call EquipAdPopup AdPlayClick");
            EngineHost.Run(0.5f);                               // the ad's reward comes when it has played
            Play.Do("call EquipAdPopup ClosePopup");
        }
        // Indices 35 to 38 (upgrades 1, 5, 10, 20) are complete; 39 (30 upgrades) is not.
        for (int i = 35; i <= 39; i++) Assert.Equal(i < 39, DM.vGPAchievementInfo[i].bCompleteFlag);

        // Smith I and II, Supporter I and II, then Trainee I after the hero's auto upgrade: five achievements, which is
        // "Achiever I" too (collected by the same "get all"), and the next title.
        Play.Do("tap AchievementTabButton");
        EngineHost.Run(1f);
        Play.Do("tap AutoAchievementObject");
        Assert.True(Play.Landed(() => DM.m_nGold >= 70000));
        Assert.Equal(4, DM.m_nAchievementCompleteCount);
        Assert.Equal(Text(DM.vAchievementTitleInfo[0].strText), title.text);
        Play.Do("call GameMain AutoUpgradeButtonClick");
        Play.Do("call AchievementTabScript AchievementAutoGetButtonClick");
        EngineHost.Run(1f);
        Assert.Equal(6, DM.m_nAchievementCompleteCount);
        Assert.Equal(Text(DM.vAchievementTitleInfo[1].strText), title.text);
        Assert.Equal(Text("Achievement_Name_AchievementClear2"), Cell(Cond.AchievementClear).NameLabel.text);

        // The game saves them: after a quit and a new start on the same data the title and the steps are kept.
        Program.Quit();
        Play.ToMain(dataDir: Play.DataDir);
        Play.Do("tap AchievementTabButton");
        EngineHost.Run(1f);
        Assert.Equal(6, DM.m_nAchievementCompleteCount);
        Assert.Equal(Text(DM.vAchievementTitleInfo[1].strText), GameObject.Find("AchievementTitleLabel").GetComponent<UILabel>().text);
        Assert.Equal(Text("Achievement_Name_WatchAD3"), Cell(Cond.WatchAD).NameLabel.text);
    }

    static bool Active(string path) { GameObject g = GameObject.Find(path); return g != null && g.activeInHierarchy; }

    // The attack button held down for that long in "hold" touch mode (a player's finger on it), then let go.
    static void HoldAttack(float seconds, bool nextWave = true)
    {
        GameObject button = DM.GM.AttackButton.gameObject;
        // The press NGUI sends to a held button; the release below ends the hold.
        button.SendMessage("OnPress", true);
        for (float t = 0f; t < seconds; t += 0.5f)
        {
            EngineHost.Run(0.5f);
            // Starts the next wave while held, so the hold keeps counting in waves.
            if (nextWave && DM.m_eGameState == DefineEnum.GameState.WAIT && DM.GM.AutoButton.activeSelf) Play.Do("tap StartButton");
        }
        button.SendMessage("OnPress", false);
    }

    // A special mission played: the first (attack touches 100 times, 5 magic stones; held in "hold" mode, one
    // each 0.1 s) counts only while a wave is played and only from wave 7 on; done, it shows its toast, and the Achievements tab pays it (MissionRewardPopup)
    // once and moves to the second.
    [Fact]
    public void TheFirstSpecialMissionCountsTouchesInWavesFromWave7AndPaysOnce()
    {
        Play.ToMain();
        for (int i = 0; i < 40 && Active("StoryPopup(Clone)"); i++) { Play.Do("call StoryPopup NextStory"); EngineHost.Run(1f); }
        Play.Do("call GameMain ChangeTouchType");
        // Push is the hold mode the mission counts in.
        Assert.Equal(DefineEnum.GameTouchType.Push, DM.m_eGameTouchType);
        Play.Do("tap StartButton");
        EngineHost.Run(1f);
        // Wave 1 is below 7: no count.
        HoldAttack(2f);                                   // wave 1: not yet
        Assert.Equal(0, DM.nNowMissionCompleteValue);
        Assert.True(Play.Landed(() => DM.m_eGameState == DefineEnum.GameState.WAIT && DM.m_nNowWave == 2));

        // The three values a save holds for a game at wave 7.
        DM.m_nNowWave = DM.m_nLastPlayWave = DM.mHighRevivalWave = 7;   // a saved game at wave 7
        HoldAttack(2f, false);                            // between waves
        Assert.Equal(0, DM.nNowMissionCompleteValue);
        Play.Do("tap StartButton");
        EngineHost.Run(1f);
        Assert.Equal(7, DM.m_nNowWave);
        // One count each 0.1 s makes about 10 a second of hold; at most 30 holds to reach half.
        for (int i = 0; i < 30 && DM.nNowMissionCompleteValue < 50; i++) HoldAttack(1f);
        Assert.InRange(DM.nNowMissionCompleteValue, 50, 99);
        // The half-way flag is set, but the done message waits for 100.
        Assert.True(DM.CompleteSpecialMission50Flag);
        Assert.False(DM.CompleteMessageFlag);
        HoldAttack(20f);
        // Held past 100, the count stops at 100.
        Assert.Equal(100, DM.nNowMissionCompleteValue);
        Assert.True(DM.CompleteMessageFlag);

        int stones = DM.m_nMagicStone;
        Play.Do("tap AchievementTabButton");
        EngineHost.Run(1f);
        Assert.StartsWith("100", GameObject.Find("SpecialProgreassLabel").GetComponent<UILabel>().text);
        Play.Do("call AchievementTabScript ClickSpecialMissionReward");
        Assert.Contains("TextLabel: 5 " + Text("MissionRewardGetText"), Program.LabelTexts(GameObject.Find("MissionRewardPopup(Clone)")));
        Assert.Equal("ui_14", GameObject.Find("MissionRewardPopup(Clone)").GetComponent<MissionRewardPopup>().RewardSprite.spriteName);
        Assert.Equal(stones + 5, DM.m_nMagicStone);
        Assert.Equal(1, DM.nNowMissionIndex);
        Assert.Equal(0, DM.nNowMissionCompleteValue);
        Assert.Equal(Text("SpecialMissionTitle") + " 2", GameObject.Find("SpecialTitleLabel").GetComponent<UILabel>().text);
        // A second click pays nothing: the second mission is not done.
        Play.Do("call AchievementTabScript ClickSpecialMissionReward");
        Assert.Equal(stones + 5, DM.m_nMagicStone);
        Assert.Equal(1, DM.nNowMissionIndex);
        // 3 s of game time covers the toast's fade.
        EngineHost.Run(3f);                               // the reward toast fades away
        Assert.Null(GameObject.Find("MissionRewardPopup(Clone)"));
    }
}
