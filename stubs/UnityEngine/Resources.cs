// Stand-in for Unity's engine (UnityEngine): Resources (files under EngineHost.ResourcesRoot), TextAsset,
// and the reader of the plain-text prefab format (see Prefabs below).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes, string name) { m_bytes = bytes; m_name = name; }
        public byte[] bytes { get { return m_bytes; } }
        public string text
        {
            get
            {
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    // Another stand-in reads its own resource files by marking a static method `Object M(string filePath)` with this.
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    internal sealed class ResourceLoaderAttribute : Attribute
    {
        public readonly string extension;
        public ResourceLoaderAttribute(string extension) { this.extension = extension.ToLowerInvariant(); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, object> cache = new Dictionary<string, object>();
        static Dictionary<string, MethodInfo> loaders;
        static readonly string[] textExt = { ".bytes", ".txt", ".json", ".csv", ".xml", ".htm", ".html", ".yaml", ".fnt" };
        static readonly Dictionary<string, string> mediaTypes = new Dictionary<string, string>
        {
            { ".png", "UnityEngine.Texture2D" }, { ".jpg", "UnityEngine.Texture2D" }, { ".wav", "UnityEngine.AudioClip" },
            { ".mp3", "UnityEngine.AudioClip" }, { ".ogg", "UnityEngine.AudioClip" }, { ".ttf", "UnityEngine.Font" }, { ".otf", "UnityEngine.Font" },
        };

        internal static void ClearCache() { cache.Clear(); }

        public static Object Load(string path) { return Load(path, null); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            string key = path + "|" + (type == null ? "" : type.FullName);
            object hit;
            if (cache.TryGetValue(key, out hit) && Object.Alive((Object)hit)) return (Object)hit;
            string file = FindFile(path);
            Object o = file != null ? LoadFile(file, type) : null;
            // When no file matches and a concrete type other than Object was asked for, a blank
            // asset of that type is made and cached. Unity's Resources.Load returns null for a
            // missing path.
            if (o == null && type != null && type != typeof(Object)) o = Placeholder(type, LastName(path));
            if (o != null) cache[key] = o;
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var l = new List<T>();
            foreach (Object o in LoadAll(path, typeof(T))) l.Add((T)o);
            return l.ToArray();
        }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        // All assets of that type in the folder; or, for a sliced sheet, a file `path.list` naming one sub-asset a line.
        public static Object[] LoadAll(string path, Type type)
        {
            var l = new List<Object>();
            string dir = Path.Combine(EngineHost.ResourcesRoot, path);
            if (Directory.Exists(dir))
            {
                var files = new List<string>(Directory.GetFiles(dir));
                files.Sort(StringComparer.Ordinal);
                foreach (string f in files)
                {
                    if (Skip(f)) continue;
                    Object o = Load(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(f), type);
                    if (o != null && type.IsInstanceOfType(o)) l.Add(o);
                }
            }
            string list = Path.Combine(EngineHost.ResourcesRoot, path + ".list");
            if (File.Exists(list))
                foreach (string line in File.ReadAllLines(list))
                    if (line.Trim().Length > 0) { Object o = Placeholder(type, line.Trim()); if (o != null) l.Add(o); }
            return l.ToArray();
        }

        /// <summary>
        /// Both do nothing here. Unity frees assets that are no longer referenced, or unloads the
        /// given asset, and its UnloadUnusedAssets returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
        public static void UnloadAsset(Object assetToUnload) { }

        static bool Skip(string f) { return f.EndsWith(".meta") || f.EndsWith(".cs") || f.EndsWith(".list"); }
        static string LastName(string path) { int i = path.LastIndexOf('/'); return i < 0 ? path : path.Substring(i + 1); }

        static string FindFile(string path)
        {
            string full = Path.Combine(EngineHost.ResourcesRoot, path);
            string dir = FindDir(Path.GetDirectoryName(full)), name = Path.GetFileName(full);
            if (dir == null) return null;
            string loose = null;
            foreach (string f in Directory.GetFiles(dir))
            {
                if (Skip(f)) continue;
                string n = Path.GetFileNameWithoutExtension(f);
                if (n == name) return f;
                if (loose == null && string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) loose = f;
            }
            return loose;
        }

        // Folders match regardless of case, as in Unity ("Sound/bgm1" and "sound/item_get" are one folder).
        static string FindDir(string dir)
        {
            if (dir == null || Directory.Exists(dir)) return dir;
            string parent = FindDir(Path.GetDirectoryName(dir));
            if (parent == null) return null;
            foreach (string d in Directory.GetDirectories(parent))
                if (string.Equals(Path.GetFileName(d), Path.GetFileName(dir), StringComparison.OrdinalIgnoreCase)) return d;
            return null;
        }

        static Object LoadFile(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(file);
            Object o = null;
            // Prefab files here are the plain-text format that Prefabs reads, not Unity's
            // serialized prefab assets.
            if (ext == ".prefab")
            {
                object hit;
                if (cache.TryGetValue(file, out hit) && Object.Alive((Object)hit)) o = (Object)hit;
                else { o = Prefabs.Read(file, name); cache[file] = o; }
                if (type != null && typeof(Component).IsAssignableFrom(type)) return ((GameObject)o).GetComponent(type);
            }
            else if (Loaders().ContainsKey(ext))
            {
                try { o = (Object)Loaders()[ext].Invoke(null, new object[] { file }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                if (o != null && string.IsNullOrEmpty(o.m_name)) o.m_name = name;
            }
            else if (Array.IndexOf(textExt, ext) >= 0) o = new TextAsset(File.ReadAllBytes(file), name);
            else if (mediaTypes.ContainsKey(ext) && (type == null || type == typeof(Object)))
                o = Placeholder(Prefabs.FindType(mediaTypes[ext]), name);
            if (o != null && type != null && !type.IsInstanceOfType(o)) return null;
            return o;
        }

        static Dictionary<string, MethodInfo> Loaders()
        {
            if (loaders != null) return loaders;
            loaders = new Dictionary<string, MethodInfo>();
            foreach (Type t in typeof(Resources).Assembly.GetTypes())
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    foreach (ResourceLoaderAttribute a in m.GetCustomAttributes(typeof(ResourceLoaderAttribute), false))
                        loaders[a.extension] = m;
            return loaders;
        }

        // A blank asset of the asked type (no file for it): what a missing sprite, sound or texture gives.
        internal static Object Placeholder(Type type, string name)
        {
            if (type == null || type.IsAbstract || type.IsInterface) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                Engine.assetDepth++;
                try
                {
                    var go = new GameObject(name);
                    return type == typeof(GameObject) ? go : (Object)go.AddComponent(type);
                }
                finally { Engine.assetDepth--; }
            }
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.m_name = name;
            return o;
        }
    }

    // The plain-text prefab: one line per object, `Child/Path: TypeName member=value member=value ...`.
    //  - empty path (line starts with ':') is the root, named after the file; missing parents along a path are created;
    //    a line with only `Child/Path:` just creates the object.
    //  - TypeName: `GameObject` (members: active, tag, layer (number or name), name), `Transform` (localPosition, localScale,
    //    localEulerAngles...), or a component type (simple or full name; added once, later lines on it add values).
    //  - member: a field or property (private too). value: number, true/false, enum name, "quoted string" (\n, \"),
    //    vectors/colours as 1,2,3; arrays/lists with ';' between elements (or ',' for non-vector elements);
    //    for an object-typed member: a path inside the prefab ('.' = root) if there is one, else a Resources path;
    //    an EventDelegate (a button's onClick) as `Type.Method@Path`; `null` for null. Lines starting with '#' are comments.
    internal static class Prefabs
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        // A type by full or simple name, from the game and the stand-ins (not the framework's assemblies).
        internal static Type FindType(string name)
        {
            Type t;
            if (types.TryGetValue(name, out t)) return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                string an = a.GetName().Name;
                if (a.IsDynamic || an.StartsWith("System") || an.StartsWith("Microsoft") || an == "netstandard" || an == "mscorlib") continue;
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types; }
                foreach (Type x in all)
                {
                    if (x == null) continue;
                    if (x.FullName == name) { types[name] = x; return x; }
                    if (t == null && x.Name == name) t = x;
                }
            }
            if (t != null) types[name] = t;
            return t;
        }

        internal static GameObject Read(string file, string name)
        {
            Engine.assetDepth++;
            try
            {
                var root = new GameObject(name);
                var sets = new List<object[]>();
                int lineNo = 0;
                foreach (string raw in File.ReadAllLines(file))
                {
                    lineNo++;
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    int colon = line.IndexOf(':');
                    if (colon < 0) { Debug.LogWarning(file + ":" + lineNo + ": no ':'"); continue; }
                    GameObject go = Ensure(root, line.Substring(0, colon).Trim());
                    List<string> tokens = Tokens(line.Substring(colon + 1));
                    if (tokens.Count == 0) continue;
                    object target;
                    if (tokens[0] == "GameObject") target = go;
                    else if (tokens[0] == "Transform") target = go.transform;
                    else
                    {
                        Type t = FindType(tokens[0]);
                        if (t == null || !typeof(Component).IsAssignableFrom(t)) { Debug.LogWarning(file + ":" + lineNo + ": unknown component " + tokens[0]); continue; }
                        Component c = null;
                        foreach (Component x in go.m_components) if (x.GetType() == t) c = x;
                        target = c ?? go.AddComponent(t);
                    }
                    for (int i = 1; i < tokens.Count; i++)
                    {
                        int eq = tokens[i].IndexOf('=');
                        if (eq <= 0) { Debug.LogWarning(file + ":" + lineNo + ": expected member=value: " + tokens[i]); continue; }
                        sets.Add(new object[] { target, tokens[i].Substring(0, eq), tokens[i].Substring(eq + 1), file + ":" + lineNo });
                    }
                }
                foreach (object[] s in sets)
                {
                    try { Assign(s[0], (string)s[1], (string)s[2], root); }
                    catch (Exception e) { Debug.LogWarning(s[3] + ": " + s[1] + ": " + e.Message); }
                }
                return root;
            }
            finally { Engine.assetDepth--; }
        }

        static GameObject Ensure(GameObject root, string path)
        {
            GameObject cur = root;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform t = cur.transform.Find(part);
                if ((object)t == null)
                {
                    var go = new GameObject(part);
                    go.transform.SetParent(cur.transform, false);
                    t = go.transform;
                }
                cur = t.gameObject;
            }
            return cur;
        }

        static List<string> Tokens(string s)
        {
            var l = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false, any = false;
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                if (quoted)
                {
                    if (ch == '\\' && i + 1 < s.Length) { char n = s[++i]; sb.Append(n == 'n' ? '\n' : n == 't' ? '\t' : n); }
                    else if (ch == '"') quoted = false;
                    else sb.Append(ch);
                }
                else if (ch == '"') { quoted = true; any = true; }
                else if (char.IsWhiteSpace(ch)) { if (any || sb.Length > 0) l.Add(sb.ToString()); sb.Clear(); any = false; }
                else sb.Append(ch);
            }
            if (any || sb.Length > 0) l.Add(sb.ToString());
            return l;
        }

        static void Assign(object target, string member, string value, GameObject root)
        {
            var go = target as GameObject;
            if (go != null)
            {
                if (member == "active") { go.m_activeSelf = bool.Parse(value); return; }
                if (member == "tag") { go.tag = value; return; }
                if (member == "layer") { int l; go.layer = int.TryParse(value, out l) ? l : LayerMask.NameToLayer(value); return; }
                if (member == "name") { go.m_name = value; return; }
            }
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, all | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, Convert(value, f.FieldType, root)); return; }
                PropertyInfo p = t.GetProperty(member, all | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType, root)); return; }
            }
            throw new MissingMemberException(target.GetType().Name, member);
        }

        static float ParseFloat(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
        static float[] ParseFloats(string s, int min)
        {
            string[] p = s.Split(',');
            var r = new float[Math.Max(min, p.Length)];
            for (int i = 0; i < p.Length; i++) r[i] = ParseFloat(p[i].Trim());
            return r;
        }
        static bool VectorLike(Type t) { return t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Color32) || t == typeof(Rect); }

        internal static object Convert(string v, Type t, GameObject root)
        {
            if (v == "null" && !t.IsValueType) return null;
            if (t == typeof(string)) return v;
            if (t.IsEnum) return Enum.Parse(t, v, true);
            if (t == typeof(bool)) return v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase);
            if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
            if (t == typeof(Vector2)) { float[] a = ParseFloats(v, 2); return new Vector2(a[0], a[1]); }
            if (t == typeof(Vector3)) { float[] a = ParseFloats(v, 3); return new Vector3(a[0], a[1], a[2]); }
            if (t == typeof(Vector4)) { float[] a = ParseFloats(v, 4); return new Vector4(a[0], a[1], a[2], a[3]); }
            if (t == typeof(Quaternion)) { float[] a = ParseFloats(v, 3); return a.Length == 4 ? new Quaternion(a[0], a[1], a[2], a[3]) : Quaternion.Euler(a[0], a[1], a[2]); }
            if (t == typeof(Color) || t == typeof(Color32))
            {
                float[] a = ParseFloats(v, 3);
                bool bytes = a[0] > 1 || a[1] > 1 || a[2] > 1;
                var c = bytes ? new Color(a[0] / 255f, a[1] / 255f, a[2] / 255f, a.Length > 3 ? a[3] / 255f : 1) : new Color(a[0], a[1], a[2], a.Length > 3 ? a[3] : 1);
                return t == typeof(Color) ? (object)c : (Color32)c;
            }
            if (t == typeof(Rect)) { float[] a = ParseFloats(v, 4); return new Rect(a[0], a[1], a[2], a[3]); }
            bool list = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
            if (t.IsArray || list)
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                string[] parts = v.Length == 0 ? new string[0] : v.Split(v.Contains(";") || VectorLike(et) ? ';' : ',');
                var items = new List<object>();
                foreach (string p in parts) items.Add(Convert(p.Trim(), et, root));
                if (list) { var l = (IList)Activator.CreateInstance(t); foreach (object o in items) l.Add(o); return l; }
                Array arr = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                return arr;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                Transform inside = v == "." ? root.transform : root.transform.Find(v);
                if ((object)inside != null && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || t == typeof(Object)))
                    return t == typeof(GameObject) || t == typeof(Object) ? (object)inside.gameObject : inside.gameObject.GetComponent(t);
                return Resources.Load(v, t);
            }
            // an NGUI EventDelegate (a type made from a MonoBehaviour and a method name): `Type.Method@Path` ('.' = root)
            ConstructorInfo ed = t.GetConstructor(new[] { typeof(MonoBehaviour), typeof(string) });
            int at = v.LastIndexOf('@'), dot = v.LastIndexOf('.', Math.Max(at, 0));
            if (ed != null && at > 0 && dot > 0)
            {
                string path = v.Substring(at + 1);
                Transform on = path == "." ? root.transform : root.transform.Find(path);
                Type bt = FindType(v.Substring(0, dot));
                if ((object)on == null || bt == null) throw new ArgumentException("no " + v);
                return ed.Invoke(new object[] { on.gameObject.GetComponent(bt) as MonoBehaviour, v.Substring(dot + 1, at - dot - 1) });
            }
            throw new NotSupportedException("can't read a " + t.Name + " from '" + v + "'");
        }
    }
}
