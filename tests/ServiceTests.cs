using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using HDSound;
using UnityEngine;
using Xunit;

// The cheat panel, local notifications, logging/analytics, sound; played through
// the host's scenes against the game-server stand-in in this process. What the stand-ins log is read from the output.
public class ServiceTests
{

    static DataManager DM { get { return DataManager.instance; } }

    // Runs the action with the game's log (Debug.Log goes to standard output) captured, and returns that log.
    static string Logged(Action play)
    {
        // The previous writer is put back in the finally block, so an action that throws does not
        // leave later tests writing into this buffer.
        TextWriter was = Console.Out;
        var log = new StringWriter();
        // Synchronized wraps the buffer so that writes from more than one thread do not interleave
        // inside the StringWriter.
        Console.SetOut(TextWriter.Synchronized(log));
        try { play(); } finally { Console.SetOut(was); }
        return log.ToString();
    }

    static void ToMain() { Play.ToMain(Play.Server, Play.Ntp); }

    static string Gold { get { return GameObject.Find("m_GoldCountLabel").GetComponent<UILabel>().text; } }

    // The cheat panel's buttons, then GameInitButton: the save (PlayerPrefs SaveData) is deleted and the game
    // starts anew from Logo.
    [Fact]
    public void CheatPanelAddsAndResetsGoldStonesSpeedAndRestartsTheGame()
    {
        ToMain();
        Play.Do("call GameMain CheetButtonClick");
        EngineHost.Run(1f);
        Assert.Contains("popup CheetPopup(Clone)", Play.Do("show"));
        long gold = DM.m_nGold;
        int stones = DM.m_nMagicStone;
        Play.Do("call CheetPopup GoldPlus");
        Assert.Equal(gold + 50000000, DM.m_nGold);
        // The HUD label shows the gold with invariant thousands separators, so 50000000 reads
        // "50,000,000".
        Assert.Equal(DM.m_nGold.ToString("#,##0", CultureInfo.InvariantCulture), Gold);
        Play.Do("call CheetPopup MagicStonePlus");
        Assert.Equal(stones + 1000, DM.m_nMagicStone);
        Play.Do("call GameMain GameMoneyResetButton");
        Assert.Equal(0, DM.m_nGold);
        // The "#,##0" format still prints a single digit for zero.
        Assert.Equal("0", Gold);

        // Each press adds 1x; past 10x it comes back to 1.2x.
        float speed = DM.GameSpeed;
        Play.Do("call GameMain GameSpeedResetButton");
        // GameSpeed is a float, so it is compared to 3 decimal places.
        Assert.Equal(speed + 1, DM.GameSpeed, 3);
        Assert.Contains("GameSpeedLabel: 게임속도 " + DM.GameSpeed + "X", Play.Do("show GameSpeedLabel"));
        // At most 10 more presses, so a speed that never returns to 1.2 fails on the next assert
        // instead of looping forever.
        for (int i = 0; i < 10 && DM.GameSpeed != 1.2f; i++) Play.Do("call GameMain GameSpeedResetButton");
        Assert.Equal(1.2f, DM.GameSpeed);

        // 11 s is long enough for at least one 10 s autosave to land before the reset.
        EngineHost.Run(11f);                                  // saved (every 10 s): the stones, no gold, the first play over
        Assert.True(PlayerPrefs.HasKey("SaveData"));
        Play.Do("call CheetPopup GameReset");
        EngineHost.Run(1f);
        Assert.False(PlayerPrefs.HasKey("SaveData"));
        // Logo takes 6 s to reach Title, and StartButton then needs 8 s to load Main.
        EngineHost.Run(6f);
        Play.Do("tap StartButton");
        EngineHost.Run(8f);
        Assert.Equal("Main", EngineHost.ActiveScene);
        Assert.Equal(50000, DM.m_nGold);   // the fresh game's welcome gold, not the 0 or the cheat's millions
        Assert.Equal(0, DM.m_nMagicStone);
        Assert.Equal(1, DM.m_nNowWave);
    }

