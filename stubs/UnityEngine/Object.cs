// Stand-in for Unity's engine (UnityEngine): Object (fake null, Instantiate, Destroy, Find), Component and Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        internal int m_id = ++s_nextId;
        internal bool m_destroyed;
        internal string m_name;

        /// <summary>
        /// A destroyed object still reports its name here, whereas Unity throws when the name of a
        /// destroyed object is read.
        /// </summary>
        public string name
        {
            get { var c = this as Component; return c != null && (object)c.m_go != null ? c.m_go.m_name : (m_name ?? ""); }
            set { var c = this as Component; if (c != null && (object)c.m_go != null) c.m_go.m_name = value; else m_name = value; }
        }

        public int GetInstanceID() { return m_id; }

        internal static bool Alive(Object o) { return (object)o != null && !o.m_destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == (object)b) return true;
            bool an = !Alive(a), bn = !Alive(b);
            if (an || bn) return an && bn;
            return false;
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && !Alive(this)); }
        public override int GetHashCode() { return m_id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal Object ShallowClone() { var o = (Object)MemberwiseClone(); o.m_id = ++s_nextId; return o; }

        public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, false, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, null, false, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Engine.Instantiate(original, parent, true, position, rotation); }
        public static Object Instantiate(Object original, Transform parent) { return Engine.Instantiate(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Engine.Instantiate(original, parent, instantiateInWorldSpace, null, null); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        /// <summary>
        /// allowDestroyingAssets is ignored here, whereas Unity refuses to destroy an asset unless
        /// it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component) go = ((Component)target).m_go;
            if ((object)go != null) go.transform.root.gameObject.m_dontDestroy = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.FindObjects(type)) return o;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type) { return new List<Object>(Engine.FindObjects(type)).ToArray(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var l = new List<T>();
            foreach (Object o in Engine.FindObjects(typeof(T))) l.Add((T)o);
            return l.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Component : Object
    {
        internal GameObject m_go;
        internal bool m_awoken, m_enableCalled, m_started, m_filled;

        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return (object)m_go == null ? null : m_go.m_transform; } }
        public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
        public bool CompareTag(string t) { return m_go.CompareTag(t); }

        public T GetComponent<T>() { return m_go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_go.GetComponent(type); }
        public Component GetComponent(string type) { return m_go.GetComponent(type); }
        public T[] GetComponents<T>() { return m_go.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return m_go.GetComponents(type); }
        public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_go.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type t) { return m_go.GetComponentInChildren(t, false); }
        public Component GetComponentInChildren(Type t, bool includeInactive) { return m_go.GetComponentInChildren(t, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_go.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { m_go.GetComponentsInChildren<T>(includeInactive, result); }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) { return m_go.GetComponentsInChildren(t, includeInactive); }
        public T GetComponentInParent<T>() { return m_go.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type t) { return m_go.GetComponentInParent(t); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_go.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { m_go.SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { m_go.SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_go.SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_go.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { m_go.BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { m_go.BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { m_go.BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_go.BroadcastMessage(methodName, parameter, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_go.SendMessageUpwards(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set { if (m_enabled == value) return; m_enabled = value; Engine.EnabledChanged(this); }
        }
        public bool isActiveAndEnabled { get { return m_enabled && (object)m_go != null && m_go.activeInHierarchy; } }
    }
}
