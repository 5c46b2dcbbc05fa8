// Part of the UnityEngine stand-in (UnityEngine can't be had here): the live scene and Unity's callback order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Scene objects and scripts in creation order, pending Starts, coroutines and deferred destroys; the frame step
    /// that Host drives. Every callback goes through Call, which logs an exception and carries on.
    /// </summary>
    internal static class Scene
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> s_PendingStarts = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static int s_Frame;

        internal static double CurrentTime
        {
            get { return s_Frame * (double)Host.FrameTime; }
        }

        /// <summary>Invokes a callback; an exception goes to the player log.</summary>
        internal static object Call(object target, MethodInfo method, object[] args)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        /// <summary>Puts a built tree into the scene (registration only, no callbacks).</summary>
        internal static void AddTree(GameObject go)
        {
            go.m_InScene = true;
            s_Objects.Add(go);
            foreach (Component c in go.m_Components)
            {
                if (c is MonoBehaviour mb)
                {
                    s_Behaviours.Add(mb);
                }
            }
            foreach (Transform child in go.transform.m_Children)
            {
                AddTree(child.m_GameObject);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                s_Behaviours.Add(mb);
                if (c.m_GameObject.activeInHierarchy)
                {
                    mb.m_Awoken = true;
                    Call(mb, TypeCache.Get(mb.GetType()).Awake, null);
                    Refresh(mb);
                }
            }
        }

        /// <summary>go has become active in the hierarchy: Awake (first time) and OnEnable, per script, down the tree.</summary>
        internal static void Activate(GameObject go)
        {
            if (!go.m_ActiveSelf || go.m_Dying || go.m_Destroyed)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    if (!go.activeInHierarchy)
                    {
                        return;
                    }
                    if (!mb.m_Awoken)
                    {
                        mb.m_Awoken = true;
                        Call(mb, TypeCache.Get(mb.GetType()).Awake, null);
                    }
                    Refresh(mb);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (go.activeInHierarchy && ReferenceEquals(child.m_Parent, go.transform))
                {
                    Activate(child.m_GameObject);
                }
            }
        }

        /// <summary>go has become inactive in the hierarchy: OnDisable and coroutines stopped, down the tree.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    Refresh(mb);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    Deactivate(child.m_GameObject);
                }
            }
        }

        /// <summary>Runs OnEnable or OnDisable when the script's enabled-and-active state has changed.</summary>
        internal static void Refresh(MonoBehaviour mb)
        {
            GameObject go = mb.m_GameObject;
            bool live = mb.m_Awoken && mb.m_Enabled && !mb.m_Destroyed && go.m_InScene && !go.m_Dying && go.activeInHierarchy;
            if (live == mb.m_Live)
            {
                return;
            }
            mb.m_Live = live;
            TypeCache info = TypeCache.Get(mb.GetType());
            if (live)
            {
                if (!mb.m_Started && !mb.m_StartQueued)
                {
                    mb.m_StartQueued = true;
                    s_PendingStarts.Add(mb);
                }
                Call(mb, info.OnEnable, null);
            }
            else
            {
                Call(mb, info.OnDisable, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.m_GameObject.m_InScene || !owner.m_GameObject.activeInHierarchy || owner.m_Destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            owner.m_Coroutines.Add(co);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in owner.m_Coroutines)
            {
                co.m_Done = true;
            }
            owner.m_Coroutines.Clear();
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Owner.m_Coroutines.Remove(co);
        }

        /// <summary>Runs the coroutine up to its next yield and notes when it resumes.</summary>
        static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Finish(co);
                return;
            }
            if (co.m_Done)
            {
                return;
            }
            if (!more)
            {
                Finish(co);
                return;
            }
            co.m_ResumeFrame = s_Frame + 1;
            // Only WaitForSeconds sets a resume time here; any other yielded value, a Coroutine
            // included, resumes on the next frame, unlike Unity, which waits for a yielded
            // Coroutine to finish.
            co.m_ResumeTime = co.m_Routine.Current is WaitForSeconds wait ? CurrentTime + wait.m_Seconds : -1;
        }

        static bool Due(Coroutine co)
        {
            return s_Frame >= co.m_ResumeFrame && (co.m_ResumeTime < 0 || CurrentTime >= co.m_ResumeTime - 1e-6);
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.m_Destroyed && !s_PendingDestroy.Contains(obj))
            {
                s_PendingDestroy.Add(obj);
            }
        }

        /// <summary>Destroys a GameObject tree now: OnDisable, coroutines stopped, OnDestroy (if Awake ran), then fake null.</summary>
        internal static void DestroyNow(Object obj)
        {
            // Only a GameObject is taken apart here; a component queued by Destroy reaches this
            // and is left as it is, unlike Unity, where destroying a component removes it from its
            // GameObject.
            if (!obj.m_Destroyed && obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(go, tree);
                foreach (GameObject g in tree)
                {
                    g.m_Dying = true;
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        Ending(c as MonoBehaviour, false);
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        Ending(c as MonoBehaviour, true);
                    }
                }
                if (go.transform.m_Parent != null)
                {
                    go.transform.m_Parent.m_Children.Remove(go.transform);
                    go.transform.m_Parent = null;
                }
                foreach (GameObject g in tree)
                {
                    g.m_Destroyed = true;
                    foreach (Component c in g.m_Components)
                    {
                        c.m_Destroyed = true;
                    }
                }
            }
        }

        /// <summary>First pass: stop and disable; second pass: OnDestroy if the script had awoken.</summary>
        static void Ending(MonoBehaviour mb, bool destroyPass)
        {
            if (mb == null || !mb.m_GameObject.m_InScene)
            {
                return;
            }
            if (!destroyPass)
            {
                StopCoroutines(mb);
                Refresh(mb);
            }
            else if (mb.m_Awoken)
            {
                Call(mb, TypeCache.Get(mb.GetType()).OnDestroy, null);
            }
        }

        static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.m_Children)
            {
                CollectTree(child.m_GameObject, tree);
            }
        }

        /// <summary>One frame: pending Starts, Updates, due coroutines, then the destroys asked for.</summary>
        internal static void Step()
        {
            s_Frame++;
            List<MonoBehaviour> starts = s_PendingStarts;
            s_PendingStarts = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in starts)
            {
                mb.m_StartQueued = false;
                if (mb.m_Live && !mb.m_Started)
                {
                    mb.m_Started = true;
                    Call(mb, TypeCache.Get(mb.GetType()).Start, null);
                }
            }
            int count = s_Behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = s_Behaviours[i];
                if (mb.m_Live && mb.m_Started)
                {
                    Call(mb, TypeCache.Get(mb.GetType()).Update, null);
                }
            }
            count = s_Coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine co = s_Coroutines[i];
                if (!co.m_Done && Due(co))
                {
                    Advance(co);
                }
            }
            while (s_PendingDestroy.Count > 0)
            {
                Object[] batch = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
            Input.EndFrame();
        }

        /// <summary>Destroys every scene object now and empties the scene; the frame count goes back to 0.</summary>
        internal static void Reset()
        {
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (GameObject go in s_Objects.ToArray())
                {
                    if (!go.m_Destroyed && go.transform.m_Parent == null)
                    {
                        DestroyNow(go);
                    }
                }
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_PendingStarts.Clear();
            s_Coroutines.Clear();
            s_PendingDestroy.Clear();
            s_Frame = 0;
        }

        internal static void Pause(bool paused)
        {
            object[] args = { paused };
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Awoken && mb.m_GameObject.activeInHierarchy)
                {
                    Call(mb, TypeCache.Get(mb.GetType()).OnApplicationPause, args);
                }
            }
        }

        internal static List<GameObject> Roots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in s_Objects)
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null)
                {
                    roots.Add(go);
                }
            }
            return roots;
        }
    }
}
