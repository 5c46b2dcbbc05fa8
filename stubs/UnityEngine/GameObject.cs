// Stand-in for Unity's GameObject (UnityEngine can't be had here): components, activation, lookup by name, messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A node of the scene (or of a loaded template) holding a Transform and components.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        /// <summary>False for templates loaded by Resources: they never get callbacks and are never found.</summary>
        internal bool m_InScene;
        internal bool m_Dying;
        readonly Transform m_Transform;

        /// <summary>A new active root object in the scene.</summary>
        public GameObject(string name) : this(name, false)
        {
            Scene.AddTree(this);
        }

        /// <summary>An object outside the scene (templates, clones while they are built).</summary>
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_InScene = inScene;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>Activation runs Awake/OnEnable below; deactivation runs OnDisable and stops coroutines.</summary>
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (m_InScene && !m_Destroyed && was != activeInHierarchy)
            {
                if (value)
                {
                    Scene.Activate(this);
                }
                else
                {
                    Scene.Deactivate(this);
                }
            }
        }

        /// <summary>The first component assignable to T, or null.</summary>
        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>Adds a new component; on an active scene object its Awake and OnEnable run at once.</summary>
        public T AddComponent<T>() where T : Component
        {
            Component c = AddComponentInternal(typeof(T));
            if (m_InScene)
            {
                Scene.ComponentAdded(c);
            }
            return (T)c;
        }

        internal Component AddComponentInternal(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            return c;
        }

        /// <summary>This object's and its descendants' T components, depth first; inactive ones only if asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                Collect(m_Transform, includeInactive, result);
            }
            return result.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> result)
        {
            foreach (Component c in t.m_GameObject.m_Components)
            {
                if (c is T found)
                {
                    result.Add(found);
                }
            }
            foreach (Transform child in t.m_Children)
            {
                if (includeInactive || child.m_GameObject.m_ActiveSelf)
                {
                    Collect(child, includeInactive, result);
                }
            }
        }

        /// <summary>The first active T on this object or below, or null.</summary>
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>An active scene object with that name (any depth), or null.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Scene.s_Objects)
            {
                if (!go.m_Destroyed && go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>Calls the parameterless method of that name (any access) on every component that has one; not on inactive objects.</summary>
        public void SendMessage(string methodName)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in m_Components.ToArray())
            {
                MethodInfo method = TypeCache.Get(c.GetType()).Message(methodName);
                if (method != null)
                {
                    Scene.Call(c, method, null);
                }
            }
        }
    }
}
