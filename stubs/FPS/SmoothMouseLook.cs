// Stand-in for the FPS asset's SmoothMouseLook: only the aim-follow flag the aim assist sets.
using UnityEngine;

public class SmoothMouseLook : MonoBehaviour
{
    /// <summary>
    /// Set while the aim assist holds the camera on an enemy.
    /// </summary>
    public bool IsAimFollowing { get; set; }
}
