using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Settings, save and load, tutorial, back key and generic popups,
// each through the host's scenes as a player has them.
public class SettingsTests
{
    static string Server() { return Play.Server; }

    static DataManager DM { get { return DataManager.instance; } }
    static GameObject Popup(string name) { return GameObject.Find("PopupParent/" + name + "(Clone)"); }
    static List<string> Labels(string popup) { return Program.LabelTexts(Popup(popup)); }
    static string Text(string key) { return HDTextLanguage.TextManager.instance.GetText(key); }

    // Title -> StartButton -> Main again, as after a language change (the game goes back to Logo).
    static void StartAgain()
    {
        EngineHost.Run(6f);
        Play.Do("tap StartButton");
        EngineHost.Run(8f);
        Assert.Equal("Main", EngineHost.ActiveScene);
    }

    // PreferencesOpen -> sound, BGM and push toggles; cloud save (and a load refused as older than the game
    // now running); VOC (the untouched hint refused, a typed message sent); language Español -> the game restarts
    // with the texts changed and the options kept (saved).
    [Fact]
    public void SettingsToggleSaveToCloudSendVocAndChangeLanguage()
    {
        Play.ToMain(Server(), Play.Ntp);
        Play.Do("tap PreferencesOpen");
        EngineHost.Run(1f);
        Assert.Contains("TitleLabel: Settings", Labels("PreferencesPopup2"));
        bool bgm = DM.m_bBGMFlag, sound = DM.m_bSoundFlag, push = DM.m_bPushNotificationFlag;
        Play.Do("tap PreferencesPopup2(Clone)/BGMSprite");
        Play.Do("tap PreferencesPopup2(Clone)/SoundSprite");
        Play.Do("tap PreferencesPopup2(Clone)/PushSprite");
        Assert.Equal(new[] { !bgm, !sound, !push }, new[] { DM.m_bBGMFlag, DM.m_bSoundFlag, DM.m_bPushNotificationFlag });

        Play.Do("tap PreferencesPopup2(Clone)/SaveDataClick");
        EngineHost.Run(3f);
        Assert.True(File.Exists(Path.Combine(Play.DataDir, "cloud", EvriRen.CloudSaveManager.SnapshotName + ".bytes")));
        Assert.Contains("TextLabel: " + Text("CloudSaveDataSuccessText"), Labels("TextPopup"));
        Play.Do("tap TextPopup(Clone)/ClosePopup");
        EngineHost.Run(1f);
        Play.Do("tap PreferencesPopup2(Clone)/LoadDataClick");
        EngineHost.Run(3f);
        Assert.Contains(Labels("TextPopup"), s => s.Contains("돌아갈 수는 없습니다"));   // LessPlayTime
        Assert.False(AndroidNativeUtility.PreloaderShown);                          // shown, then hidden by the answer
        Play.Do("tap TextPopup(Clone)/ClosePopup");
        EngineHost.Run(1f);

        Play.Do("tap PreferencesPopup2(Clone)/ClickBugReportButton");
        EngineHost.Run(1f);
        Play.Do("tap VOCPopup(Clone)/CouponOkClick");                                 // the hint "Message": refused
        EngineHost.Run(1f);
        Assert.NotNull(Popup("VOCPopup"));
        Play.Do("label PopupParent/VOCPopup(Clone)/EmailLabel player@example.com");
        Play.Do("label PopupParent/VOCPopup(Clone)/MessageLabel The boss does not appear.");
        Play.Do("tap VOCPopup(Clone)/CouponOkClick");
        EngineHost.Run(1f);
        Assert.Null(Popup("VOCPopup"));

        Play.Do("tap PreferencesPopup2(Clone)/LanguageButtonClick");
        EngineHost.Run(1f);
        foreach (LanguageCellObject cell in UnityEngine.Object.FindObjectsOfType<LanguageCellObject>())
            if (cell.CountryCode == DefineEnum.HDCountryCode.ES) Play.Tap(cell);   // the player's tap on "Español"
        StartAgain();
        Assert.Equal((int)DefineEnum.HDCountryCode.ES, PlayerPrefs.GetInt("LanguageSave"));
        Assert.Equal(new[] { !bgm, !sound, !push }, new[] { DM.m_bBGMFlag, DM.m_bSoundFlag, DM.m_bPushNotificationFlag });   // saved
        Assert.Contains("CharacterTitleLabel: Héroe", Program.LabelTexts(GameObject.Find("HUD")));
        Play.Do("tap PreferencesOpen");
        EngineHost.Run(1f);
        Assert.Contains("TitleLabel: Ajustes", Labels("PreferencesPopup2"));
        Assert.Contains("LanguageLabel: Español", Labels("PreferencesPopup2"));
    }

