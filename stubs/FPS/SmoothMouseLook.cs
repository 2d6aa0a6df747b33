// Stand-in for the FPS asset's SmoothMouseLook: the aim-follow flag the aim assist sets, and the
// camera turned about the vertical axis by the look input (degrees a frame) while not following.
using System;
using UnityEngine;

public class SmoothMouseLook : MonoBehaviour
{
    /// <summary>
    /// Set while the aim assist holds the camera on an enemy.
    /// </summary>
    public bool IsAimFollowing { get; set; }

    void Update()
    {
        if (IsAimFollowing || AtomInput.lookDirection.x == 0 || Camera.main == null)
        {
            return;
        }
        double angle = AtomInput.lookDirection.x * Math.PI / 180;
        Transform cam = Camera.main.transform;
        Vector3 f = cam.forward;
        cam.forward = new Vector3((float)(f.x * Math.Cos(angle) + f.z * Math.Sin(angle)), f.y, (float)(f.z * Math.Cos(angle) - f.x * Math.Sin(angle)));
    }
}
