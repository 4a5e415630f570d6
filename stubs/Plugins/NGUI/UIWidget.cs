// Stand-in for NGUI (UIWidget): a drawn element; holds its colour and width (nothing is drawn here).
using System;
using UnityEngine;

public class UIWidget : UIRect
{
    public Color color = new Color(1f, 1f, 1f, 1f);
    public int width = 100;

    /// <summary>As NGUI: snaps the local position to whole pixels and the scale to 1 (there is no art to size from).</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3((float)Math.Round(pos.x), (float)Math.Round(pos.y), (float)Math.Round(pos.z));
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(scale.x < 0f ? -1f : 1f, scale.y < 0f ? -1f : 1f, 1f);
    }
}
