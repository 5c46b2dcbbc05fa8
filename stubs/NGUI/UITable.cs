// Stand-in for NGUI's UITable (NGUI can't be had here): stacks its active children top to bottom by their height.
using UnityEngine;

public class UITable : MonoBehaviour
{
    /// <summary>Where the stacked content sits relative to the table: Top hangs below it, Center centres it.</summary>
    public UIWidget.Pivot pivot = UIWidget.Pivot.Top;

    void Start()
    {
        Reposition();
    }

    /// <summary>Stacks active children in child order; a child's height is that of its first widget (itself or below).</summary>
    public void Reposition()
    {
        float y = 0f;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            UIWidget widget = child.gameObject.GetComponentInChildren<UIWidget>();
            float h = widget != null ? widget.height : 0f;
            child.localPosition = new Vector3(0f, y - h / 2f, child.localPosition.z);
            y -= h;
        }
        if (pivot != UIWidget.Pivot.Center)
        {
            return;
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                child.localPosition = child.localPosition + new Vector3(0f, -y / 2f, 0f);
            }
        }
    }
}
