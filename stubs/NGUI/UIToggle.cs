// Stand-in for NGUI's UIToggle: a checkbox state.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public bool value;
}
