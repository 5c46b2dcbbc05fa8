// Stand-in for Unity's UnityEngine.Object (UnityEngine can't be had here): names, Destroy, Instantiate, fake null.
using System;

namespace UnityEngine
{
    /// <summary>Base of everything the engine owns. A destroyed object compares equal to null, as in Unity.</summary>
    public class Object
    {
        internal bool m_Destroyed;
        string m_Name;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>Destroys the object at the end of the frame (a GameObject with its whole tree).</summary>
        public static void Destroy(Object obj)
        {
            Scene.Destroy(obj);
        }

        /// <summary>A live copy in the scene of a GameObject, named "Name(Clone)".</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original);
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }
    }

    /// <summary>Marks a non-public field that Instantiate copies and layouts may set.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
