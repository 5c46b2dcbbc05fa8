// Stand-in for NGUI's UIGrid (NGUI can't be had here): lays its active children out in fixed-size cells.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Cells per row (or column when vertical); 0 = no limit.</summary>
    public int maxPerLine;

    void Start()
    {
        Reposition();
    }

    /// <summary>Moves trans under this grid, as its last child unless it is one already; Reposition lays it out.</summary>
    public void AddChild(Transform trans)
    {
        trans.parent = transform;
    }

    /// <summary>Places active children in child order: right then down (horizontal) or down then right (vertical).</summary>
    public void Reposition()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            int along = maxPerLine > 0 ? index % maxPerLine : index;
            int across = maxPerLine > 0 ? index / maxPerLine : 0;
            float z = child.localPosition.z;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(along * cellWidth, -across * cellHeight, z)
                : new Vector3(across * cellWidth, -along * cellHeight, z);
            index++;
        }
    }
}
