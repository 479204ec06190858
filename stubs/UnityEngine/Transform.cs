// Stand-in for UnityEngine's Transform: position, rotation and scale in a parent/child hierarchy.
// World pose = the parents' translation-rotation-scale applied in turn (lossyScale ignores skew).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        /// <summary>
        /// Unity's Space also has World = 0; this stub declares only Self, and its Rotate methods
        /// ignore the Space argument anyway.
        /// </summary>
        Self = 1
    }

    public partial class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        // --- Local pose ---

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = Quaternion.Normalize(value); }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        // --- World pose ---

        public Vector3 position
        {
            get { return m_Parent != null ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition; }
            set { m_LocalPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
            set { localRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale; }
        }

        /// <summary>A point in this transform's space to world space.</summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
            return m_Parent != null ? m_Parent.TransformPoint(p) : p;
        }

        /// <summary>A world point to this transform's space.</summary>
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = m_Parent != null ? m_Parent.InverseTransformPoint(point) : point;
            p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(SafeDiv(p.x, m_LocalScale.x), SafeDiv(p.y, m_LocalScale.y), SafeDiv(p.z, m_LocalScale.z));
        }

        private static float SafeDiv(float a, float b) => b == 0f ? 0f : a / b;

        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);

        /// <summary>
        /// relativeTo is ignored in this stub, so the Euler rotation is always appended in local
        /// space, as Unity does for Space.Self; Unity given Space.World would turn the transform
        /// about the world axes instead.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            localRotation = m_LocalRotation * q;
        }

        /// <summary>
        /// relativeTo is ignored here too, so the axis is always read in local space.
        /// </summary>
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            localRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
        }

        // --- Hierarchy ---

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        /// <summary>Reparents; with worldPositionStays the world position, rotation and scale are kept.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (!IsAlive(parent))
            {
                parent = null;
            }
            if (parent == m_Parent && parent != null)
            {
                return;
            }
            if (parent != null && parent.IsChildOf(this))
            {
                Debug.LogError("SetParent: cannot parent a transform under itself or its children.");
                return;
            }
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            m_Parent?.m_Children.Remove(this);
            m_Parent = parent;
            parent?.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(SafeDiv(worldScale.x, ps.x), SafeDiv(worldScale.y, ps.y), SafeDiv(worldScale.z, ps.z));
            }
            if (m_GameObject != null)
            {
                Engine.RefreshHierarchy(m_GameObject);
            }
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
            {
                if (t == parent)
                {
                    return true;
                }
            }
            return false;
        }

        public int childCount => m_Children.Count;

        public Transform GetChild(int index) => m_Children[index];

        public int GetSiblingIndex() => m_Parent != null ? m_Parent.m_Children.IndexOf(this) : Engine.RootSiblingIndex(this);

        public void SetSiblingIndex(int index)
        {
            // In this stub a root transform keeps its place, while Unity reorders it among the
            // scene's root objects; SetAsLastSibling on a root does nothing for the same reason.
            if (m_Parent == null)
            {
                return;
            }
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsLastSibling()
        {
            if (m_Parent != null)
            {
                SetSiblingIndex(m_Parent.m_Children.Count);
            }
        }

        /// <summary>A descendant by name or "a/b" path, inactive ones included.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform c in t.m_Children)
                {
                    if (c.name == part && !c.m_Destroyed)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            // A copy, so that the loop body may reparent or destroy children.
            return m_Children.ToArray().GetEnumerator();
        }
    }
}
