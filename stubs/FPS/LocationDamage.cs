// Stand-in for the FPS asset's LocationDamage: a body-part collider pointing at its NPC's AI.
using UnityEngine;

public class LocationDamage : MonoBehaviour
{
    public AI AIComponent;
}
