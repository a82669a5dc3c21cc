/*
 * Runs one networked zombie-smash round. The server spawns pooled zombies near randomly chosen
 * registered cars, counts down a 20-second timer, and then tells every client to show a scoreboard
 * ranked by hits. Cars add and remove themselves through the static AddCar and RemoveCar methods,
 * so they can register before or after this manager starts. Death effects go through the static
 * PlayDeathFXAt delegate to a command, then to a ClientRpc that plays a pooled effect on each
 * client. The spawn loop runs only while m_bGameActive is true, and Timer sets that flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Linq;

public class NetZombieSmashManager : NetworkBehaviour {

    [Header ("Spawning")]
    public int maxZombies = 20;
    public const float MIN_SPAWN = 5;
    public const float MAX_SPAWN = 10;
    /// <summary>
    /// Static, so cars can register from their own Awake even before any manager instance exists.
    /// </summary>
    private static List<ZombieSmashController> m_arrCars = new List<ZombieSmashController> ();
    /// <summary>
    /// Set in Awake; a car checks it in its Start to decide whether to initialise itself.
    /// </summary>
    public static NetZombieSmashManager s_Instance = null;
    public bool generateAtStart;
    public Transform m_trZombies;
    public Transform m_trSpawnArea;
    public GameObject m_objSpawnPrefab;
    public GameObject zombieDeathFX;
    private List<NetZombie> zombiePool;
    private List<ZombieDeathFX> deathFX;
    private int deathFXindex;

    [Header ("Scores")]
    public Font m_uiScoreFont;
    public GameObject m_uiScoreZone;
    public Text m_uiTime;

    [Header ("GameOver")]
    public GameObject m_uiPlayerPrefab;
    public GameObject m_uiContent;
    public GameObject m_uiGameOver;
    public GameObject m_uiMainPanel;

    public static UnityAction<Vector3, Quaternion, float> PlayDeathFXAt;

    [SyncVar]
    [HideInInspector]
    public bool m_bGameActive = false;

    public static void AddCar(ZombieSmashController controller)
    {
        m_arrCars.Add(controller);
    }

    public static void RemoveCar(ZombieSmashController controller)
    {
        m_arrCars.Remove(controller);
    }

    void Awake()
    {
        s_Instance = this;
    }

    void Start()
    {
        // Lets other code request a death effect without holding a reference to this manager.
        PlayDeathFXAt = CmdPlayZombieDeathFXAt;
        // Only the capacity is set; the list starts with one effect, and GetDeathFX adds more when
        // the next slot is busy.
        deathFX = new List<ZombieDeathFX>(maxZombies/2);
        ZombieDeathFX fx = Instantiate(zombieDeathFX).GetComponent<ZombieDeathFX>();
        deathFX.Add(fx);
        fx.gameObject.SetActive(false);
        // The pool and both coroutines exist only on the server, so zombiePool stays null on
        // clients.
        if (isServer)
        {
            zombiePool = new List<NetZombie>(maxZombies);
            StartCoroutine(SpawnObject());
            StartCoroutine(Timer());
        }

        // Initialises cars that registered before this manager started; Init ignores repeat calls.
        for(int i = 0; i < m_arrCars.Count; ++i)
        {
            m_arrCars[i].Init();
        }
    }

    public override void OnStartClient()
    {
        base.OnStartClient();
        ClientScene.RegisterPrefab(m_objSpawnPrefab);
    }

    [Server]
    public IEnumerator SpawnObject()
    {
        yield return new WaitForSeconds(1.5f);
        if (generateAtStart)
        {
            for (int i = 0; i < maxZombies; ++i)
            {
                // Pre-spawns maxZombies zombies and hides them, so later spawns can reuse them
                // through GetZombie.
                CreateZombie().RpcHide();
            }
        }
        yield return new WaitForSeconds(1.5f);
        while (m_bGameActive)
        {
            // Picks a point in the cube from -1 to 1 and halves it to the range -0.5 to 0.5 in the
            // spawn area's local space; for example, (1, -1, 0) becomes local (0.5, -0.5, 0).
            Vector3 pos = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
            pos = m_trSpawnArea.TransformPoint(pos * .5f);
            int carIndex = Random.Range(0, m_arrCars.Count);
            NetZombie zombie = GetZombie();
            zombie.StartAt(pos, m_arrCars[carIndex].transform);
            // The zombie is placed first and made visible 0.2 s later.
            yield return new WaitForSeconds(.2f);
            zombie.RpcSetVisual(true);
            zombie.StartCoroutine(zombie.FollowPlayerCoroutine());
            yield return new WaitForSeconds(Random.Range(MIN_SPAWN, MAX_SPAWN));
        }
    }

    [Server]
    public IEnumerator Timer()
    {
        m_bGameActive = true;
        // Round length in seconds; clients get the remaining time once per second.
        int time = 20;

        RpcUpdateTime(time);
        while(time > 0)
        {
            yield return new WaitForSeconds(1);
            time --;
            RpcUpdateTime(time);
        }
        // Clearing the flag ends SpawnObject's loop at its next check.
        m_bGameActive = false;

        RpcShowGameOver();
    }

    [Server]
    private NetZombie GetZombie()
    {
        // Reuses the first inactive zombie; only when none is inactive does the pool grow.
        for (int i = 0; i < zombiePool.Count; ++i)
        {
            if (!zombiePool[i].gameObject.activeInHierarchy)
            {
                return zombiePool[i];
            }
        }
        return CreateZombie();
    }

    [Server]
    private NetZombie CreateZombie()
    {
        NetZombie zombie = Instantiate(m_objSpawnPrefab).GetComponent<NetZombie>();
        zombiePool.Add(zombie);
        zombie.transform.SetParent(m_trZombies, false);
        // Spawning works on clients because OnStartClient registers the same prefab.
        NetworkServer.Spawn(zombie.gameObject);
        zombie.SetZombieSpeed();
        return zombie;
    }

    #region Commands

    [Command]
    private void CmdPlayZombieDeathFXAt(Vector3 position, Quaternion rotation, float speed)
    {
        RpcPlayZombieDeathFXAt(position, rotation, speed);
    }

    #endregion

    #region ClientRpc

    [ClientRpc]
    private void RpcPlayZombieDeathFXAt(Vector3 position, Quaternion rotation, float speed)
    {
        GetDeathFX().PlayAt(position, rotation, speed);
    }

    [ClientRpc]
    private void RpcUpdateTime(int time)
    {
        // For example, 75 shows "Time: 1:15", and 5 shows "Time: 0:05".
        int seconds = time % 60;
        int minutes = time / 60;
        m_uiTime.text = "Time: " + minutes + ":" + seconds.ToString("00");
    }

    [ClientRpc]
    private void RpcShowGameOver()
    {
        m_uiGameOver.SetActive(true);
        m_uiMainPanel.SetActive(false);

        int position = 0;
        // Highest hit count first; each row is named by its rank, so GameObject.Find can reach its
        // "Player" and "Score" children by path.
        foreach (ZombieSmashController player in m_arrCars.OrderByDescending(x => x.m_nZombiesHit))
        {
            GameObject row = Instantiate(m_uiPlayerPrefab);
            row.transform.SetParent(m_uiContent.transform, false);

            row.name = "Player" + position;

            GameObject pChild = GameObject.Find(row.name + "/Player");
            if (pChild != null)
            {
                pChild.GetComponent<Text>().text = player.m_carController.m_rPlayerName;
            }
            pChild = GameObject.Find(row.name + "/Score");
            if (pChild != null)
            {
               pChild.GetComponent<Text>().text = player.m_nZombiesHit.ToString();
            }
            position ++;
        }
    }
    #endregion

    private ZombieDeathFX GetDeathFX()
    {
        // Steps round-robin through the pool. If the next slot is still active, a new effect is
        // appended instead; for example, with one effect the index goes 0 → 1 → wraps to 0.
        deathFXindex ++;
        if(deathFX.Count <= deathFXindex)
        {
            deathFXindex = 0;
        }

        if(!deathFX[deathFXindex].gameObject.activeInHierarchy)
        {
            return deathFX[deathFXindex];
        }

        ZombieDeathFX fx = Instantiate(zombieDeathFX).GetComponent<ZombieDeathFX>();
        deathFX.Add(fx);

        return fx;
    }
}