    // The title schedules one notification a day ahead (cancelling the earlier ones); push off in the settings
    // cancels it, and push on again schedules nothing until the next start.
    [Fact]
    public void TitleSchedulesADailyNotificationAndPushOffCancelsIt()
    {
        string log = Logged(ToMain);
        // Group 1 is the notification's id, group 2 its time and group 3 its text. 86400 s is one
        // day.
        Match m = Regex.Match(log, @"\[Notification\] #(\d+) at (\S+ \S+) \(in 86400 s\): Hero Assassin: (.+)");
        Assert.True(m.Success, log);
        // Only the log before the schedule line is searched, so the cancel has to come first.
        Assert.Contains("[Notification] cancelled all", log.Substring(0, m.Index));
        DateTime at = DateTime.ParseExact(m.Groups[2].Value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        // The time was taken during ToMain, before this line ran, so a 5 minute window below "now
        // + 1 day" is allowed.
        Assert.InRange(at, DateTime.Now.AddDays(1).AddMinutes(-5), DateTime.Now.AddDays(1));
        Assert.True(DM.m_bPushNotificationFlag);

        Play.Do("call GameMain PreferencesOpen");
        EngineHost.Run(1f);
        log = Logged(() => Play.Do("call PreferencesPopup NotiButtonClick"));
        Assert.False(DM.m_bPushNotificationFlag);
        // "(1)" means exactly the one notification that the title scheduled is cancelled.
        Assert.Contains("[Notification] cancelled all (1)", log);
        log = Logged(() => Play.Do("call PreferencesPopup NotiButtonClick"));
        Assert.True(DM.m_bPushNotificationFlag);
        Assert.DoesNotContain("[Notification]", log);
    }

    // Crittercism and Google Analytics start, HDLogger signs in to the log server (the GameServer), screens go
    // to Analytics, values and events (LogStringHelper's names) to both; a wrong coupon is logged as a failed event.
    [Fact]
    public void LoggerReachesAnalyticsAndTheLogServer()
    {
        string log = Logged(ToMain);
        Assert.Contains("[Crittercism] Init", log);
        Assert.Contains("[Analytics] StartTracking", log);
        // Regex.Escape stops the dots and slashes in the server address from being read as pattern
        // syntax.
        Assert.Matches(@"/logger/sign\?appName=\w+&deviceId=\w+&osType=and -> " + Regex.Escape(Play.Server) + @"logger/sign\S* ok", log);

        log = Logged(() =>
        {
            Play.Do("call GameMain ClickStoreButton");
            Play.Do("call GameMain CheetButtonClick");
            EngineHost.Run(1f);
            Play.Do("call CheetPopup MagicStonePlus");
            EngineHost.Run(1f);
            Play.Do("call GameMain PreferencesOpen");
            Play.Do("call PreferencesPopup CouponButtonClick");
            EngineHost.Run(1f);
            Play.Do("label CouponPopup(Clone)/CouponLabel NOSUCHCODE");
            Play.Do("call CouponPopup CouponOkClick");
            EngineHost.Run(2f);
        });
        Assert.Contains("[Analytics] View Store", log);
        Assert.Contains(Play.Server + "logger/value/gem?appName=heroassassin&deviceId=", log);
        Assert.Contains("&label=gem_remain&value=" + DM.m_nMagicStone + " ok", log);
        Assert.Contains("[Analytics] Event coupon / failed / NOSUCHCODE = 0", log);
        Assert.Contains(Play.Server + "logger/event/coupon?", log);
        // %3A is the URL-encoded colon, so the label sent is "coupon:failed:NOSUCHCODE".
        Assert.Contains("&label=coupon%3Afailed%3ANOSUCHCODE&value=0 ok", log);
    }

    // Sound: the game's BGM plays from the start; buttons play their eSound; the settings' sound and BGM
    // switches stop them and keep them silent until switched on again.
    [Fact]
    public void SoundPlaysByESoundAndFollowsTheSettings()
    {
        ToMain();
        SoundManager sm = SoundManager.instance;
        Assert.True(sm.m_AudioBGM.isPlaying);
        Assert.Equal("bgm1", sm.m_AudioBGM.clip.name);
        // The sound sources are indexed by the eSound value.
        AudioSource click = sm.m_AudioSource[(int)eSound.ButtonClick];
        Play.Do("call GameMain ClickSkillStatButton");
        Assert.True(click.isPlaying);
        Assert.Equal("buttonclick", click.clip.name);

        Play.Do("call GameMain PreferencesOpen");
        EngineHost.Run(1f);
        Play.Do("call PreferencesPopup SoundButtonClick");
        Play.Do("call PreferencesPopup BGMButtonClick");
        Assert.False(DM.m_bSoundFlag || DM.m_bBGMFlag);
        Assert.False(click.isPlaying);
        Assert.False(sm.m_AudioBGM.isPlaying);
        Play.Do("call GameMain ClickCharacterStatButton");
        Assert.False(click.isPlaying);

        // The switches are saved: a restart keeps the sound off.
        Program.Quit();
        // The same data folder is passed so that the restart reads back the saved switches.
        Play.ToMain(Play.Server, Play.Ntp, Play.DataDir);
        // The restart makes new instances, so the old references would point at objects that no
        // longer run.
        sm = SoundManager.instance;
        click = sm.m_AudioSource[(int)eSound.ButtonClick];
        Assert.False(DM.m_bSoundFlag || DM.m_bBGMFlag);
        Play.Do("call GameMain ClickSkillStatButton");
        Assert.False(click.isPlaying);

        Play.Do("call GameMain PreferencesOpen");
        EngineHost.Run(1f);
        Play.Do("call PreferencesPopup SoundButtonClick");
        Play.Do("call PreferencesPopup BGMButtonClick");
        Assert.True(sm.m_AudioBGM.isPlaying);
        Play.Do("call GameMain ClickCharacterStatButton");
        Assert.True(click.isPlaying);
    }
}
