// Stand-in for NGUI's UITexture: a widget showing a texture; a blank one holds a small empty
// texture, as a placeholder image would.
using UnityEngine;

public class UITexture : UIWidget
{
    private Texture mTexture;

    public Texture mainTexture
    {
        get
        {
            if (mTexture == null)
            {
                mTexture = new Texture2D(width, height);
            }
            return mTexture;
        }
        set
        {
            mTexture = value;
        }
    }
}
