// Stand-in for the FPS asset's CameraControl: the main camera's link to the player object.
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public GameObject playerObj;
}
