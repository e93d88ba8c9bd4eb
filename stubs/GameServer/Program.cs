// Stand-in for the game's server (not the real one, which is not to be had): HTTP on 127.0.0.1:PORT for sign-in,
// coupons, auto rewards, the three rankings, the loggers and OneStore's TID server, and SNTP on UDP 127.0.0.1:PORT.
// State is kept in memory. Each answer is computed from the request, in the JSON shape that the game's Web_* classes read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

public static class GameServer
{
    // The lowest AppVersion that sign/sign accepts; older clients are sent to the market (a second argument sets it).
    public static int MinAppVersion = 18;
    const string MarketURL = "market://details?id=com.example.heroassassin";

    // The coupon codes and what each gives (the keys Web_Coupon reads); each usable once per player.
    static readonly Dictionary<string, Dictionary<string, long>> Coupons = new Dictionary<string, Dictionary<string, long>>
    {
        { "WELCOME", new Dictionary<string, long> { { "Gold", 5000 }, { "MagicStone", 20 } } },
        { "RUNEPACK", new Dictionary<string, long> { { "RuneA", 1 }, { "RuneC", 1 }, { "RuneH", 1 } } },
        { "BOSSDAY", new Dictionary<string, long> { { "BossTicket", 2 }, { "ArtiTicket", 1 } } },
        { "DAILYGIFT", new Dictionary<string, long> { { "Gold", 1000 }, { "GoldBuff", 1800 } } }, // buff time in seconds
        { "WAVE100", new Dictionary<string, long> { { "Wave", 100 } } }, // moves the player to wave 100 (the game restarts)
        { "WAVE120", new Dictionary<string, long> { { "Wave", 120 } } },   // skips ahead: Web_Coupon moves the player to that wave
        { "PREBOOK0308", new Dictionary<string, long> { { "MagicStone", 100 }, { "SwordMaterial", 10 } } },   // the pre-registration reward (ClickPreBook)
    };
    // Codes that sign/autoreward hands to every player until that player has used them.
    static readonly string[] AutoRewards = { "DAILYGIFT" };

    // How far the time server's clock runs ahead of this machine's (a test moves it on to stand for time away).
    public static TimeSpan ClockAhead = TimeSpan.Zero;

    static readonly object Lock = new object();
    static readonly Dictionary<string, string> TokenToUuid = new Dictionary<string, string>();
    static readonly HashSet<string> Uuids = new HashSet<string>();
    static readonly Dictionary<string, HashSet<string>> UsedCoupons = new Dictionary<string, HashSet<string>>();
    static readonly Dictionary<string, Dictionary<string, double>> Rankings = new Dictionary<string, Dictionary<string, double>>();

    static void Main(string[] args)
    {
        if (args.Length > 1) MinAppVersion = int.Parse(args[1]);
        Start(args.Length > 0 ? int.Parse(args[0]) : 8800);
        Thread.Sleep(Timeout.Infinite);
    }

