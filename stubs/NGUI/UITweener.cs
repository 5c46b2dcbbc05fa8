// Stand-in for NGUI's UITweener (NGUI can't be had here): base of the tweens, run over simulated time in Update.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a factor from 0 to 1 over duration seconds after delay, sampling the subclass's value;
/// at the end it disables itself, then runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float m_Factor;
    bool m_Started;
    float m_DelayLeft;

    /// <summary>Sets the value for factor f (0 = from, 1 = to).</summary>
    protected abstract void Sample(float f);

    void Update()
    {
        float dt = Time.deltaTime;
        if (!m_Started)
        {
            m_Started = true;
            m_DelayLeft = delay;
        }
        if (m_DelayLeft > 0f)
        {
            m_DelayLeft -= dt;
            if (m_DelayLeft > 0f)
            {
                return;
            }
            dt = -m_DelayLeft;
            m_DelayLeft = 0f;
        }
        float step = duration > 0f ? dt / duration : 1f;
        m_Factor = Math.Min(m_Factor + step, 1f);
        Sample(m_Factor);
        if (m_Factor >= 1f)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    /// <summary>Back to the start (value sampled there); the delay applies again.</summary>
    public void ResetToBeginning()
    {
        m_Started = false;
        m_Factor = 0f;
        Sample(m_Factor);
    }

    public void PlayForward()
    {
        Play(true);
    }

    /// <summary>Runs from the current factor towards 1; the game only plays forward.</summary>
    public void Play(bool forward)
    {
        enabled = true;
    }

    /// <summary>onFinished becomes just this delegate.</summary>
    public void SetOnFinished(EventDelegate del)
    {
        EventDelegate.Set(onFinished, del);
    }

    /// <summary>The T on go (added if missing), restarted forward over duration and enabled; the caller sets from/to.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
        {
            tween = go.AddComponent<T>();
        }
        tween.duration = duration;
        tween.m_Started = false;
        tween.m_Factor = 0f;
        tween.enabled = true;
        return tween;
    }
}
