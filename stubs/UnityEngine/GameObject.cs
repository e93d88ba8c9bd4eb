// Stand-in for Unity's engine (UnityEngine): GameObject (components, active state, tags, Find, messages).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform m_transform;
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true, m_activeState, m_dontDestroy, m_asset, m_pending;
        string m_tag = "Untagged";
        /// <summary>
        /// Any int is kept as the layer in this stub, unlike Unity, which only accepts layers 0 to
        /// 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            m_name = name;
            m_transform = new Transform();
            m_transform.m_go = this;
            m_components.Add(m_transform);
            Engine.Created(this);
            foreach (Type t in components) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_transform; } }
        /// <summary>
        /// Any tag string is accepted in this stub, and null becomes "Untagged", unlike Unity,
        /// which rejects tags not defined in the project. CompareTag here just compares the
        /// strings.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
        public bool CompareTag(string t) { return m_tag == t; }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; (object)t != null; t = t.m_parent)
                    if (!t.m_go.m_activeSelf) return false;
                return true;
            }
        }
        public void SetActive(bool value)
        {
            if (m_activeSelf == value || m_destroyed) return;
            m_activeSelf = value;
            Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }

        static bool Is(Component c, Type t) { return !c.m_destroyed && t.IsInstanceOfType(c); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components) if (Is(c, type)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_components) if (!c.m_destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }
        public T[] GetComponents<T>() { var l = new List<T>(); Collect(this, typeof(T), false, false, l); return l.ToArray(); }
        public Component[] GetComponents(Type type) { var l = new List<Component>(); Collect(this, type, false, false, l); return l.ToArray(); }

        static void Collect<T>(GameObject go, Type type, bool deep, bool includeInactive, List<T> into)
        {
            if (!includeInactive && deep && !go.activeInHierarchy) return;
            foreach (Component c in go.m_components) if (Is(c, type)) into.Add((T)(object)c);
            if (!deep) return;
            foreach (Transform ch in go.m_transform.m_children.ToArray()) Collect(ch.m_go, type, true, includeInactive, into);
        }
        // GetComponentInChildren: the object it is called on is searched even when inactive; children only when active
        // (or includeInactive).
        static Component First(GameObject go, Type type, bool includeInactive, bool self = false)
        {
            if (!includeInactive && !self && !go.activeInHierarchy) return null;
            foreach (Component c in go.m_components) if (Is(c, type)) return c;
            if (!includeInactive && !go.activeInHierarchy) return null;
            foreach (Transform ch in go.m_transform.m_children)
            {
                Component r = First(ch.m_go, type, includeInactive);
                if ((object)r != null) return r;
            }
            return null;
        }

        public T GetComponentInChildren<T>() { return (T)(object)First(this, typeof(T), false, true); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)First(this, typeof(T), includeInactive, true); }
        public Component GetComponentInChildren(Type type) { return First(this, type, false, true); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return First(this, type, includeInactive, true); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(this, typeof(T), true, includeInactive, l); return l.ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); Collect(this, typeof(T), true, includeInactive, result); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { var l = new List<Component>(); Collect(this, type, true, includeInactive, l); return l.ToArray(); }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_transform; (object)t != null; t = t.m_parent)
            {
                if (!t.m_go.activeInHierarchy) continue;
                Component c = t.m_go.GetComponent(type);
                if ((object)c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            for (Transform t = m_transform; (object)t != null; t = t.m_parent)
                if (includeInactive || t.m_go.activeInHierarchy) Collect(t.m_go, typeof(T), false, true, l);
            return l.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Send(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            for (Transform t = m_transform; (object)t != null; t = t.m_parent) any |= t.m_go.Send(methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
        }
        bool Broadcast(string methodName, object value)
        {
            bool any = Send(methodName, value);
            foreach (Transform ch in m_transform.m_children.ToArray()) any |= ch.m_go.Broadcast(methodName, value);
            return any;
        }
        // Calls the named method (private too) on every MonoBehaviour of an active object.
        internal bool Send(string methodName, object value)
        {
            if (m_destroyed || !activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in m_components.ToArray())
            {
                if (c.m_destroyed || !(c is MonoBehaviour)) continue;
                MethodInfo m = Engine.FindMethod(c.GetType(), methodName, true);
                if (m == null) continue;
                any = true;
                Engine.Call(c, m, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
            return any;
        }

        public static GameObject Find(string name) { return Engine.FindGameObject(name); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.SceneObjects()) if (go.m_tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (GameObject go in Engine.SceneObjects()) if (go.m_tag == tag && go.activeInHierarchy) l.Add(go);
            return l.ToArray();
        }
    }
}
