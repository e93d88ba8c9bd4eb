// Stand-in for Unity's engine (UnityEngine): the object world, life cycle by reflection, Instantiate/Destroy,
// the serialized-field fill of scene and prefab content, scenes and the frame loop (driven by EngineHost).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> pending = new List<GameObject>();
        internal static int buildDepth, assetDepth;
        static readonly Assembly standIns = typeof(Engine).Assembly;
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // ---------- creation, components, active state ----------
        internal static void Created(GameObject go)
        {
            if (assetDepth > 0) { go.m_asset = true; return; }
            objects.Add(go);
            if (buildDepth > 0) { go.m_pending = true; pending.Add(go); }
            else go.m_activeState = true;
        }
        static bool Live(GameObject go) { return !go.m_pending && !go.m_asset && !go.m_destroyed; }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent: " + (type == null ? "null" : type.Name) + " is not a component type");
                return null;
            }
            if (type == typeof(Transform)) return go.m_transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (need != null && (object)go.GetComponent(need) == null && !need.IsAbstract) AddComponent(go, need);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_go = go;
            c.m_filled = Live(go);   // runtime AddComponent: no fill (nor in its clones)
            go.m_components.Add(c);
            if (Live(go) && go.m_activeState) Wake(c);
            return c;
        }

        static void Wake(Component c)
        {
            if (!c.m_awoken) { c.m_awoken = true; Call(c, Life(c).Awake, null); }
            if (c.m_destroyed || !c.m_go.m_activeState) return;
            var b = c as Behaviour;
            if (b != null && b.m_enabled && !c.m_enableCalled) { c.m_enableCalled = true; Call(c, Life(c).OnEnable, null); }
        }
        static void Activate(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (!go.m_activeState) return;
                if (!c.m_destroyed) Wake(c);
            }
        }
        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
                if (c.m_enableCalled) { c.m_enableCalled = false; Call(c, Life(c).OnDisable, null); }
            Coroutines.StopAll(go);
        }

        // After SetActive/SetParent: Awake/OnEnable or OnDisable where an object's activeInHierarchy changed.
        internal static void RefreshTree(GameObject go)
        {
            if (go.m_destroyed) return;
            bool now = go.activeInHierarchy;
            if (Live(go) && now != go.m_activeState)
            {
                go.m_activeState = now;
                if (now) Activate(go); else Deactivate(go);
            }
            foreach (Transform ch in go.m_transform.m_children.ToArray()) RefreshTree(ch.m_go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            GameObject go = b.m_go;
            if ((object)go == null || !Live(go) || !go.m_activeState || !b.m_awoken || b.m_destroyed) return;
            if (b.m_enabled && !b.m_enableCalled) { b.m_enableCalled = true; Call(b, Life(b).OnEnable, null); }
            else if (!b.m_enabled && b.m_enableCalled) { b.m_enableCalled = false; Call(b, Life(b).OnDisable, null); }
        }

        // Scene and prefab content: fill the null serialized fields, then Awake/OnEnable.
        internal static void FinishPending()
        {
            if (pending.Count == 0) return;
            var list = new List<GameObject>(pending);
            pending.Clear();
            buildDepth++;
            try
            {
                foreach (GameObject go in list)
                    foreach (Component c in go.m_components.ToArray()) Fill(c, 1);
            }
            finally { buildDepth--; }
            list.AddRange(pending);
            pending.Clear();
            foreach (GameObject go in list) go.m_pending = false;
            foreach (GameObject go in list)
            {
                if (go.m_destroyed || go.m_activeState || !go.activeInHierarchy) continue;
                go.m_activeState = true;
                Activate(go);
            }
        }

        // ---------- reflection: life cycle and messages ----------
        internal class LifeInfo { public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy; }
        static readonly Dictionary<Type, LifeInfo> lifeCache = new Dictionary<Type, LifeInfo>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        internal static LifeInfo Life(Component c)
        {
            Type t = c.GetType();
            LifeInfo li;
            if (lifeCache.TryGetValue(t, out li)) return li;
            li = new LifeInfo
            {
                Awake = FindMethod(t, "Awake", false), OnEnable = FindMethod(t, "OnEnable", false),
                Start = FindMethod(t, "Start", false), Update = FindMethod(t, "Update", false),
                LateUpdate = FindMethod(t, "LateUpdate", false), FixedUpdate = FindMethod(t, "FixedUpdate", false),
                OnDisable = FindMethod(t, "OnDisable", false), OnDestroy = FindMethod(t, "OnDestroy", false),
            };
            lifeCache[t] = li;
            return li;
        }

        // The most derived method of that name (private ones of base classes too), with no parameter or (allowArg) one.
        internal static MethodInfo FindMethod(Type type, string name, bool allowArg)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + allowArg;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Inst))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 || (allowArg && n == 1)) { if (found == null || n == 0) found = m; }
                }
            methodCache[key] = found;
            return found;
        }

        internal static object Call(Component target, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            object r = null;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) args = null;
                else if (args == null || args.Length != 1) args = new object[] { null };
                if (args != null && args[0] == null && ps[0].ParameterType.IsValueType) args[0] = Activator.CreateInstance(ps[0].ParameterType);
                r = m.Invoke(target, args);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            catch (Exception e) { Debug.LogException(e); return null; }
            var mb = target as MonoBehaviour;
            if (r is IEnumerator && mb != null && !mb.m_destroyed && mb.m_go.activeInHierarchy) mb.StartCoroutine((IEnumerator)r);
            return r;
        }

        internal static void SendToAll(string name, object arg)
        {
            foreach (GameObject go in objects.ToArray())
                if (Live(go) && go.m_activeState) go.Send(name, arg);
        }

        // ---------- finding ----------
        internal static List<GameObject> SceneObjects()
        {
            var l = new List<GameObject>(objects.Count);
            foreach (GameObject go in objects) if (!go.m_destroyed) l.Add(go);
            return l;
        }
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_components.ToArray())
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }
        internal static GameObject FindGameObject(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in SceneObjects())
            {
                if (go.m_name != parts[0] || !go.activeInHierarchy) continue;
                if (rooted && (object)go.m_transform.m_parent != null) continue;
                if (parts.Length == 1) return go;
                Transform t = go.m_transform.Find(parts[1]);
                if ((object)t != null && t.m_go.activeInHierarchy) return t.m_go;
            }
            return null;
        }

        // ---------- Instantiate ----------
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            if ((object)src == null && original is Component) src = ((Component)original).m_go;
            if ((object)src == null)
            {
                Object o = original.ShallowClone();
                o.m_name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root;
            buildDepth++;
            try
            {
                root = CloneTree(src, map, pairs);
                root.m_name = src.m_name + "(Clone)";
                foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
                Transform t = root.m_transform, s = src.m_transform;
                if ((object)parent == null)
                {
                    t.localPosition = pos ?? s.position;
                    t.localRotation = rot ?? s.rotation;
                }
                else if (pos.HasValue) { t.SetParent(parent, false); t.position = pos.Value; t.rotation = rot.Value; }
                else if (worldStays) { t.localPosition = s.position; t.localRotation = s.rotation; t.localScale = s.lossyScale; t.SetParent(parent, true); }
                else t.SetParent(parent, false);
            }
            finally { buildDepth--; }
            if (buildDepth == 0) FinishPending();
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.m_name);
            go.m_activeSelf = src.m_activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.m_transform] = go.m_transform;
            Transform s = src.m_transform, t = go.m_transform;
            t.CopyLocal(s);
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_go = go;
                if (c is Behaviour) ((Behaviour)n).m_enabled = ((Behaviour)c).m_enabled;
                n.m_filled = c.m_filled;
                go.m_components.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform ch in s.m_children)
            {
                if (ch.m_destroyed) continue;
                GameObject cc = CloneTree(ch.m_go, map, pairs);
                cc.m_transform.m_parent = t;
                t.m_children.Add(cc.m_transform);
            }
            return go;
        }

        // Game types: their serialized fields; stand-in types: all their fields (delegates and [NonSerialized] excepted).
        static IEnumerable<FieldInfo> CopiedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Inst))
                {
                    if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (t.Assembly == standIns || IsSerialized(f)) yield return f;
                }
        }
        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in CopiedFields(src.GetType()))
            {
                object v;
                try { if (TryCopy(f.GetValue(src), map, 0, out v)) f.SetValue(dst, v); }
                catch (Exception e) { Debug.LogWarning("Instantiate " + src.GetType().Name + "." + f.Name + ": " + e.Message); }
            }
        }

        static bool TryCopy(object v, Dictionary<object, object> map, int depth, out object result)
        {
            result = v;
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return true;
            object m;
            if (v is Object) { if (map.TryGetValue(v, out m)) result = m; return true; }
            Type type = v.GetType();
            if (type.IsValueType) return true;
            if (depth > 6) return false;
            if (v is Array)
            {
                var a = (Array)v;
                if (a.Rank != 1) return false;
                Array n = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e; if (TryCopy(a.GetValue(i), map, depth + 1, out e)) n.SetValue(e, i); }
                result = n;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(type);
                foreach (object x in (IList)v) { object e; l.Add(TryCopy(x, map, depth + 1, out e) ? e : null); }
                result = l;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly)
            {
                // Two fields that share one plain serializable object still share one copy in the
                // clone here, whereas Unity's serializer stores such objects inline and gives each
                // field its own copy.
                if (map.TryGetValue(v, out m)) { result = m; return true; }
                // The copy is made without running the class's constructor, and every instance
                // field is copied, [NonSerialized] ones included; Unity builds the object with its
                // field initializers and copies only the serialized fields.
                object n = RuntimeHelpers.GetUninitializedObject(type);
                map[v] = n;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Inst))
                    {
                        object e;
                        if (!f.IsStatic && TryCopy(f.GetValue(v), map, depth + 1, out e)) f.SetValue(n, e);
                    }
                result = n;
                return true;
            }
            return false;
        }

        // ---------- the serialized-field fill ----------
        const int FillDepth = 4;
        internal static void Fill(Component c, int depth)
        {
            if (c.m_filled || c.m_destroyed) return;
            c.m_filled = true;
            if (depth > FillDepth) return;
            for (Type t = c.GetType(); t != null && t.Assembly != standIns; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Inst))
                {
                    if (!IsSerialized(f) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    try { FillField(c, f, depth); }
                    catch (Exception e) { Debug.LogWarning("fill " + c.GetType().Name + "." + f.Name + ": " + e.Message); }
                }
        }
        static void FillField(Component c, FieldInfo f, int depth)
        {
            Type ft = f.FieldType;
            object v = f.GetValue(c);
            if (v == null)
            {
                if (ft == typeof(string)) f.SetValue(c, "");
                else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if (IsList(ft)) f.SetValue(c, Activator.CreateInstance(ft));
                else if (typeof(Object).IsAssignableFrom(ft)) { object b = Blank(ft, f.Name, c, depth); if (b != null) f.SetValue(c, b); }
                else if (ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(c, Activator.CreateInstance(ft));
            }
            else if (v is Array && ((Array)v).Rank == 1 && typeof(Object).IsAssignableFrom(ft.GetElementType()))
            {
                var a = (Array)v;
                for (int i = 0; i < a.Length; i++)
                    if (a.GetValue(i) == null) a.SetValue(Blank(ft.GetElementType(), f.Name + "_" + i, c, depth), i);
            }
            else if (IsList(ft) && typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0]))
            {
                var l = (IList)v;
                for (int i = 0; i < l.Count; i++)
                    if (l[i] == null) l[i] = Blank(ft.GetGenericArguments()[0], f.Name + "_" + i, c, depth);
            }
        }
        // A game manager that keeps itself in a static field/property of its own type (instance, Instance...) is never
        // blanked: a blank would take the place of the scene's one (a prefab can't point at a scene object in Unity).
        static readonly Dictionary<Type, bool> singletons = new Dictionary<Type, bool>();
        static bool IsSingleton(Type type)
        {
            bool r;
            if (singletons.TryGetValue(type, out r)) return r;
            const BindingFlags st = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            foreach (FieldInfo f in type.GetFields(st)) if (f.FieldType == type) r = true;
            foreach (PropertyInfo p in type.GetProperties(st)) if (p.PropertyType == type) r = true;
            return singletons[type] = r;
        }
        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static object Blank(Type type, string name, Component owner, int depth)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type.IsInterface || (type.Assembly != standIns && IsSingleton(type))) return null;
                var go = new GameObject(name);
                go.m_transform.SetParent(owner.m_go.m_transform, false);
                go.layer = owner.m_go.layer;
                if (type == typeof(GameObject)) return go;
                if (type == typeof(Transform)) return go.m_transform;
                // Unlike Unity, which leaves the reference null, the blank gets the requested
                // component (and any it requires) and is itself filled, so its own null references
                // are blanked down to FillDepth.
                Component nc = AddComponent(go, type);
                foreach (Component x in go.m_components.ToArray()) Fill(x, depth + 1);
                return nc;
            }
            if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.m_name = name;
            return o;
        }

        // ---------- Destroy ----------
        struct Doomed { public Object obj; public double due; }
        static readonly List<Doomed> doomed = new List<Doomed>();

        internal static void Destroy(Object obj, float t)
        {
            if (!Object.Alive(obj)) return;
            doomed.Add(new Doomed { obj = obj, due = Time.s_time + t - 1e-6 });
        }
        static void RunDestroys()
        {
            if (doomed.Count == 0) return;
            var now = doomed.FindAll(d => Time.s_time >= d.due);
            doomed.RemoveAll(d => Time.s_time >= d.due);
            foreach (Doomed d in now) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject) DestroyTree((GameObject)obj);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component) DestroyComponent((Component)obj);
            else obj.m_destroyed = true;
        }
        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform ch in go.m_transform.m_children) Collect(ch.m_go, into);
        }
        static void DestroyTree(GameObject go)
        {
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (GameObject g in all)
                if (g.m_activeState) { g.m_activeState = false; Deactivate(g); }
            foreach (GameObject g in all)
                foreach (Component c in g.m_components.ToArray())
                    if (c.m_awoken && !c.m_destroyed) { c.m_awoken = false; Call(c, Life(c).OnDestroy, null); }
            foreach (GameObject g in all)
            {
                g.m_destroyed = true;
                foreach (Component c in g.m_components) { c.m_destroyed = true; Invokes.CancelAll(c); }
                Coroutines.StopAll(g);
            }
            Transform p = go.m_transform.m_parent;
            if ((object)p != null) p.m_children.Remove(go.m_transform);
            go.m_transform.m_parent = null;
            objects.RemoveAll(g => g.m_destroyed);
        }
        static void DestroyComponent(Component c)
        {
            if (c.m_enableCalled) { c.m_enableCalled = false; Call(c, Life(c).OnDisable, null); }
            if (c.m_awoken) { c.m_awoken = false; Call(c, Life(c).OnDestroy, null); }
            c.m_destroyed = true;
            c.m_go.m_components.Remove(c);
            Coroutines.StopAll(c);
            Invokes.CancelAll(c);
        }

        // ---------- scenes ----------
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> sceneOrder = new List<string>();
        internal static string activeScene = "";
        static string nextScene;
        static AsyncOperation nextOp;

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            if (nextOp != null && op == null) nextOp.Finish();
            nextScene = name; nextOp = op;
        }
        internal static void LoadNow(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered (EngineHost.RegisterScene).");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go.m_destroyed && (object)go.m_transform.m_parent == null && !go.m_dontDestroy) DestroyTree(go);
            activeScene = name;
            Time.s_levelLoad = Time.s_time;
            buildDepth++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { buildDepth--; }
            FinishPending();
        }

        // ---------- the frame ----------
        static double fixedAccum;
        static List<Component> Running()
        {
            var l = new List<Component>();
            foreach (GameObject go in objects.ToArray())
                if (Live(go) && go.m_activeState)
                    foreach (Component c in go.m_components) if (c.m_awoken && !c.m_destroyed && !(c is Transform)) l.Add(c);
            return l;
        }
        static bool On(Component c)
        {
            var b = c as Behaviour;
            return !c.m_destroyed && c.m_go.m_activeState && (b == null || b.m_enabled);
        }
        static void Phase(Func<LifeInfo, MethodInfo> pick)
        {
            foreach (Component c in Running())
                if (c.m_started && On(c)) Call(c, pick(Life(c)), null);
        }
        static void Raise(Action a)
        {
            if (a == null) return;
            foreach (Action d in a.GetInvocationList())
            {
                try { d(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static bool inFrame;
        internal static void Frame()
        {
            inFrame = true;
            try { FrameSteps(); }
            finally { inFrame = false; }
        }
        static void FrameSteps()
        {
            Input.BeginFrame();
            foreach (Component c in Running())
                if (!c.m_started && On(c)) { c.m_started = true; Call(c, Life(c).Start, null); }
            fixedAccum += Time.deltaTime;
            while (fixedAccum >= Time.fixedDeltaTime - 1e-6 && Time.fixedDeltaTime > 0)
            {
                fixedAccum -= Time.fixedDeltaTime;
                Time.s_inFixed = true;
                try { Phase(l => l.FixedUpdate); }
                finally { Time.s_inFixed = false; }
            }
            Phase(l => l.Update);
            Coroutines.Run(false);
            Invokes.Run();
            Raise(EngineHost.UpdateHandlers);
            Phase(l => l.LateUpdate);
            Raise(EngineHost.LateUpdateHandlers);
            Coroutines.Run(true);
            RunDestroys();
            if (nextScene != null)
            {
                string n = nextScene; AsyncOperation op = nextOp;
                nextScene = null; nextOp = null;
                LoadNow(n);
                if (op != null) op.Finish();
            }
            Time.Advance();
        }

        internal static void ResetAll()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.m_destroyed && (object)go.m_transform.m_parent == null) DestroyTree(go);
            objects.Clear(); pending.Clear(); doomed.Clear();
            Coroutines.all.Clear(); Invokes.Clear();
            buildDepth = 0; assetDepth = 0; fixedAccum = 0;
            nextScene = null; nextOp = null; activeScene = "";
            // Each reset seeds the random generator with the same fixed value, so runs repeat,
            // whereas Unity seeds it differently at each start.
            Time.ResetTime(); Input.Clear(); Random.InitState(12345); Resources.ClearCache();
        }
    }
}
