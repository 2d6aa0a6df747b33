// Stand-in for NGUI's NGUIMath: the world bounds of the widgets under a transform, in UI units
// (pixels × 2 / Screen.height, as under a UIRoot with an orthographic camera of size 1).
using System;
using UnityEngine;

public static class NGUIMath
{
    /// <summary>
    /// The world bounds of the active widgets under the transform: each covers its position
    /// ± half its size. With no widget, empty bounds at the transform's position.
    /// </summary>
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
    {
        UIWidget[] widgets = trans.gameObject.GetComponentsInChildren<UIWidget>(false);
        if (widgets.Length == 0)
        {
            return new Bounds(trans.position, Vector3.zero);
        }
        float unit = 2f / Screen.height;
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        foreach (UIWidget widget in widgets)
        {
            Vector3 pos = widget.transform.position;
            float halfWidth = widget.width * unit * 0.5f;
            float halfHeight = widget.height * unit * 0.5f;
            min.x = Math.Min(min.x, pos.x - halfWidth);
            min.y = Math.Min(min.y, pos.y - halfHeight);
            min.z = Math.Min(min.z, pos.z);
            max.x = Math.Max(max.x, pos.x + halfWidth);
            max.y = Math.Max(max.y, pos.y + halfHeight);
            max.z = Math.Max(max.z, pos.z);
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }
}
