// Stand-in for NGUI's UISprite (NGUI can't be had here): a widget showing an atlas sprite by name.
using UnityEngine;

public class UISprite : UIWidget
{
    [SerializeField] string m_SpriteName = "";

    public string spriteName
    {
        get { return m_SpriteName; }
        set { m_SpriteName = value; }
    }
}
