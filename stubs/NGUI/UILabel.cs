// Stand-in for NGUI's UILabel (NGUI can't be had here): a widget holding text.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField] string m_Text = "";

    public string text
    {
        get { return m_Text; }
        set { m_Text = value ?? ""; }
    }
}
