// The host program (not part of the game): builds the scenes Logo, Title and Main in code, with the root objects and
// components that each scene's code looks up and starts with, as the Unity scene files did; starts Logo, runs frames
// and reads commands from standard input (README "Start the game"). The game's types are named by string, so the host
// builds whatever part of src/ is in the build; a serialized field that no line here sets is filled blank by the engine
// stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("Logo", LogoScene);
        EngineHost.RegisterScene("Title", TitleScene);
        EngineHost.RegisterScene("Main", MainScene);
    }

    static void LogoScene()
    {
        Obj("LogoManager: LogoManager");
        Obj("Crittercism: Crittercism");     // the crash reporter starts itself on Awake and removes itself
    }

    static void TitleScene()
    {
        Popups();
        // TitleManager shows StartButton (its ButtonCollider) once signed in; a tap on it calls TouchNextScene.
        Component tm = Get(Obj("HUD: TitleManager"), "TitleManager");
        GameObject start = Obj("StartButton: UIButton UISprite");
        Set(tm, "ButtonCollider", start);
        Click(start, tm, "TouchNextScene");
        Click(Obj("BackupFileStart: UIButton", tm.gameObject), tm, "BackupFileStart");   // "Load backup"
        Field(tm, "LoadinSprite", "UISprite").SetActive(false);
    }

    static void MainScene()
    {
        Popups();
        Obj("DamageEffectPanel: UIPanel");   // EffectManager finds these two by name
        Obj("ParticleParent");
        Obj("HDLogger: HDLogger");           // keeps itself in HDLogger.Instance on Awake
        Obj("AdsManager: AdsManager");       // keeps itself in AdsManager.Instance on Start (the ad buttons use it)
        Component bm = Get(Obj("Background: BackgroundManager"), "BackgroundManager");
        GameObject[] layers = Field(bm, "BackgroundObject", "SpriteRenderer", 6);   // six scrolling layers, three fields
        Set(bm, "BackgroundTransform", layers);
        Set(bm, "BackgroundObjectRenderer", layers);

        GameObject hud = Obj("HUD: GameMain");
        Component gm = Get(hud, "GameMain");
        Set(gm, "BM", bm);
        // Arrays the code indexes: GameNewButtonUIType (6), SkillType (10), StoreBuffType (5), WaveLockLimit (14), ...
        Len(gm, "NewButton", 6);
        foreach (string f in new[] { "SkillButtonObject", "IDSkillButtonObject" })        // SkillType: 10 skills
            foreach (GameObject b in Field(gm, f, "", 10)) Click(Field(Get(b, "SkillButton"), "SkillButtonSprite", "UIButton"), Get(b, "SkillButton"), "UseSkill");
        foreach (string f in new[] { "BuffButtonLabel", "BuffButtonTimeLabel", "InfiniteButtonLabels",
                                     "InfiniteBuffButtonTimeLabels", "BuffAddPopup", "BuffAddPopupLabel" }) Len(gm, f, 5);   // BuffButton: below, with its taps
        Len(gm, "WaveLimitLockObject", 14); Len(gm, "LockObjects", 12);
        foreach (string f in new[] { "LeftTouchLabel", "RightTouchLabel", "LeftTouchObject", "RightTouchObject" }) Len(gm, f, 2);
        // Objects whose sprite size the code reads (GetComponent<UISprite>()) or whose tween it plays.
        Field(gm, "LoadingTweenPos", "UISprite", 2);
        foreach (string f in new[] { "LoadingPage", "LoadingPageBackground", "LoadingPageSprite", "StageRankingNavigatorTP",
                                     "InfiniteNewRecordNavigatorTP", "AchievementPop" }) Field(gm, f, "UISprite");
        Field(gm, "RebornSprite", "TweenAlpha");
        Field(gm, "ContinueButton", "UIButton").SetActive(false);   // the "continue" cover: shown only after a pause
        // Objects that two fields meet: a button and its sprite, an object and its skeleton animation.
        foreach (string f in new[] { "HealButton", "AttackButton", "BossStageButton" }) Set(gm, f, Field(gm, f + "Sprite", "UIButton"));
        // The touch buttons: a press on attack runs AttackButtonScript (a fairy missile, the attack touch state while held);
        // a tap on heal calls HealTouchProcess.
        ((Component)FieldOf(gm, "AttackButton").GetValue(gm)).gameObject.AddComponent(TypeOf("AttackButtonScript"));
        Click(((Component)FieldOf(gm, "HealButton").GetValue(gm)).gameObject, gm, "HealTouchProcess");
        Set(gm, "AutoCheckSpriteButton", Field(gm, "AutoCheckSprite", "UIButton"));
        foreach (string f in new[] { "AttackerFairy", "HealerFairy", "FlowHero" })
            Set(gm, f + (f == "FlowHero" ? "SAnimation" : "Animation"), Field(gm, f, "SkeletonAnimation"));

        Set(gm, "heroSpeechBubble", Resources.Load("Prefab/Object/HeroSpeechBubble"));
        // The wave buttons: "Challenge wave N" (the scene's StartButton, which the tutorial's NextStage hand finds by that
        // name; shown at the start: the wave at m_nNowWave begins when tapped) and "Retry" (after a win above wave 20,
        // the wave just won again).
        GameObject challenge = Field(gm, "AutoButton", "UIButton UISprite");
        challenge.name = "StartButton";
        Click(challenge, gm, "ReTryButtonProcess");
        Click(Field(gm, "ReTryButton", "UIButton UISprite"), gm, "ClickReTryWaveButton");
        // The reward buttons, each holding its label (shown only while the button is on) and calling its handler.
        GameObject comeback = Field(gm, "ComebackGoldButton", "UIButton UISprite"), connect = Field(gm, "ConnectRewardObject", "UIButton UISprite");
        Set(gm, "ComebackRewardLabel", Obj("ComebackRewardLabel: UILabel", comeback));
        Set(gm, "ConnectRewardLabel", Obj("ConnectRewardLabel: UILabel", connect));
        Click(comeback, gm, "ClickComebackGoldButton");
        Click(connect, gm, "ClickConnetReward");
        Click(Field(gm, "PlayRewardButtonObject", "UIButton UISprite"), gm, "PlayRewardButtonClick");
        // The HUD's other buttons ("Field Handler": on the object of GameMain's field for it, made above or here; else one
        // named after its handler). The previous-wave button sits in the death countdown, with the revive buttons.
        GameObject[] buffs = Field(gm, "BuffButton", "UIButton", 5);
        for (int i = 0; i < buffs.Length; i++) Click(buffs[i], gm, "BuffButtonClick" + i);
        foreach (string s in new[] { "AutoCheckSprite NextWaveButtonProcess", "BossStageButtonSprite ClickBossStageButton", "ContinueButton ContinueEndProcess",
                                     "InfiniteButton ClickInfiniteButton", "MissionButtonObject ClickMissionButton", "ArtifactButtonObject ClickAtifactButton",
                                     "FreeRevivalButton FreeRevival", "RevivalToAdButton RevivalToAdWatchButtonClick", "RevivalToMagicStoneButton RevivalToMagicStoneButtonClick",
                                     "PosionButton MagicPosionClick", "InfinitePosionButton MagicPosionClick", "AchievementAutoButton AutoAchievementButtonClick",
                                     "PackageBuyButtonObject PackageBuyClick", "DiePackageButtonObject PackageBuyClick", "NaverCafeButtonObject NaverCafeClick",
                                     "PreferencesOpen", "CheetButtonClick", "ClickRevivalButton", "ChangeTouchType", "AutoUpgradeButtonClick", "GotoStore",
                                     "AutoAttackButton", "AutoHealButton", "GameMoneyResetButton", "GameSpeedResetButton" })
        {
            string[] fh = s.Split(' ');
            Transform made = hud.transform.Find(fh[0]);
            Click(fh.Length == 1 ? Obj(s + ": UIButton", hud) : made != null ? made.gameObject : Field(gm, fh[0], "UIButton"), gm, fh[fh.Length - 1]);
        }
        Click(Obj("PrevButton: UIButton", Field(gm, "DieTImeBackgroundObject", "")), gm, "PrevButtonProcess");

        // The tabs, off until GameMain.Awake turns them on (after the tables and the save are read); TabObjects[0],
        // the character tab, is the one shown first. Each list: a panel with its scroll view and the cell prefab.
        Component ct = Tab(hud, "CharacterTab: CharacterTabScript");
        Field(ct, "CellPanel", "UIScrollView");
        Set(ct, "CellObject", Resources.Load("Prefab/Cell/CharacterCellObject"));
        Set(ct, "PetObject", Resources.Load("Prefab/Cell/PetCellObject"));
        Component st = Tab(hud, "SkillTab: SkillTabScript");
        Field(st, "ScrollPanel", "UIScrollView");
        Set(st, "CellObject", Resources.Load("Prefab/Cell/SkillCellObject"));
        Component et = Tab(hud, "EquipmentTab: EquipCharacterScript");
        Field(et, "CellPanel", "UIScrollView");
        Set(et, "CellObject", Resources.Load("Prefab/Cell/EquipCellObject"));
        GameObject ew = Field(et, "EquipInfoObject", "UISprite");   // EquipWindow: on when the list is made
        Set(et, "EquipWindow", ew);
        ew.SetActive(false);
        foreach (string f in new[] { "EquipLabel", "EquipSprite", "EquipWindowSprite", "ParentParticles", "SparklesParticles",
                                     "EquipTitleLabel", "EquipEffect" }) Len(Get(ew, "EquipWindow"), f, 4);   // EquipmentType: 4
        Component story = Tab(hud, "StoryTab: StoryTabScript");
        Set(gm, "StoryTabObject", story);
        Set(gm, "StoryGrid", Grid(story, "UIScrollView", "Prefab/Cell/StoryCellObject"));
        Component store = Tab(hud, "StoreTab: StoreTabScript");
        Set(gm, "StoreTabObject", store);
        GameObject storeGrid = Grid(store, "UIReuseScrollView", "Prefab/Cell/StoreCellObject");
        Set(gm, "StoreScrollGrid", storeGrid);
        Set(gm, "StoreScrollView", storeGrid.transform.parent.gameObject);
        Component at = Tab(hud, "AchievementTab: AchievementTabScript");
        Field(at, "CellPanel", "UIScrollView");
        Field(at, "AchievementTitleObject", "UISprite");
        Click(Field(at, "AutoAchievementObject", "UIButton"), at, "AchievementAutoGetButtonClick");   // the tab's two buttons
        Click(Field(at, "GetButton", "UIButton"), at, "ClickSpecialMissionReward");
        Component rt = Tab(hud, "RevivalTab: RevivalTabScript");
        Field(rt, "CellPanel", "UIScrollView");
        Field(rt, "RevivalPointInfoCell", "UISprite");
        Set(rt, "CellObject", Resources.Load("Prefab/Cell/RevivalCellObject"));
        var tabObjects = new[] { ct.gameObject, st.gameObject, et.gameObject, story.gameObject, store.gameObject, at.gameObject, rt.gameObject };
        Set(gm, "TabObjects", tabObjects);
        // The tab buttons: one toggle group; the toggle that goes on shows its tab, the others hide theirs (the scene's
        // toggled objects), and a tap then calls the button's handler (the achievement tab has none) on the tab now shown.
        string[] tabButtons = { "CharacterTabButton ClickCharacterStatButton", "SkillTabButton ClickSkillStatButton", "EquipmentTabButton ClickEquipmentButton",
                                "StoryTabButton ClickStoryButton", "StoreTabButton ClickStoreButton", "AchievementTabButton", "RevivalTabButton ClickRevivalTabButton" };
        var buttons = new GameObject[tabButtons.Length];
        for (int i = 0; i < tabButtons.Length; i++)
        {
            string[] nb = tabButtons[i].Split(' ');
            GameObject b = buttons[i] = Obj(nb[0] + ": UIToggle UIButton UISprite", hud), tab = tabObjects[i];
            UIToggle toggle = b.GetComponent<UIToggle>();
            toggle.group = 1;
            toggle.onChange.Add(new EventDelegate(() => tab.SetActive(toggle.value)));
            if (nb.Length > 1) Click(b, gm, nb[1]);
        }
        Set(gm, "CharcterToggleObject", buttons[0]);
        Set(gm, "StoreToggleObject", buttons[4]);
        Set(gm, "AchievementToggleObject", buttons[5]);

        // The tutorial: the speech bubble prefab and the places it points at.
        Component tut = Get(Obj("TutorialManager: TutorialManager", hud), "TutorialManager");   // in the HUD: `show` prints its bubbles
        Set(tut, "m_tObject", Resources.Load("Prefab/Object/TutorialObject"));
        foreach (string f in new[] { "Wave", "AutoNext", "LeftTouch", "RightTouch", "SkillUseTab", "StoryTab", "CharacterTab",
                                     "EquipTab", "GameTouch", "LeftHealButton", "RightAttackButton", "Weapon" }) Field(tut, f, "UISprite");
        Field(tut, "ForceCollider", "UISprite", 4);   // the four blockers around the button the hand points at,
        Field(tut, "ForcePanel", "").SetActive(false); // shown only while the hand points (the level-up steps)
    }

    // A tab: an inactive child of the HUD with its script.
    static Component Tab(GameObject hud, string spec)
    {
        GameObject go = Obj(spec, hud);
        go.SetActive(false);
        return Get(go, spec.Substring(spec.IndexOf(':') + 1).Trim());
    }

    // A recycling list of a tab: its ScrollPanel (UIPanel and scroll view) holding the ScrollGrid with its cell prefab.
    static GameObject Grid(Component tab, string scrollView, string cell)
    {
        GameObject panel = Field(tab, "ScrollPanel", scrollView);
        GameObject grid = Obj("ScrollGrid: UIReuseGrid", panel);
        Set(tab, "ScrollGrid", grid);
        Set(Get(grid, "UIReuseGrid"), "m_cellPrefab", Resources.Load(cell));
        return grid;
    }

    // The popup layer that PopupManager.PopupSetting finds by name.
    static void Popups()
    {
        Obj("PopupParent: UIPanel");
        Obj("TouchBlocking");
        Obj("PopupBackground: UISprite");
    }

    // ---- small helpers: "Name: Type Type" objects, fields set by name ----
    static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

    public static Type TypeOf(string name)
    {
        Type t;
        if (types.TryGetValue(name, out t)) return t;
        foreach (Assembly a in new[] { typeof(GameObject).Assembly, Assembly.Load("Game") })
            foreach (Type x in a.GetTypes())
                if ((x.Name == name || x.FullName == name) && (t == null || x.FullName == name || typeof(Component).IsAssignableFrom(x))) t = x;
        if (t == null) Debug.LogWarning("host: no type " + name + " in the build");
        return types[name] = t;
    }

    public static GameObject Obj(string spec, GameObject parent = null)
    {
        string[] p = spec.Split(new[] { ':' }, 2);
        var go = new GameObject(p[0].Trim());
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (p.Length > 1)
            foreach (string tn in p[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Type t = TypeOf(tn);
                if (t != null && go.GetComponent(t) == null) go.AddComponent(t);
            }
        return go;
    }

    public static Component Get(GameObject go, string type)
    {
        Type t = TypeOf(type);
        return t == null ? null : go.GetComponent(t);
    }

    static FieldInfo FieldOf(object owner, string name)
    {
        FieldInfo f = owner == null ? null : owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (f == null && owner != null) Debug.LogWarning("host: no field " + owner.GetType().Name + "." + name);
        return f;
    }

    // What a field of that type holds of the object: the object, its transform, or its component of that type.
    static object As(GameObject go, Type t)
    {
        if (go == null || t == typeof(GameObject)) return go;
        return go.GetComponent(t);
    }

    // owner.field = value; a GameObject (or array of them) is turned into the field's type.
    public static void Set(object owner, string field, object value)
    {
        FieldInfo f = FieldOf(owner, field);
        if (f == null) return;
        var gos = value as GameObject[];
        if (gos != null && f.FieldType.IsArray)
        {
            Array a = Array.CreateInstance(f.FieldType.GetElementType(), gos.Length);
            for (int i = 0; i < gos.Length; i++) a.SetValue(As(gos[i], f.FieldType.GetElementType()), i);
            value = a;
        }
        else if (value is GameObject) value = As((GameObject)value, f.FieldType);
        else if (value is Component && !f.FieldType.IsInstanceOfType(value)) value = As(((Component)value).gameObject, f.FieldType);
        f.SetValue(owner, value);
    }

    // An array field of n entries, each filled blank by the engine stand-in.
    public static void Len(object owner, string field, int n)
    {
        FieldInfo f = FieldOf(owner, field);
        if (f != null) f.SetValue(owner, Array.CreateInstance(f.FieldType.GetElementType(), n));
    }

    // owner.field = a new child named after the field with the field's component and the extra ones the code gets from
    // it; n >= 0: an array of n such children. Returns the objects.
    public static GameObject[] Field(Component owner, string field, string extra, int n)
    {
        FieldInfo f = FieldOf(owner, field);
        if (f == null) return new GameObject[0];
        Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
        string comps = (typeof(Component).IsAssignableFrom(t) ? t.FullName : "") + " " + extra;
        var gos = new GameObject[Math.Max(n, 1)];
        for (int i = 0; i < gos.Length; i++) gos[i] = Obj((n < 0 ? field : field + "_" + i) + ":" + comps, owner.gameObject);
        if (n < 0) Set(owner, field, gos[0]); else Set(owner, field, gos);
        return gos;
    }
    public static GameObject Field(Component owner, string field, string extra) { return Field(owner, field, extra, -1)[0]; }

    // A button's onClick calling target.method, as the scene's inspector set it.
    static void Click(GameObject button, Component target, string method)
    {
        if (target != null) button.GetComponent<UIButton>().onClick.Add(new EventDelegate((MonoBehaviour)target, method));
    }
}

