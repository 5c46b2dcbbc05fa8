// Part of the UnityEngine stand-in (UnityEngine can't be had here): Instantiate's deep copy with remapped references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Copies a GameObject tree into the scene: objects, Transform values, components made anew with their serialized
    /// fields copied; references into the copied tree point at the copies. Awake/OnEnable run once the tree exists.
    /// </summary>
    internal static class Cloner
    {
        static readonly Dictionary<Type, bool> s_Copyable = new Dictionary<Type, bool>();

        internal static Object Instantiate(Object original)
        {
            // Only a GameObject can be cloned here. A component passed in makes this cast throw,
            // whereas Unity would clone that component's GameObject and return the copied
            // component. A null original fails with a NullReferenceException, whereas Unity throws
            // an ArgumentException.
            GameObject source = (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> copied = new List<Component>();
            GameObject clone = CloneTree(source, map, copied);
            clone.name = source.name + "(Clone)";
            foreach (Component from in copied)
            {
                Component to = (Component)map[from];
                foreach (FieldInfo f in TypeCache.Get(from.GetType()).SerializedFields)
                {
                    f.SetValue(to, Copy(f.GetValue(from), map));
                }
            }
            Scene.AddTree(clone);
            Scene.Activate(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<Component> copied)
        {
            GameObject go = new GameObject(source.name, false);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.layer = source.layer;
            Transform from = source.transform;
            Transform to = go.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[source] = go;
            map[from] = to;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component n = go.AddComponentInternal(c.GetType());
                if (c is Behaviour b)
                {
                    ((Behaviour)n).m_Enabled = b.m_Enabled;
                }
                map[c] = n;
                copied.Add(c);
            }
            foreach (Transform child in from.m_Children)
            {
                GameObject childCopy = CloneTree(child.m_GameObject, map, copied);
                childCopy.transform.m_Parent = to;
                to.m_Children.Add(childCopy.transform);
            }
            return go;
        }

        /// <summary>Types Unity would serialize: values, strings, engine objects, lists of them, [Serializable] classes.</summary>
        internal static bool IsCopyable(Type t)
        {
            bool result;
            if (s_Copyable.TryGetValue(t, out result))
            {
                return result;
            }
            s_Copyable[t] = false;
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                result = true;
            }
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                result = IsCopyable(t.GetGenericArguments()[0]);
            }
            else
            {
                result = t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
                    && !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
            }
            s_Copyable[t] = result;
            return result;
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object engineObject)
            {
                Object mapped;
                return map.TryGetValue(engineObject, out mapped) ? mapped : engineObject;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string)
            {
                return value;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    copy.Add(Copy(item, map));
                }
                return copy;
            }
            object plain = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
            foreach (FieldInfo f in TypeCache.Get(t).PlainFields)
            {
                f.SetValue(plain, Copy(f.GetValue(value), map));
            }
            return plain;
        }
    }
}
