// Stand-in for NGUI's EventDelegate (NGUI can't be had here): a callback, or a method named on a MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>A delegate that survives Instantiate and layouts: target and method name are serialized.</summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [NonSerialized] Callback mCachedCallback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCachedCallback = call;
        if (call != null)
        {
            mTarget = call.Target as MonoBehaviour;
            mMethodName = call.Method.Name;
        }
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    /// <summary>Runs the callback, or the named parameterless method on the target (any access).</summary>
    public void Execute()
    {
        if (mCachedCallback == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
        {
            MethodInfo method = FindMethod(mTarget.GetType(), mMethodName);
            if (method != null)
            {
                mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, method);
            }
        }
        if (mCachedCallback != null)
        {
            mCachedCallback();
        }
    }

    /// <summary>Runs every delegate of the list; works on a copy, since a callback may change the list.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    /// <summary>Replaces the list's contents with this one delegate.</summary>
    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        list.Clear();
        list.Add(del);
    }

    /// <summary>Equal when the callbacks are equal, or target and method name are the same.</summary>
    public override bool Equals(object obj)
    {
        EventDelegate other = obj as EventDelegate;
        if (other == null)
        {
            return false;
        }
        if (mCachedCallback != null && mCachedCallback.Equals(other.mCachedCallback))
        {
            return true;
        }
        return !ReferenceEquals(mTarget, null) && ReferenceEquals(mTarget, other.mTarget) && mMethodName == other.mMethodName;
    }

    public override int GetHashCode()
    {
        return mMethodName == null ? 0 : mMethodName.GetHashCode();
    }

    static MethodInfo FindMethod(Type type, string name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null; t = t.BaseType)
        {
            MethodInfo method = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
            if (method != null && method.ReturnType == typeof(void))
            {
                return method;
            }
        }
        return null;
    }
}
