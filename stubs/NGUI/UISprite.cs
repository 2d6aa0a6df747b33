// Stand-in for NGUI's UISprite: a widget showing a sprite of an atlas, known by its name.
using UnityEngine;

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
}
