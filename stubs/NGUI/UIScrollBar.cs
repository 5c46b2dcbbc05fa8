// Stand-in for NGUI's UIScrollBar (NGUI can't be had here): a 0..1 value that raises onChange when it changes.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] float m_Value;

    /// <summary>Clamped to 0..1; a change runs onChange.</summary>
    public float value
    {
        get { return m_Value; }
        set
        {
            float clamped = Math.Clamp(value, 0f, 1f);
            if (clamped != m_Value)
            {
                m_Value = clamped;
                EventDelegate.Execute(onChange);
            }
        }
    }
}
