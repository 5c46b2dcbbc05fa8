// Stand-in for Unity's Transform (UnityEngine can't be had here): the hierarchy and local position/rotation/scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Place of a GameObject in the tree. World position is composed from the parents' localPosition and localScale
    /// only (rotation is kept but not applied).
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        internal Transform()
        {
            localRotation = Quaternion.identity;
            localScale = Vector3.one;
        }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; }

        public Vector3 localScale { get; set; }

        /// <summary>Setting it keeps the local values (like SetParent(p, false)).</summary>
        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        /// <summary>Moves this object under p (null: a root); activation changes run Awake/OnEnable or OnDisable.</summary>
        public void SetParent(Transform p)
        {
            if (ReferenceEquals(p, m_Parent))
            {
                return;
            }
            GameObject go = m_GameObject;
            bool was = go.activeInHierarchy;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
            }
            bool now = go.activeInHierarchy;
            if (go.m_InScene && !go.m_Destroyed && was != now)
            {
                if (now)
                {
                    Scene.Activate(go);
                }
                else
                {
                    Scene.Deactivate(go);
                }
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        /// <summary>The descendant at a '/'-separated path of child names (inactive ones too), or null.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.m_GameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        /// <summary>Same as Find.</summary>
        public Transform FindChild(string path)
        {
            return Find(path);
        }

        /// <summary>World position: localPosition scaled and offset by every parent.</summary>
        public Vector3 position
        {
            get
            {
                Vector3 p = localPosition;
                for (Transform t = m_Parent; t != null; t = t.m_Parent)
                {
                    p = Vector3.Scale(p, t.localScale) + t.localPosition;
                }
                return p;
            }
        }

        /// <summary>Product of the local scales up to the root.</summary>
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                for (Transform t = m_Parent; t != null; t = t.m_Parent)
                {
                    s = Vector3.Scale(s, t.localScale);
                }
                return s;
            }
        }

        /// <summary>The children in order (a copy, so the tree may change while enumerating).</summary>
        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }
    }
}
