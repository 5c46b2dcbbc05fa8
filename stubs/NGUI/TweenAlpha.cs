// Stand-in for NGUI's TweenAlpha (NGUI can't be had here): tweens a widget's alpha.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    /// <summary>Alpha of the UIWidget on this object.</summary>
    public float value
    {
        get { return GetComponent<UIWidget>().alpha; }
        set { GetComponent<UIWidget>().alpha = value; }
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
