// Stand-in for NGUI (UIGrid): lays its children out in cells, in their order under the grid.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Cells per row; 0 puts every child in one row.</summary>
    public int maxPerLine;
    /// <summary>Leaves inactive children out of the list and the layout (NGUI's default: false).</summary>
    public bool hideInactive;

    /// <summary>The children in order (inactive ones too, unless hideInactive).</summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!hideInactive || child.gameObject.activeInHierarchy)
                list.Add(child);
        }
        return list;
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index < list.Count ? list[index] : null;
    }

    /// <summary>Puts the children in their cells: left to right, then row by row downwards.</summary>
    public virtual void Reposition()
    {
        int x = 0;
        int y = 0;
        foreach (Transform child in GetChildList())
        {
            float z = child.localPosition.z;
            child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                y++;
            }
        }
    }
}
