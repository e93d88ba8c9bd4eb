// Stand-in for Unity's engine (UnityEngine): MonoBehaviour (coroutines, Invoke) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, true);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object r;
            try { r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            return Coroutines.Start(this, r as IEnumerator, methodName);
        }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.m_name == methodName); }
        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.m_stack.Count > 0 && c.m_stack[0] == routine); }
        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }
        public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }

        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Invokes.Cancel(this, null); }
        public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
        public bool IsInvoking() { return Invokes.Has(this, null); }
        public bool IsInvoking(string methodName) { return Invokes.Has(this, methodName); }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;
        public bool isDone { get { return m_done; } }
        /// <summary>
        /// Progress is a fixed 0.9 until Finish is called and then 1, unlike Unity, where it rises
        /// as the operation runs.
        /// </summary>
        public float progress { get { return m_done ? 1f : 0.9f; } }
        internal void Finish() { m_done = true; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal string m_name;
        internal readonly List<IEnumerator> m_stack = new List<IEnumerator>();
        internal object m_wait;
        internal int m_resumeFrame;
        internal double m_resumeTime;
        internal bool m_done;
    }

    // Runs the coroutines of all MonoBehaviours, one step per frame each (EngineHost.Frame drives it).
    internal static class Coroutines
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.m_go.activeInHierarchy || owner.m_destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_owner = owner, m_name = name ?? NameOf(routine) };
            c.m_stack.Add(routine);
            all.Add(c);
            Step(c);
            return c;
        }

        static string NameOf(IEnumerator e)
        {
            string n = e.GetType().Name;   // compiler names the iterator "<Method>d__N"
            int a = n.IndexOf('<'), b = n.IndexOf('>');
            return a >= 0 && b > a ? n.Substring(a + 1, b - a - 1) : n;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in all.ToArray())
                if (c.m_owner == (object)owner && !c.m_done && which(c)) Finish(c);
        }
        internal static void StopAll(GameObject go)
        {
            foreach (Coroutine c in all.ToArray())
                if (!c.m_done && c.m_owner.m_go == (object)go) Finish(c);
        }
        internal static void StopAll(Component comp)
        {
            foreach (Coroutine c in all.ToArray())
                if (!c.m_done && c.m_owner == (object)comp) Finish(c);
        }
        static void Finish(Coroutine c) { c.m_done = true; c.m_stack.Clear(); all.Remove(c); }

        // Advances the coroutine until it yields something to wait for (or ends).
        static void Step(Coroutine c)
        {
            for (int guard = 0; !c.m_done; guard++)
            {
                if (guard > 100000) { c.m_wait = null; c.m_resumeFrame = Time.frameCount + 1; return; }   // no spinning within a frame
                IEnumerator top = c.m_stack[c.m_stack.Count - 1];
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (c.m_done) return;
                if (!more)
                {
                    c.m_stack.RemoveAt(c.m_stack.Count - 1);
                    if (c.m_stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator && !(y is CustomYieldInstruction)) { c.m_stack.Add((IEnumerator)y); continue; }
                c.m_wait = y;
                c.m_resumeFrame = Time.frameCount + (Engine.inFrame ? 1 : 0);
                if (y is WaitForSeconds) c.m_resumeTime = Time.s_time + ((WaitForSeconds)y).m_seconds - 1e-6;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object y = c.m_wait;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (Time.frameCount < c.m_resumeFrame) return false;
            if (y == null) return true;
            if (y is WaitForSeconds) return Time.s_time >= c.m_resumeTime;
            if (y is Coroutine) return ((Coroutine)y).m_done;
            if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
            if (y is CustomYieldInstruction) return !((CustomYieldInstruction)y).keepWaiting;
            PropertyInfo p = y.GetType().GetProperty("keepWaiting");
            if (p != null && p.PropertyType == typeof(bool)) return !(bool)p.GetValue(y);
            p = y.GetType().GetProperty("isDone");
            if (p != null && p.PropertyType == typeof(bool)) return (bool)p.GetValue(y);
            FieldInfo f = y.GetType().GetField("isDone");
            if (f != null && f.FieldType == typeof(bool)) return (bool)f.GetValue(y);
            return true;
        }

        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine c in all.ToArray())
                if (!c.m_done && Ready(c, endOfFrame)) Step(c);
        }
    }

    internal static class Invokes
    {
        class Entry { public MonoBehaviour owner; public string method; public double due; public float repeat; }
        static readonly List<Entry> list = new List<Entry>();

        internal static void Clear() { list.Clear(); }
        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            list.Add(new Entry { owner = owner, method = method, due = Time.s_time + Math.Max(0f, time) - 1e-6, repeat = repeat });
        }
        internal static void Cancel(MonoBehaviour owner, string method)
        {
            list.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }
        internal static void CancelAll(Component c) { list.RemoveAll(e => e.owner == (object)c); }
        internal static bool Has(MonoBehaviour owner, string method)
        {
            return list.Exists(e => e.owner == (object)owner && (method == null || e.method == method));
        }
        internal static void Run()
        {
            foreach (Entry e in list.ToArray())
            {
                if (!list.Contains(e) || Time.s_time < e.due) continue;
                if (e.owner.m_destroyed) { list.Remove(e); continue; }
                if (e.repeat >= 0) e.due += Math.Max(e.repeat, 1e-4f); else list.Remove(e);
                MethodInfo m = Engine.FindMethod(e.owner.GetType(), e.method, false);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else Engine.Call(e.owner, m, null);
            }
        }
    }
}
