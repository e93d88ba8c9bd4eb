using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

// Starts the game as a player does (README "Start the game"): the host's scenes, Logo -> Title -> StartButton -> Main,
// on a fresh data folder; then the host's commands, each returning what it printed.
static class Play
{
    /// <summary>
    /// The data folder of the last ToMain; pass it back to ToMain to start again on the same save.
    /// </summary>
    public static string DataDir;

    // The game-server stand-in (HTTP and SNTP), started once in this process on a port of this machine that is free.
    static readonly Lazy<int> port = new Lazy<int>(() =>
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int p = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        GameServer.Start(p);
        return p;
    });
    public static string Server { get { return "http://127.0.0.1:" + port.Value + "/"; } }
    public static string Ntp { get { return "127.0.0.1:" + port.Value; } }

    public static void ToMain(string server = null, string ntp = null, string dataDir = null)
    {
        // Each start gets its own empty folder unless one is passed, so tests do not see each
        // other's saves.
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "heroassassin-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        // A null value removes the variable, so a start without a server or time server does not
        // inherit the last test's.
        Environment.SetEnvironmentVariable("GAME_SERVER", server);
        Environment.SetEnvironmentVariable("GAME_NTP", ntp);
        EngineHost.Reset();
        Program.Start();
        // Enough game time for Logo and Title to pass before StartButton exists.
        EngineHost.Run(6f);
        Do("tap StartButton");
        EngineHost.Run(8f);
        Assert("Main", EngineHost.ActiveScene);
    }

    // Runs frames until done, at most `seconds` of game time.
    public static bool RunUntil(Func<bool> done, float seconds)
    {
        // Steps of 0.1 s, checked before each step; 40 s is at most 400 frames.
        for (float t = 0f; t < seconds && !done(); t += 0.1f) EngineHost.Run(0.1f);
        return done();
    }

    // Coins, tickets and runes fly to the HUD on the wall clock (DateTime.UtcNow in the game's code): runs frames until
    // done, at most 20 s of real time.
    public static bool Landed(Func<bool> done)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(20);
        // The sleep lets the wall clock move; game frames alone do not advance DateTime.UtcNow.
        while (!done() && DateTime.UtcNow < end) { EngineHost.Run(0.1f); System.Threading.Thread.Sleep(10); }
        return done();
    }

    // One host command (`run S`, `tap PATH`, `call TYPE METHOD ARGS`, `label PATH TEXT`, `key escape`, `show` ...).
    public static string Do(string command)
    {
        var o = new StringWriter();
        Program.Command(command, o);
        return o.ToString();
    }

    // A tap on a cell's button (its child at that path; the cell itself with none), as `tap` makes it.
    public static void Tap(Component cell, string button = null) { UICamera.Tap(button == null ? cell.gameObject : cell.transform.Find(button).gameObject); }

    static void Assert(string expected, string actual) { Xunit.Assert.Equal(expected, actual); }

    // data/NAME.tsv, the source of Data/NAME.bytes: its rows, column name (type prefix off) -> cell; `"` repeats the left cell.
    public static List<Dictionary<string, string>> Table(string name)
    {
        // Walks up from the test binary's folder to the first one holding data/NAME.tsv; with none
        // up to the root, dir ends null and Path.Combine throws.
        string dir = AppContext.BaseDirectory;
        while (dir != null && !File.Exists(Path.Combine(dir, "data", name + ".tsv"))) dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
        var rows = new List<Dictionary<string, string>>();
        string[] head = null;
        foreach (string line in File.ReadAllLines(Path.Combine(dir, "data", name + ".tsv")))
        {
            // Comment and blank lines are skipped; the first other line is the header.
            if (line.StartsWith("#") || line.Trim().Length == 0) continue;
            string[] c = line.Split('\t');
            if (head == null) { head = c; continue; }
            var row = new Dictionary<string, string>();
            // Cells past the header are dropped; a short row has no key for its missing columns.
            for (int i = 0; i < head.Length && i < c.Length; i++)
                row[head[i].Substring(head[i].IndexOf(':') + 1)] = c[i] == "\"" && i > 0 ? row[head[i - 1].Substring(head[i - 1].IndexOf(':') + 1)] : c[i];
            rows.Add(row);
        }
        return rows;
    }
}
