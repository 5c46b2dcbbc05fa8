// Stand-in for NGUI's UI2DSprite (NGUI can't be had here): a widget showing a Unity Sprite.
using UnityEngine;

public class UI2DSprite : UIWidget
{
    [SerializeField] Sprite m_Sprite;

    public Sprite sprite2D
    {
        set { m_Sprite = value; }
    }
}
