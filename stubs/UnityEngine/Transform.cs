// Stand-in for Unity's engine (UnityEngine): Transform (hierarchy, local and world position/rotation/scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        Vector3 m_pos, m_scale = Vector3.one, m_euler;
        Quaternion m_rot = Quaternion.identity;
        bool m_eulerValid = true;

        public Vector3 localPosition { get { return m_pos; } set { m_pos = value; } }
        public Quaternion localRotation { get { return m_rot; } set { m_rot = value; m_eulerValid = false; } }
        public Vector3 localScale { get { return m_scale; } set { m_scale = value; } }
        public Vector3 localEulerAngles
        {
            get { if (!m_eulerValid) { m_euler = m_rot.eulerAngles; m_eulerValid = true; } return m_euler; }
            set { m_euler = value; m_eulerValid = true; m_rot = Quaternion.Euler(value); }
        }

        internal void CopyLocal(Transform o) { m_pos = o.m_pos; m_rot = o.m_rot; m_scale = o.m_scale; m_euler = o.m_euler; m_eulerValid = o.m_eulerValid; }

        public Vector3 position
        {
            get { return (object)m_parent == null ? m_pos : m_parent.TransformPoint(m_pos); }
            set { m_pos = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return (object)m_parent == null ? m_rot : m_parent.rotation * m_rot; }
            set { localRotation = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }
        public Vector3 eulerAngles
        {
            get { return (object)m_parent == null ? localEulerAngles : rotation.eulerAngles; }
            set { if ((object)m_parent == null) localEulerAngles = value; else rotation = Quaternion.Euler(value); }
        }
        public Vector3 lossyScale { get { return (object)m_parent == null ? m_scale : Vector3.Scale(m_parent.lossyScale, m_scale); } }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        static float Inv(float f) { return f == 0 ? 0 : 1 / f; }
        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            return Vector3.Scale(Quaternion.Inverse(rotation) * (p - position), new Vector3(Inv(s.x), Inv(s.y), Inv(s.z)));
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void Translate(Vector3 t) { Translate(t, Space.Self); }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(Vector3 t, Space relativeTo) { position += relativeTo == Space.Self ? TransformDirection(t) : t; }
        public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(Vector3 euler, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(euler);
            if (relativeTo == Space.Self) localRotation = m_rot * q;
            else rotation = q * rotation;
        }

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == (object)m_parent) return;
            for (Transform t = p; (object)t != null; t = t.m_parent) if (t == this) return;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            if ((object)m_parent != null) m_parent.m_children.Remove(this);
            m_parent = p;
            if ((object)p != null) p.m_children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
                m_scale = new Vector3(ws.x * Inv(ps.x), ws.y * Inv(ps.y), ws.z * Inv(ps.z));
            }
            Engine.RefreshTree(m_go);
        }
        public Transform root { get { Transform t = this; while ((object)t.m_parent != null) t = t.m_parent; return t; } }
        public int childCount { get { return m_children.Count; } }
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here; Unity
        /// throws UnityException ("Transform child out of bounds") instead.
        /// </summary>
        public Transform GetChild(int index) { return m_children[index]; }
        public bool IsChildOf(Transform p) { for (Transform t = this; (object)t != null; t = t.m_parent) if (t == p) return true; return false; }
        public void DetachChildren() { foreach (Transform c in m_children.ToArray()) c.SetParent(null, true); }
        /// <summary>
        /// A transform with no parent always gives 0 here; in Unity a root transform gives its
        /// position among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return (object)m_parent == null ? 0 : m_parent.m_children.IndexOf(this); }
        public void SetSiblingIndex(int i)
        {
            // A root transform returns without any change here; Unity reorders root objects within
            // the scene's root list.
            if ((object)m_parent == null) return;
            List<Transform> l = m_parent.m_children;
            l.Remove(this); l.Insert(Mathf.Clamp(i, 0, l.Count), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        // Find("a/b/c"): a path of children's names below this transform, inactive ones included.
        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in cur.m_children) if (!c.m_destroyed && c.m_go.m_name == part) { next = c; break; }
                if ((object)next == null) return null;
                cur = next;
            }
            return cur;
        }
        public Transform FindChild(string n) { return Find(n); }
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
    }
}