    // The cloud save taken to a new phone (a fresh data folder, same Play account): the load is taken, saved
    // locally and the game restarts with it.
    [Fact]
    public void CloudSaveLoadsOnANewPhone()
    {
        Play.ToMain(Server(), Play.Ntp);
        Play.Do("tap HUD/StartButton");
        EngineHost.Run(20f);
        Play.Landed(() => SavedGold(Convert.FromBase64String(PlayerPrefs.GetString("SaveData"))) > 50000);   // the first kills' coins saved
        Play.Do("call GameMain PreferencesOpen");
        EngineHost.Run(1f);
        Play.Do("call PreferencesPopup SaveDataClick");
        EngineHost.Run(3f);
        long gold = SavedGold(Convert.FromBase64String(PlayerPrefs.GetString("SaveData")));
        string cloud = Path.Combine(Play.DataDir, "cloud");

        string fresh = Path.Combine(Path.GetTempPath(), "heroassassin-cloud-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(fresh, "cloud"));
        foreach (string f in Directory.GetFiles(cloud)) File.Copy(f, Path.Combine(fresh, "cloud", Path.GetFileName(f)));
        Play.ToMain(Server(), Play.Ntp, fresh);
        Assert.NotEqual(gold, DM.m_nGold);
        Play.Do("call GameMain PreferencesOpen");
        EngineHost.Run(1f);
        Play.Do("call PreferencesPopup LoadDataClick");
        EngineHost.Run(20f);                                    // loaded, saved, back to Logo
        StartAgain();
        Assert.Equal(gold, DM.m_nGold);
    }

    // The save (PlayerPrefs "SaveData", every 10 s and at quit) and the backup SuperSaveData.Back (every
    // 7th save) come back on a new start; a damaged save starts anew, and the Title's backup button loads the backup;
    // SaveDataPopup uploads the backup.
    [Fact]
    public void SaveLoadsOnRestartAndADamagedSaveFallsBackToTheBackup()
    {
        Play.ToMain();
        string dir = Play.DataDir, back = Path.Combine(dir, "SuperSaveData.Back");
        Play.Do("tap HUD/StartButton");
        EngineHost.Run(30f);
        Assert.True(PlayerPrefs.HasKey("SaveData"));
        Assert.False(File.Exists(back));                        // 3 saves so far
        EngineHost.Run(45f);
        Assert.True(File.Exists(back));
        foreach (var reward in DM.m_vPlayRewardData) reward.bRewardCompleteFlag = true;   // every play-time reward taken
        foreach (var stage in DM.vWorldBossStageData.Values) stage.nBestScore = 100;      // every boss stage played
        Program.Quit();
        long gold = DM.m_nGold;
        int wave = DM.m_nNowWave;
        bool tutorial = DM.m_bTutorialProgress[0];
        Assert.NotEqual(50000L, gold);

        Play.ToMain(null, null, dir);
        Assert.Equal(new object[] { gold, wave, tutorial }, new object[] { DM.m_nGold, DM.m_nNowWave, DM.m_bTutorialProgress[0] });
        Assert.All(DM.m_vPlayRewardData, reward => Assert.True(reward.bRewardCompleteFlag));
        Assert.All(DM.vWorldBossStageData.Values, stage => Assert.Equal(100, stage.nBestScore));
        long backupGold = SavedGold(File.ReadAllBytes(back));

        byte[] save = Convert.FromBase64String(PlayerPrefs.GetString("SaveData"));
        PlayerPrefs.SetString("SaveData", Convert.ToBase64String(save, 0, save.Length - 5));
        PlayerPrefs.Save();
        Play.ToMain(null, null, dir);
        Assert.Equal(50000L, DM.m_nGold);                       // read failed: a new game

        EngineHost.Reset();
        Program.Start();
        EngineHost.Run(6f);
        Play.Do("call TitleManager BackupFileStart");
        EngineHost.Run(1f);
        Assert.Contains("TextLabel: " + Text("BackUpFileLoadPopupText"), Labels("BackupLoadPopup"));
        Play.Do("call BackupLoadPopup ClickBackupData");
        EngineHost.Run(8f);
        Assert.Equal("Main", EngineHost.ActiveScene);
        Assert.Equal(backupGold, DM.m_nGold);

        // SaveDataPopup (no button of src/ opens it: PopupManager does) puts the backup into a new cloud snapshot.
        EngineHost.Run(3f);
        Play.Do("call PopupManager CreatePopup SaveDataPopup");
        EngineHost.Run(1f);
        Play.Do("call SaveDataPopup SaveClick");
        EngineHost.Run(2f);
        string[] snap = Directory.GetFiles(Path.Combine(dir, "cloud"), "snapshotTemp-*.bytes");
        Assert.Equal(File.ReadAllBytes(back), File.ReadAllBytes(Assert.Single(snap)));
        Assert.False(DM.NotSaveFlag);
    }

    // The gold in a save, read as ReadDataFile reads it (version, first-play flag, gold).
    static long SavedGold(byte[] encrypted)
    {
        var r = new BinaryReader(new MemoryStream(DM.DecryptFile(encrypted)));
        r.ReadInt32(); r.ReadBoolean();
        return r.ReadInt64();
    }

    // A first play shows the Part1 bubbles (at the wave, and on the story list's first row, which the tutorial
    // finds as "StoryCellObject(Clone): 0") in the chosen language; they stay until "Challenge wave 1" (StartButton) is
    // tapped, so a new start shows them again, and that tap ends them. Each of the first waves won (GameClearAfterTutorial)
    // stops auto-next and points the hand at a level-up, one cell down per upgrade until the gold is short, then at
    // StartButton (NextStage). Part3 shows once (on the Hero tab that Main opens with; the Story tab then the Hero tab
    // neither fail nor bring it back), Part4 once on the Equipment tab.
    [Fact]
    public void TutorialBubblesOnFirstPlayLevelUpHandsToTheWaveButtonTabBubblesOnce()
    {
        Play.ToMain();
        TutorialManager tm = TutorialManager.instance;
        Assert.Equal(3, tm.TutorialObjectList.Count);
        Assert.Equal(tm.Wave, tm.TutorialObjectList[0].transform.parent);
        Assert.Equal(Text("Tutorial_Part1"), tm.TutorialObjectList[0].GetComponentInChildren<UILabel>().text);
        Assert.Equal("StoryCellObject(Clone): 0", tm.TutorialObjectList[1].transform.parent.parent.name);
        Assert.True(DM.m_bTutorialProgress[3]);   // Part3 shown once, on the Hero tab that Main opens with
        Program.Quit();

        Play.ToMain(null, null, Play.DataDir);
        Assert.False(DM.m_bFirstPlayFlag);
        tm = TutorialManager.instance;
        Assert.Equal(3, tm.TutorialObjectList.Count);
        EngineHost.Run(3f);                                     // a return's welcome: the package offer, the banner
        for (int i = 0; i < 5 && DormeBex.PopupManager.instance.PopupOpenCount() > 0; i++) { Play.Do("key escape"); EngineHost.Run(1f); }
        Assert.False(tm.ForcePanel.activeSelf);
        Transform start = GameObject.Find("HUD/StartButton").transform;
        Func<bool> atStart = () => tm.HandPointing.localPosition.x == start.localPosition.x - start.GetComponent<UISprite>().width * 0.5f;
        for (int wave = 2; wave <= 6; wave++)
        {
            Play.Do("tap StartButton");
            Assert.True(DM.m_bTutorialProgress[0]);
            if (wave == 2) Assert.Empty(tm.TutorialObjectList);
            Assert.False(tm.ForcePanel.activeSelf);
            Assert.True(Play.RunUntil(() => DM.m_eGameState == DefineEnum.GameState.WAIT && DM.mHighRevivalWave == wave, 40f));
            EngineHost.Run(1f);
            Assert.Equal(wave < 6, DM.m_bTutorialProgress[8 + wave - 2]);
            Assert.False(DM.GM.AutoNextFlag);
            if (!tm.ForcePanel.activeSelf)                              // no gold for the first level-up: no hand
            {
                if (wave < 6) Assert.Equal(DefineEnum.TutorialType.Wave4LevelUp, tm.CharacterUpgradeType);
                continue;
            }
            int step = 0;
            for (; !atStart(); step++)
            {
                int cell = tm.CharacterUpgradeType - DefineEnum.TutorialType.Wave1LevelUp;
                Assert.Equal(step, cell);
                Vector3 hand = tm.HandPointing.localPosition;
                Assert.True(UICamera.Tap(DM.CharacterCellObjects[cell].transform.Find("Upgrade").gameObject));
                EngineHost.Run(1f);
                if (!atStart() && cell < 3)
                    Assert.Equal(DM.CharacterCellObjects[cell + 1].transform.localPosition.y - DM.CharacterCellObjects[cell].transform.localPosition.y,
                                 tm.HandPointing.localPosition.y - hand.y, 3);
            }
            Assert.True(tm.ForcePanel.activeSelf);                     // the NextStage hand on StartButton
            Assert.Equal(DefineEnum.TutorialType.Wave6LevelUp, tm.CharacterUpgradeType);   // the last cell, or the gold short
            if (wave == 2) Assert.Equal(6, step);
        }
        Assert.Equal("", Play.Do("tap StoryTabButton") + Play.Do("tap CharacterTabButton"));
        Assert.DoesNotContain(Text("Tutorial_Part3"), Play.Do("show"));
        Play.Do("tap EquipmentTabButton");
        Assert.True(DM.m_bTutorialProgress[4]);
        Assert.Single(Play.Do("show").Split('\n'), l => l.EndsWith(": " + Text("Tutorial_Part4_1")));
        EngineHost.Run(1f);
        Play.Do("tap CharacterTabButton");
        Play.Do("tap EquipmentTabButton");
        Assert.DoesNotContain(Text("Tutorial_Part4_1"), Play.Do("show"));
    }

    // The back key closes the top popup, else opens ExitPopup; QuestionPopup answers through its callbacks;
    // a toast shows and goes; a revival for magic stones without them sends to the store (GotoStorePopup). The Exit
    // popup's OK ends the host's session as the end of input does: the commands after it are not run, the save written.
    [Fact]
    public void BackKeyClosesTheTopPopupThenAsksToExit()
    {
        Play.ToMain();
        EngineHost.Run(3f);                                     // the first play's story comes 1 s after the loading
        var pm = DormeBex.PopupManager.instance;
        Assert.NotNull(Popup("StoryPopup"));
        Play.Do("key escape");
        EngineHost.Run(1f);
        Assert.Null(Popup("StoryPopup"));
        Play.Do("key escape");
        EngineHost.Run(1f);
        Assert.Contains("ExitTextLabel: " + Text("Popup_ExitTitle2"), Labels("ExitPopup"));
        Play.Do("key escape");
        EngineHost.Run(1f);
        Assert.Equal(0, pm.PopupOpenCount());

        int yes = 0;
        GameObject q = pm.CreatePopup(DefineEnum.PopupType.QuestionPopup);
        q.GetComponent<QuestionPopup>().TextSetting("Sure?", "Yes", "No");
        q.GetComponent<QuestionPopup>().CallbackSetting(() => yes++);
        EngineHost.Run(1f);
        pm.CreateTextPopup("on top");
        EngineHost.Run(1f);
        Assert.Equal(2, pm.PopupOpenCount());
        Play.Do("key escape");                                  // closes the TextPopup, the question stays
        EngineHost.Run(1f);
        Assert.Null(Popup("TextPopup"));
        Play.Do("call QuestionPopup ClickYesButton");
        EngineHost.Run(1f);
        Assert.Equal(1, yes);
        Assert.Equal(0, pm.PopupOpenCount());

        pm.CreateToast("toast!");
        EngineHost.Run(0.5f);
        Assert.Contains(Program.LabelTexts(GameObject.Find("PopupParent")), s => s.EndsWith(": toast!"));
        EngineHost.Run(5f);
        Assert.DoesNotContain(Program.LabelTexts(GameObject.Find("PopupParent")), s => s.EndsWith(": toast!"));

        Assert.Equal(0, DM.m_nMagicStone);
        Play.Do("call GameMain RevivalToMagicStoneButtonClick");
        EngineHost.Run(1f);
        Assert.NotNull(Popup("GotoStorePopup"));

        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "heroassassin-exit-" + Guid.NewGuid().ToString("N")));
        EngineHost.Reset();
        var host = new StringWriter();
        Program.Run(new StringReader("run 6\ntap StartButton\nrun 11\nkey escape\nrun 1\nkey escape\nrun 1\nshow ExitTextLabel\n" +
            "call GameMain GameMoney1000Button\ncall ExitPopup OKButtonClick\nshow m_GoldCountLabel\n"), host);
        Assert.Contains("ExitTextLabel: " + Text("Popup_ExitTitle2"), host.ToString());
        Assert.DoesNotContain("m_GoldCountLabel", host.ToString());
        Assert.Equal(DM.m_nGold, SavedGold(Convert.FromBase64String(PlayerPrefs.GetString("SaveData"))));
    }

    // A server that wants a newer version answers sign-in with the market: AppUpdatePopup on Title.
    [Fact]
    public void OldVersionGetsTheAppUpdatePopup()
    {
        GameServer.MinAppVersion = CommonHeader.GetInstance().GameVersion + 1;
        try
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "heroassassin-upd-" + Guid.NewGuid().ToString("N")));
            Environment.SetEnvironmentVariable("GAME_SERVER", Server());
            EngineHost.Reset();
            Program.Start();
            EngineHost.Run(6f);
            Assert.Contains("MainText: " + Text("Popup_NewUpdateText"), Labels("AppUpdatePopup"));
            Play.Do("call AppUpdatePopup Cancel");
            EngineHost.Run(1f);
            Assert.Null(Popup("AppUpdatePopup"));
        }
        finally { GameServer.MinAppVersion = CommonHeader.GetInstance().GameVersion; }
    }
}
