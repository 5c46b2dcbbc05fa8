// Part of the UnityEngine stand-in (UnityEngine can't be had here): reflection looked up once per type.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Per type: the callback methods, the fields Instantiate copies, and SendMessage targets.</summary>
    internal sealed class TypeCache
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, TypeCache> s_Cache = new Dictionary<Type, TypeCache>();

        readonly Type m_Type;
        readonly Dictionary<string, MethodInfo> m_Messages = new Dictionary<string, MethodInfo>();
        FieldInfo[] m_PlainFields;

        public readonly MethodInfo Awake;
        public readonly MethodInfo OnEnable;
        public readonly MethodInfo Start;
        public readonly MethodInfo Update;
        public readonly MethodInfo OnDisable;
        public readonly MethodInfo OnDestroy;
        public readonly MethodInfo OnApplicationPause;
        /// <summary>Component fields Unity would serialize: public or [SerializeField], not [NonSerialized], of a copyable type.</summary>
        public readonly FieldInfo[] SerializedFields;

        TypeCache(Type type)
        {
            m_Type = type;
            Awake = FindMethod("Awake", Type.EmptyTypes);
            OnEnable = FindMethod("OnEnable", Type.EmptyTypes);
            Start = FindMethod("Start", Type.EmptyTypes);
            Update = FindMethod("Update", Type.EmptyTypes);
            OnDisable = FindMethod("OnDisable", Type.EmptyTypes);
            OnDestroy = FindMethod("OnDestroy", Type.EmptyTypes);
            OnApplicationPause = FindMethod("OnApplicationPause", new[] { typeof(bool) });
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Copied(f))
                    {
                        fields.Add(f);
                    }
                }
            }
            SerializedFields = fields.ToArray();
        }

        public static TypeCache Get(Type type)
        {
            TypeCache info;
            if (!s_Cache.TryGetValue(type, out info))
            {
                info = new TypeCache(type);
                s_Cache[type] = info;
            }
            return info;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object)
                || t == typeof(object);
        }

        static bool Copied(FieldInfo f)
        {
            return !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Cloner.IsCopyable(f.FieldType);
        }

        MethodInfo FindMethod(string name, Type[] args)
        {
            for (Type t = m_Type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, Declared, null, args, null);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        /// <summary>The parameterless method of that name (any access, most derived first), or null.</summary>
        public MethodInfo Message(string name)
        {
            MethodInfo m;
            if (!m_Messages.TryGetValue(name, out m))
            {
                m = FindMethod(name, Type.EmptyTypes);
                m_Messages[name] = m;
            }
            return m;
        }

        /// <summary>For a [Serializable] plain class: all instance fields not [NonSerialized], of a copyable type.</summary>
        public FieldInfo[] PlainFields
        {
            get
            {
                if (m_PlainFields == null)
                {
                    // Private fields are taken even without [SerializeField], unlike Unity, whose
                    // serializer keeps only public or [SerializeField] fields of a [Serializable]
                    // class, so Instantiate copies more here.
                    List<FieldInfo> fields = new List<FieldInfo>();
                    for (Type t = m_Type; t != null && t != typeof(object); t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(Declared))
                        {
                            if (Copied(f))
                            {
                                fields.Add(f);
                            }
                        }
                    }
                    m_PlainFields = fields.ToArray();
                }
                return m_PlainFields;
            }
        }
    }
}
