using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Keeps zombies around the car from a reused pool, spawns mission zombies in an area, counts kills
/// and plays pooled death effects.
/// </summary>
public class ZombieSpawner : MonoBehaviour
{
    public static UnityAction ZombieKilled;
    public static UnityAction<Vector3, Quaternion, float> PlayDeathFXAt;
    public static int activeZombies;

    [Header("Zombies")]
    public GameObject zombiePrefab;
    public int maxZombies = 15;
    public float minSpawnDistance = 30.0f;
    public float maxSpawnDistance = 60.0f;
    public float recycleDistance = 100.0f;
    public float recycleTimeout = 3.0f;

    [Header("Death effect")]
    public GameObject deathFXPrefab;
    public int deathFXCount = 5;

    [HideInInspector]
    public int zombiesKilled = 0;

    Transform target;
    bool carInsideGarage = false;
    List<Zombie> zombies = new List<Zombie>();
    ZombieDeathFX[] deathFX;
    int nextDeathFX = 0;

    void Awake()
    {
        // Statics outlive the scene, so the count starts again with each level.
        activeZombies = 0;
        // Counts first, so the other listeners already read this kill in zombiesKilled.
        ZombieKilled = (UnityAction)OnZombieKilled + ZombieKilled;
        PlayDeathFXAt = OnPlayDeathFX;
        GarageManager.OnInsideGarage += OnInsideGarage;
    }

    void Start()
    {
        target = GameManager.carTransform;

        deathFX = new ZombieDeathFX[deathFXCount];
        for (int i = 0; i < deathFXCount; i++)
        {
            deathFX[i] = Instantiate(deathFXPrefab, transform).GetComponent<ZombieDeathFX>();
            deathFX[i].gameObject.SetActive(false);
        }
    }

    void Update()
    {
        // Starts one zombie a frame until the car has its number again.
        if (GameManager.Instance.isPlayerDead || carInsideGarage || activeZombies >= maxZombies)
            return;

        Vector3 offset = Quaternion.Euler(0.0f, Random.Range(0.0f, 360.0f), 0.0f) * Vector3.forward * Random.Range(minSpawnDistance, maxSpawnDistance);
        GetZombie(false).StartAt(target.position + offset);
    }

    public void MissionZombiesSpawn(Transform area, int count)
    {
        for (int i = 0; i < count; i++)
        {
            Zombie zombie = GetZombie(true);
            // Marked before it starts, so it is not counted in activeZombies.
            zombie.SetMissionZombie();
            zombie.StartAt(zombie.GetValidRandomPoint(area), area);
        }
    }

    public void RemoveMissionZombies(int count)
    {
        for (int i = 0; i < zombies.Count && count > 0; i++)
        {
            if (zombies[i].isMissionZombie && zombies[i].SetAlive(false))
                count--;
        }
    }

    /// <summary>
    /// A resting zombie of the kind asked for, or a new one; mission zombies stay mission zombies.
    /// </summary>
    Zombie GetZombie(bool missionZombie)
    {
        foreach (Zombie pooled in zombies)
        {
            if (!pooled.gameObject.activeSelf && pooled.isMissionZombie == missionZombie)
                return pooled;
        }

        Zombie zombie = Instantiate(zombiePrefab, transform).GetComponent<Zombie>();
        zombie.gameObject.SetActive(false);
        zombie.target = target;
        zombie.SetRecycleParameters(recycleDistance, recycleTimeout);
        GarageManager.OnInsideGarage += zombie.OnInsideGarage;
        zombies.Add(zombie);
        return zombie;
    }

    void OnDestroy()
    {
        // The events are static and outlive the level, so this level's handlers leave with it.
        ZombieKilled -= OnZombieKilled;
        GarageManager.OnInsideGarage -= OnInsideGarage;
        foreach (Zombie zombie in zombies)
            GarageManager.OnInsideGarage -= zombie.OnInsideGarage;
    }

    void OnZombieKilled()
    {
        zombiesKilled++;
    }

    void OnPlayDeathFX(Vector3 position, Quaternion rotation, float speed)
    {
        deathFX[nextDeathFX].PlayAt(position, rotation, speed);
        nextDeathFX = (nextDeathFX + 1) % deathFX.Length;
    }

    void OnInsideGarage(bool bInsideGarage)
    {
        carInsideGarage = bInsideGarage;
    }
}
