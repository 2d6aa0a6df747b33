// Stand-in for the FPS asset's CharacterDamage: an NPC's hit points; at 0 it dies, tells the
// WaveManager and is destroyed.
using UnityEngine;

public class CharacterDamage : MonoBehaviour
{
    public float hitPoints = 100;

    private bool dead = false;

    /// <summary>
    /// Takes damage; ApplyDamage(hitPoints) kills the NPC. The death itself is handled in the next
    /// Update, so an NPC spawned this frame has run its Start (the drop table) before it dies.
    /// </summary>
    public void ApplyDamage(float damage)
    {
        if (hitPoints <= 0)
        {
            return;
        }
        hitPoints -= damage;
        if (hitPoints < 0)
        {
            hitPoints = 0;
        }
        Debug.Log("NPC " + name + " hit for " + damage + ", hit points " + hitPoints);
    }

    void Update()
    {
        if (hitPoints <= 0 && !dead)
        {
            Die();
        }
    }

    void Die()
    {
        dead = true;
        Debug.Log("NPC " + name + " died");

        AI ai = GetComponent<AI>();
        if (ai != null)
        {
            ai.enabled = false;
        }

        WaveManager waveManager = FindObjectOfType<WaveManager>();
        if (waveManager != null)
        {
            waveManager.NpcKilled(gameObject);
        }

        Destroy(gameObject);
    }
}
