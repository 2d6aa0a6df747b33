// Stand-in for NGUI's UISlider: a progress bar the player drags.
using UnityEngine;

public class UISlider : UIProgressBar
{
}
