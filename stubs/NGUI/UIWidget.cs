// Stand-in for NGUI's UIWidget (NGUI can't be had here): colour, alpha, size and pivot of a UI element.
using System;
using UnityEngine;

/// <summary>Base of labels and sprites; nothing is drawn, the values are kept.</summary>
public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        Top,
        Center,
    }

    [SerializeField] Color m_Color = Color.white;
    [SerializeField] int m_Width = 100;
    [SerializeField] int m_Height = 100;

    public Color color
    {
        set { m_Color = value; }
    }

    /// <summary>The alpha of color.</summary>
    public float alpha
    {
        get { return m_Color.a; }
        set { m_Color = new Color(m_Color.r, m_Color.g, m_Color.b, value); }
    }

    public int width
    {
        get { return m_Width; }
        set { m_Width = value; }
    }

    public int height
    {
        get { return m_Height; }
        set { m_Height = value; }
    }

    /// <summary>Snaps the position to whole pixels (blank art here carries no source size to take).</summary>
    public void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), p.z);
    }
}
