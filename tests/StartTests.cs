using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one world of static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    // The start as a player has it, through the host's scene builders, on a fresh data folder and no network:
    // Logo -> Title -> (StartButton) -> Main, whose HUD shows the wave, the welcome gold, the texts of the Text table
    // and the hero's upgrade costs of the Hero_Upgrade table.
    [Fact]
    public void StartReachesMainWithTheHudFromTheTables()
    {
        // A new folder on each run, so no save from an earlier run changes the wave or the welcome
        // gold.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "heroassassin-start-" + Guid.NewGuid().ToString("N")));
        // Both unset so the start runs with no network, as the Title's no-sign-in path expects.
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
        Environment.SetEnvironmentVariable("GAME_NTP", null);
        // Clears the static engine world an earlier test may have left.
        EngineHost.Reset();
        Program.Start();                       // registers the scenes, loads Logo, runs 3 s
        EngineHost.Run(6f);                    // Title: no sign-in without network; the StartButton shows after 5 s
        var log = new StringWriter();
        Program.Command("tap StartButton", log);
        Assert.Equal("", log.ToString());
        EngineHost.Run(8f);                    // 3 s to the load, then Main's loading page (2.5 s)
        Assert.Equal("Main", EngineHost.ActiveScene);

        List<string> hud = Program.LabelTexts(GameObject.Find("HUD"));
        Dictionary<string, string> text = new Dictionary<string, string>();
        // Key to US text; a later row with the same key replaces the earlier one.
        foreach (Dictionary<string, string> row in Play.Table("Text")) text[row["key"]] = row["US"];
        Assert.Contains("m_WaveCountLabel: 1", hud);
        // The welcome gold (50,000), and what coins of the first kills bring (their flight runs on the wall clock).
        Assert.Contains("m_GoldCountLabel: " + string.Format(CommonHeader.GoldFormat, DataManager.instance.m_nGold), hud);
        // The upper bound leaves room for the gold of the first kills.
        Assert.InRange(DataManager.instance.m_nGold, 50000, 60000);
        Assert.Contains("CharacterTitleLabel: " + text["TabText_Character"], hud);
        Assert.Contains("TabSkillLockLabel: " + string.Format(text["Common_WaveOpen"], 9), hud);
        string attackCost = string.Format(CommonHeader.GoldFormat, long.Parse(Play.Table("Hero_Upgrade")[0]["nAttValue"]));
        // Matched by the label's path prefix and name suffix only.
        Assert.Contains(hud, s => s.StartsWith("CharacterTab/") && s.EndsWith("UpgradeButtonLabel: " + attackCost));
    }
}
