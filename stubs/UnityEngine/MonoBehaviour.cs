// Stand-in for Unity's MonoBehaviour, Coroutine and WaitForSeconds (UnityEngine can't be had here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A script. Awake, OnEnable, Start, Update, OnDisable, OnDestroy and OnApplicationPause are found by name (any
    /// access, anywhere in the class chain) and called by the frame loop in Unity's order.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_StartQueued;
        /// <summary>OnEnable has run and OnDisable not since.</summary>
        internal bool m_Live;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        /// <summary>Runs the routine at once up to its first yield, then from the frame loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Scene.StartCoroutine(this, routine);
        }

        /// <summary>Stops every coroutine this component started.</summary>
        public void StopAllCoroutines()
        {
            Scene.StopCoroutines(this);
        }
    }

    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine: its iterator and when it resumes.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        internal int m_ResumeFrame;
        internal double m_ResumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }
    }

    /// <summary>Resumes the coroutine at the first frame where Time.time has advanced by the given seconds.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }
}
