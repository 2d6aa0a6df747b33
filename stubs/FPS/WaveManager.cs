// Stand-in for the FPS asset's WaveManager: on scaled time a countdown, then a wave (a day) of
// NPCs spawned in front of the camera; raises the game's countdown, wave and kill events, and
// starts the next countdown after a pause.
using System.Collections;
using UnityEngine;

public class WaveManager : MonoBehaviour
{
    /// <summary>
    /// One wave: the NPC prefab (an inactive object) and how many of it are spawned.
    /// </summary>
    [System.Serializable]
    public class Wave
    {
        public GameObject npcPrefab;
        public int npcCount = 3;
    }

    public delegate void WaveDelegate(bool isDone);
    public delegate void NPCKilledDelegate(GameObject npc);
    public event WaveDelegate OnCountDownEnter;
    public event WaveDelegate OnCountDownDone;
    public event WaveDelegate OnWaveEnter;
    public event WaveDelegate OnWaveDone;
    public event NPCKilledDelegate OnNPCKilled;

    // A wave a day; its length is the days of a week.
    public Wave[] waves = new Wave[0];
    public Transform tutorialPlayerBirthPos;
    public Transform[] playerBirthPos = new Transform[0];
    // Seconds of countdown before a wave.
    public float countDownTime = 5f;
    [Tooltip("Seconds between a wave's end and the next countdown; longer than PanelWave.waveDoneHoldTime and its 3 s fade.")]
    public float waveInterval = 5f;
    // Where the NPCs stand: the first this far in front of the camera, the others behind it.
    public float spawnDistance = 5f;
    public float spawnSpacing = 2f;

    public float countDown = 0;
    public int NpcsToSpawn = 0;
    public int killedNpcs = 0;

    void Start()
    {
        StartCoroutine(RunWaves());
    }

    public Transform GetRandomPlayerBirthPos()
    {
        if (playerBirthPos.Length == 0)
        {
            return tutorialPlayerBirthPos;
        }
        return playerBirthPos[Random.Range(0, playerBirthPos.Length)];
    }

    /// <summary>
    /// Prints the equipped mercenary from the save.
    /// </summary>
    public void UpdateMerc()
    {
        foreach (ArchiveMercData merc in GlobalDataBase.Instance.QueryMercDatasInArchive())
        {
            if (merc.IsEquiped && merc.Count > 0)
            {
                Debug.Log("Mercenary: " + merc.ID + " level " + merc.Level);
                return;
            }
        }
        Debug.Log("Mercenary: none");
    }

    /// <summary>
    /// Called by CharacterDamage when an NPC dies, before it is destroyed.
    /// </summary>
    public void NpcKilled(GameObject npc)
    {
        killedNpcs++;
        Debug.Log("NPC killed " + killedNpcs + "/" + NpcsToSpawn);
        if (OnNPCKilled != null)
        {
            OnNPCKilled(npc);
        }
    }

    IEnumerator RunWaves()
    {
        // The HUD subscribes in its Start; the first countdown waits for it.
        yield return null;
        if (waves.Length == 0)
        {
            Debug.LogWarning("WaveManager has no waves");
            yield break;
        }

        while (true)
        {
            countDown = countDownTime;
            Debug.Log("Countdown " + countDown + " s");
            if (OnCountDownDone != null)
            {
                OnCountDownDone(false);
            }
            if (OnCountDownEnter != null)
            {
                OnCountDownEnter(true);
            }
            while (countDown > 0)
            {
                yield return null;
                countDown -= Time.deltaTime;
            }
            countDown = 0;
            if (OnCountDownDone != null)
            {
                OnCountDownDone(true);
            }

            // PanelWave turns day 0 into day 1 when the wave enters.
            killedNpcs = 0;
            NpcsToSpawn = 0;
            if (OnWaveEnter != null)
            {
                OnWaveEnter(true);
            }
            int day = GlobalDataBase.Instance.CachedUserData.DayCount;
            Wave wave = waves[Mathf.Clamp(day - 1, 0, waves.Length - 1)];
            NpcsToSpawn = wave.npcCount;
            Debug.Log("Wave of day " + day + ": " + NpcsToSpawn + " NPCs");
            SpawnNpcs(wave);

            while (killedNpcs < NpcsToSpawn)
            {
                yield return null;
            }
            Debug.Log("Wave done");
            if (OnWaveDone != null)
            {
                OnWaveDone(true);
            }

            yield return new WaitForSeconds(waveInterval);
        }
    }

    void SpawnNpcs(Wave wave)
    {
        Transform camTransform = Camera.main.transform;
        for (int i = 0; i < wave.npcCount; i++)
        {
            GameObject npc = Instantiate(wave.npcPrefab);
            npc.transform.position = camTransform.position + camTransform.forward * (spawnDistance + i * spawnSpacing);
            npc.SetActive(true);
        }
    }
}
