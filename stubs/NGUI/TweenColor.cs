// Stand-in for NGUI's TweenColor (NGUI can't be had here): tweens a widget's colour.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void Sample(float f)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.color = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f,
                from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
        }
    }
}
