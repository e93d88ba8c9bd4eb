// Stand-in only (not Unity API): the host program's and tests' handle on the engine stand-in: scenes, frames, keys, reset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameSeconds = 1f / 30f;

        // Folder that Resources.Load reads.
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static Action UpdateHandlers, LateUpdateHandlers, ResetHandlers;
        // Each frame after the MonoBehaviours' Update, coroutines and Invoke timers.
        public static event Action OnUpdate { add { UpdateHandlers += value; } remove { UpdateHandlers -= value; } }
        // Each frame after LateUpdate.
        public static event Action OnLateUpdate { add { LateUpdateHandlers += value; } remove { LateUpdateHandlers -= value; } }
        // Raised by Reset after every object is destroyed: other stand-ins clear their static state.
        public static event Action Resetting { add { ResetHandlers += value; } remove { ResetHandlers -= value; } }

        public static void RegisterScene(string name, Action build)
        {
            if (!Engine.scenes.ContainsKey(name)) Engine.sceneOrder.Add(name);
            Engine.scenes[name] = build;
        }
        // Builds the scene at once (no frame runs).
        public static void LoadFirstScene(string name) { Engine.LoadNow(name); }
        public static void Frame() { Engine.Frame(); }
        public static void Run(float seconds)
        {
            int n = Math.Max(1, (int)Math.Round(seconds / FrameSeconds));
            for (int i = 0; i < n; i++) Engine.Frame();
        }
        // Input.GetKeyDown/GetKey/GetKeyUp(key) are true during the next frame.
        public static void PressKey(KeyCode key) { Input.Press(key); }
        public static string ActiveScene { get { return Engine.activeScene; } }
        // Every live GameObject of the scene (inactive ones too), in creation order.
        public static List<GameObject> AllObjects() { return Engine.SceneObjects(); }
        // The object at "Root/Child/..." (a root's name, then children's names), inactive ones too; null if none.
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in Engine.SceneObjects())
            {
                if ((object)go.transform.parent != null || go.name != parts[0]) continue;
                if (parts.Length == 1) return go;
                Transform t = go.transform.Find(parts[1]);
                if ((object)t != null) return t.gameObject;
            }
            return null;
        }
        // Sends OnApplicationPause(paused) / OnApplicationQuit to every MonoBehaviour of the active objects.
        public static void SendApplicationPause(bool paused) { Engine.SendToAll("OnApplicationPause", paused); }
        public static void SendApplicationQuit() { Engine.SendToAll("OnApplicationQuit", null); }

        // For tests: destroys every object, time back to 0, clears static state (scenes and event subscriptions stay).
        public static void Reset()
        {
            Engine.ResetAll();
            Action r = ResetHandlers;
            if (r != null)
                foreach (Action d in r.GetInvocationList())
                {
                    try { d(); } catch (Exception e) { Debug.LogException(e); }
                }
        }
    }
}
