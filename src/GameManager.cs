using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The level's shared references and settings, and where the run ends.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public static Transform carTransform;
    public static UnityAction<MISSIONOVER> OnDeath;

    public Transform playerCar;
    public GameObject carControls;
    public MiniMapCameraScript miniMap;
    public ZombieSpawner zombieSpawner;
    public Death death;

    [Header("Fuel")]
    public float m_maxInsanity = 100;
    public float m_insanityDepletionTime = 50;

    [HideInInspector]
    public bool isPlayerDead = false;
    [HideInInspector]
    public int startDollars;
    [HideInInspector]
    public int startCoins;

    void Awake()
    {
        Instance = this;
        carTransform = playerCar;

        // Kept so the death screen can show what this run earned.
        startDollars = ProgressData.data.dollars;
        startCoins = ProgressData.data.coins;

        OnDeath += OnPlayerDeath;
    }

    void OnDestroy()
    {
        // OnDeath is static and outlives the level, so the handler leaves with this object.
        OnDeath -= OnPlayerDeath;
    }

    void OnPlayerDeath(MISSIONOVER deathBy)
    {
        // Only the first cause ends the run.
        if (isPlayerDead)
            return;

        isPlayerDead = true;
        death.MissionsOver(deathBy);
    }
}