public static class Program
{
    public static int Main()
    {
        Run(Console.In, Console.Out);
        return 0;
    }

    // Starts the game (Logo, then its first seconds) and runs the commands; at the end of input, or once the game asks
    // to quit (Application.Quit), it quits.
    public static void Run(TextReader input, TextWriter output)
    {
        Start();
        string line;
        while (!Application.quitRequested && (line = input.ReadLine()) != null)
            if (!Command(line, output)) break;
        Quit();
    }

    public static void Start()
    {
        Scenes.Register();
        EngineHost.LoadFirstScene("Logo");
        EngineHost.Run(3f);
    }

    // The game's end as Android has it: paused, then quit (the game saves).
    public static void Quit()
    {
        EngineHost.SendApplicationPause(true);
        EngineHost.SendApplicationQuit();
        PlayerPrefs.Save();
    }

    // One command line; false for `quit`.
    public static bool Command(string line, TextWriter o)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        try
        {
            switch (w[0])
            {
                case "quit": return false;
                case "run": EngineHost.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                case "tap":
                    GameObject go = Find(Rest(w));
                    if (go == null || !UICamera.Tap(go)) o.WriteLine("tap: " + Rest(w) + (go == null ? " not found" : " not tappable"));
                    break;
                case "call": Call(w[1], w.Length > 2 ? w[2] : "", o); break;
                case "label":
                    string[] lt = Rest(w).Split(new[] { ' ' }, 2);
                    GameObject lo = Find(lt[0]);
                    UILabel label = lo == null ? null : lo.GetComponent<UILabel>();
                    if (label == null) o.WriteLine("label: no active " + lt[0] + " with a UILabel");
                    else label.text = lt.Length > 1 ? lt[1] : "";
                    break;
                case "key":
                    if (w.Length > 1 && w[1] == "escape") EngineHost.PressKey(KeyCode.Escape);
                    else o.WriteLine("key: only `key escape`");
                    break;
                case "answer": NativeDialogAnswer.Next = int.Parse(w[1]); break;
                case "show": Show(o, Rest(w)); break;
                default: o.WriteLine("commands: run S | tap PATH | call TYPE METHOD [ARGS] | label PATH TEXT | key escape | answer N | show [FILTER] | quit"); break;
            }
        }
        catch (Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            o.WriteLine(w[0] + ": " + e.GetType().Name + ": " + e.Message);
            if (!(e is FormatException || e is IndexOutOfRangeException)) o.WriteLine(e.StackTrace);
        }
        o.Flush();
        return true;
    }

    // PATH as GameObject.Find reads it; one part may be `Name#N`: the N-th (from 0) active child of that name, as the
    // cells of a list are all named alike ("CharacterTab/CellPanel/CharacterCellObject(Clone)#1/Upgrade"), or named
    // after it with their row (a recycling list's "StoryCellObject(Clone): 0").
    static GameObject Find(string path)
    {
        int h = path.IndexOf('#'), slash = h < 0 ? -1 : path.LastIndexOf('/', h);
        if (h < 0) return GameObject.Find(path);
        GameObject parent = slash < 0 ? null : GameObject.Find(path.Substring(0, slash));
        string name = path.Substring(slash + 1, h - slash - 1), rest = path.Substring(h + 1);
        int end = rest.IndexOf('/'), n = int.Parse(end < 0 ? rest : rest.Substring(0, end));
        if (parent != null)
            foreach (Transform c in parent.transform)
                if ((c.name == name || c.name.StartsWith(name + ": ")) && c.gameObject.activeInHierarchy && n-- == 0)
                {
                    Transform t = end < 0 ? c : c.Find(rest.Substring(end + 1));
                    return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
                }
        return null;
    }

    static string Rest(string[] w) { return w.Length < 2 ? "" : w.Length == 2 ? w[1] : w[1] + " " + w[2]; }

    // `call TYPE[#N] METHOD [ARGS]`: the method on the active component of that type (the N-th, 0-based, of several), the words parsed to its parameters.
    static void Call(string type, string rest, TextWriter o)
    {
        string[] p = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0) { o.WriteLine("call TYPE METHOD [ARGS]"); return; }
        string[] tn = type.Split('#');   // TYPE#N: the N-th (0-based) active one, e.g. a list's cell
        int nth = tn.Length > 1 ? int.Parse(tn[1]) : 0;
        Type t = Scenes.TypeOf(tn[0]);
        Object[] all = t == null ? new Object[0] : Object.FindObjectsOfType(t);
        Object target = nth < all.Length ? all[nth] : null;
        if (target == null) { o.WriteLine("call: no active " + type); return; }
        int n = p.Length - 1;
        for (Type x = t; x != null; x = x.BaseType)
            foreach (MethodInfo m in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name != p[0] || ps.Length < n || (ps.Length > n && !ps[n].IsOptional)) continue;
                var args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++) args[i] = i < n ? Parse(p[i + 1], ps[i].ParameterType) : ps[i].DefaultValue;
                object r = m.Invoke(target, args);
                if (m.ReturnType != typeof(void) && !(r is System.Collections.IEnumerator)) o.WriteLine("call: " + r);
                return;
            }
        o.WriteLine("call: no method " + type + "." + p[0] + " with " + n + " argument(s)");
    }

    static object Parse(string s, Type t)
    {
        if (t.IsEnum) return Enum.Parse(t, s, true);
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    // The active popups (children of PopupParent) and the text of every active UILabel under them and under the HUD
    // (only the lines holding `filter`, when given).
    public static void Show(TextWriter o, string filter = "")
    {
        o.WriteLine("-- " + EngineHost.ActiveScene + " at " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s");
        GameObject pp = GameObject.Find("PopupParent");
        if (pp != null)
            foreach (Transform c in pp.transform)
                if (c.gameObject.activeInHierarchy) { o.WriteLine("popup " + c.name); Labels(c.gameObject, o, filter); }
        GameObject hud = GameObject.Find("HUD");
        if (hud != null) { o.WriteLine("HUD"); Labels(hud, o, filter); }
    }

    public static List<string> LabelTexts(GameObject root)
    {
        var l = new List<string>();
        if (root == null) return l;
        foreach (UILabel c in root.GetComponentsInChildren<UILabel>())
        {
            string s = c.text;
            if (string.IsNullOrEmpty(s)) continue;
            string path = c.name;
            for (Transform t = c.transform.parent; t != null && t != root.transform; t = t.parent) path = t.name + "/" + path;
            l.Add(path + ": " + s.Replace("\n", "\\n"));
        }
        return l;
    }

    static void Labels(GameObject root, TextWriter o, string filter)
    {
        foreach (string s in LabelTexts(root)) if (s.Contains(filter)) o.WriteLine("  " + s);
    }
}
