// Stand-in for NGUI's TypewriterEffect: each time it is enabled it shows its UILabel's text
// letter by letter on unscaled time, then calls onPlayDone.
using System;
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    public delegate void PlayDoneDelegate();

    public int charsPerSecond = 20;

    [NonSerialized]
    public PlayDoneDelegate onPlayDone;

    private UILabel mLabel;
    private string mFullText = string.Empty;
    private bool mReset;
    private bool mActive;
    private float mTime;

    private void OnEnable()
    {
        // The text is taken on the next Update, once whoever enabled the label has set it.
        mReset = true;
    }

    private void OnDisable()
    {
        // Stopped half way: the label keeps its whole text.
        if (mActive)
        {
            mActive = false;
            mLabel.text = mFullText;
        }
    }

    private void Update()
    {
        if (mLabel == null)
        {
            mLabel = GetComponent<UILabel>();
            if (mLabel == null)
            {
                return;
            }
        }
        if (mReset)
        {
            mReset = false;
            mActive = true;
            mFullText = mLabel.text ?? string.Empty;
            mTime = 0f;
            mLabel.text = string.Empty;
        }
        if (!mActive)
        {
            return;
        }
        mTime += Time.unscaledDeltaTime;
        int count = charsPerSecond > 0 ? Mathf.FloorToInt(mTime * charsPerSecond) : mFullText.Length;
        if (count >= mFullText.Length)
        {
            mLabel.text = mFullText;
            mActive = false;
            if (onPlayDone != null)
            {
                onPlayDone();
            }
        }
        else
        {
            mLabel.text = mFullText.Substring(0, count);
        }
    }
}