    // Serves on background threads (the tests start it in their own process this way).
    public static void Start(int port)
    {
        var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
        new Thread(() => Sntp(udp)) { IsBackground = true }.Start();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("GameServer stand-in: http://127.0.0.1:" + port + "/ and SNTP udp 127.0.0.1:" + port);
        new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                try { Handle(ctx); }
                catch (Exception e) { Console.WriteLine("error: " + e.Message); Reply(ctx, 500, "{\"result\":-1}"); }
            }
        }) { IsBackground = true }.Start();
    }

    static void Handle(HttpListenerContext ctx)
    {
        string path = ctx.Request.Url.AbsolutePath.Trim('/');
        string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
        Console.WriteLine(ctx.Request.HttpMethod + " /" + path + ctx.Request.Url.Query + (body.Length > 0 ? " " + body : ""));
        JsonObject req = body.StartsWith("{") ? JsonNode.Parse(body).AsObject() : new JsonObject();
        JsonObject res;
        lock (Lock)
        {
            switch (path)
            {
                case "sign/sign": res = Sign(req); break;
                case "sign/coupon": res = Coupon(req); break;
                case "sign/autoreward": res = AutoReward(req); break;
                case "Assassin/AddScoreRanking.php": res = Rank("score", req); break;
                case "Assassin/AddRebornRanking.php": res = Rank("reborn", req); break;
                case "Assassin/AddInfiniteRank.php": res = Rank("infinite", req); break;
                case "iap/onestore/gentid": res = new JsonObject { ["result"] = 1, ["message"] = "billing is not available (stand-in)" }; break;
                default:
                    if (path == "log" || path.StartsWith("logger/")) { res = new JsonObject { ["result"] = 0 }; break; }
                    Reply(ctx, 404, "{\"result\":-1}");
                    return;
            }
        }
        string text = res.ToJsonString();
        Console.WriteLine("  -> " + text);
        Reply(ctx, 200, text);
    }

    static void Reply(HttpListenerContext ctx, int status, string text)
    {
        byte[] data = Encoding.UTF8.GetBytes(text);
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "application/json";
        ctx.Response.ContentLength64 = data.Length;
        ctx.Response.OutputStream.Write(data, 0, data.Length);
        ctx.Response.Close();
    }

    static string Str(JsonObject req, string key)
    {
        return req.TryGetPropertyValue(key, out JsonNode n) && n != null ? n.ToString() : "";
    }

    static JsonObject Sign(JsonObject req)
    {
        int version;
        if (!int.TryParse(Str(req, "AppVersion"), out version) || version < MinAppVersion)
            return new JsonObject { ["result"] = 1, ["marketURL"] = MarketURL };
        string uuid = Str(req, "uuid"), token = Str(req, "token");
        if (uuid.Length == 0 && token.Length > 0) TokenToUuid.TryGetValue(token, out uuid);
        if (string.IsNullOrEmpty(uuid)) uuid = Guid.NewGuid().ToString("N");
        Uuids.Add(uuid);
        if (token.Length > 0) TokenToUuid[token] = uuid;
        return new JsonObject { ["result"] = 0, ["uuid"] = uuid };
    }

    static HashSet<string> Used(string uuid)
    {
        HashSet<string> used;
        if (!UsedCoupons.TryGetValue(uuid, out used)) UsedCoupons[uuid] = used = new HashSet<string>();
        return used;
    }

    static JsonObject Coupon(JsonObject req)
    {
        string code = Str(req, "CouponCode").Trim().ToUpperInvariant();
        Dictionary<string, long> gives;
        HashSet<string> used = Used(Str(req, "uuid"));
        if (!Coupons.TryGetValue(code, out gives) || !used.Add(code))
            return new JsonObject { ["result"] = -2 };
        var res = new JsonObject { ["result"] = 1 };
        foreach (var g in gives) res[g.Key] = g.Value;
        return res;
    }

    static JsonObject AutoReward(JsonObject req)
    {
        HashSet<string> used = Used(Str(req, "uuid"));
        var rewards = new JsonArray();
        foreach (string code in AutoRewards.Where(c => !used.Contains(c))) rewards.Add(code);
        return new JsonObject { ["result"] = 0, ["rewards"] = rewards };
    }

    // Keeps each player's best score; worldranking is the 0-based place among all players (the game adds 1).
    static JsonObject Rank(string board, JsonObject req)
    {
        Dictionary<string, double> scores;
        if (!Rankings.TryGetValue(board, out scores)) Rankings[board] = scores = new Dictionary<string, double>();
        string uuid = Str(req, "uuid");
        double score;
        double.TryParse(Str(req, "score"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out score);
        double best;
        if (!scores.TryGetValue(uuid, out best) || score > best) scores[uuid] = best = score;
        int place = scores.Values.Count(s => s > best);
        return new JsonObject { ["result"] = 0, ["worldranking"] = place, ["total"] = scores.Count };
    }

    // SNTP (RFC 4330): answers each 48-byte request with the server's clock.
    static void Sntp(UdpClient udp)
    {
        while (true)
        {
            IPEndPoint from = null;
            byte[] q = udp.Receive(ref from);
            if (q.Length < 48) continue;
            byte[] a = new byte[48];
            a[0] = (byte)(0x04 | (q[0] & 0x38)); // leap 0, the client's version, mode 4 (server)
            a[1] = 1; // stratum
            Array.Copy(q, 40, a, 24, 8); // originate = the client's transmit time
            WriteTime(a, 32);
            WriteTime(a, 40);
            udp.Send(a, a.Length, from);
            Console.WriteLine("SNTP time to " + from);
        }
    }

    static void WriteTime(byte[] a, int at)
    {
        TimeSpan t = DateTime.UtcNow + ClockAhead - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        ulong seconds = (ulong)t.TotalSeconds, fraction = (ulong)((t.TotalSeconds - seconds) * 4294967296.0);
        for (int i = 0; i < 4; i++) { a[at + 3 - i] = (byte)(seconds >> (8 * i)); a[at + 7 - i] = (byte)(fraction >> (8 * i)); }
    }
}
