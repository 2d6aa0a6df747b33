// Stand-in for the FPS asset's AI: an NPC's brain, here only its enabled state and side.
using UnityEngine;

public class AI : MonoBehaviour
{
    private bool isFriendly = false;

    /// <summary>
    /// NPCs of the waves are all enemies.
    /// </summary>
    public bool IsFriendly()
    {
        return isFriendly;
    }
}
