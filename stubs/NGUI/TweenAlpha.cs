// Stand-in for NGUI's TweenAlpha (NGUI can't be had here): tweens a widget's alpha, else a SpriteRenderer's.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    /// <summary>Alpha of the UIWidget on this object, else of its SpriteRenderer.</summary>
    public float value
    {
        get
        {
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                return widget.alpha;
            }
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            return sr != null ? sr.color.a : 1f;
        }
        set
        {
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.alpha = value;
                return;
            }
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            if (sr != null)
            {
                Color c = sr.color;
                sr.color = new Color(c.r, c.g, c.b, value);
            }
        }
    }

    protected override void Sample(float f)
    {
        value = from + (to - from) * f;
    }

    /// <summary>Fades go from its current alpha to alpha over duration seconds.</summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.value;
        tween.to = alpha;
        return tween;
    }
}
