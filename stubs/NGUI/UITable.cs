// Stand-in for NGUI's UITable (NGUI can't be had here): stacks its active children top to bottom by their height.
using UnityEngine;

public class UITable : MonoBehaviour
{
    /// <summary>Space above and below each child.</summary>
    public Vector2 padding;
    /// <summary>Where the stacked content sits relative to the table: Top* hangs below it, Bottom* above, others centred.</summary>
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    /// <summary>Set to have the table reposition on its next Update.</summary>
    public bool repositionNow;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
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
            child.localPosition = new Vector3(padding.x, y - padding.y - h / 2f, child.localPosition.z);
            y -= h + 2f * padding.y;
        }
        float shift = 0f;
        if (pivot == UIWidget.Pivot.Left || pivot == UIWidget.Pivot.Center || pivot == UIWidget.Pivot.Right)
        {
            shift = -y / 2f;
        }
        else if (pivot == UIWidget.Pivot.BottomLeft || pivot == UIWidget.Pivot.Bottom || pivot == UIWidget.Pivot.BottomRight)
        {
            shift = -y;
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                child.localPosition = child.localPosition + new Vector3(0f, shift, 0f);
            }
        }
    }
}
