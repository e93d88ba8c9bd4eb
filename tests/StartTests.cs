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
    // Logo -> Title -> (StartButton) -> Main, whose HUD shows the wave and the texts of the shipped Text table.
    [Fact]
    public void StartReachesMainWithTheHudFromTheTables()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "heroassassin-start-" + Guid.NewGuid().ToString("N")));
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
        Environment.SetEnvironmentVariable("GAME_NTP", null);
        EngineHost.Reset();
        Program.Start();                       // registers the scenes, loads Logo, runs 3 s
        EngineHost.Run(6f);                    // Title: sign-in fails without network, the StartButton shows
        var log = new StringWriter();
        Program.Command("tap StartButton", log);
        Assert.Equal("", log.ToString());
        EngineHost.Run(8f);                    // 3 s to the load, then Main's loading page
        Assert.Equal("Main", EngineHost.ActiveScene);

        List<string> hud = Program.LabelTexts(GameObject.Find("HUD"));
        Dictionary<string, string> text = EnglishTexts();
        Assert.Contains("m_WaveCountLabel: 1", hud);
        Assert.Contains("CharacterTitleLabel: " + text["TabText_Character"], hud);
        Assert.Contains("TabSkillLockLabel: " + string.Format(text["Common_WaveOpen"], 9), hud);
    }

    // data/Text.tsv, the source of Data/Text.bytes: key -> English (US column).
    static Dictionary<string, string> EnglishTexts()
    {
        string dir = AppContext.BaseDirectory;
        while (dir != null && !File.Exists(Path.Combine(dir, "data", "Text.tsv"))) dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
        var d = new Dictionary<string, string>();
        int us = -1;
        foreach (string line in File.ReadAllLines(Path.Combine(dir, "data", "Text.tsv")))
        {
            string[] c = line.Split('\t');
            if (line.StartsWith("#") || c.Length < 4) continue;
            if (us < 0) { us = Array.IndexOf(c, "s:US"); continue; }
            int i = us;
            while (c[i] == "\"") i--;          // " repeats the column to its left
            d[c[1]] = c[i];
        }
        return d;
    }
}
