// Stand-in for NGUI's UIWidget: the base of every drawn UI element; keeps a colour (with its
// alpha) and a size in pixels.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    /// <summary>
    /// The colour's alpha.
    /// </summary>
    public float alpha
    {
        get
        {
            return color.a;
        }
        set
        {
            Color c = color;
            c.a = value;
            color = c;
        }
    }
}
