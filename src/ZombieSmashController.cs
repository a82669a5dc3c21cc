/*
 * Keeps one car's zombie-hit score as a synced value and shows it on the car's score text. The car
 * registers itself in the manager's static list for as long as it exists. Kills run through
 * CmdKillZombie on the server, and the SyncVar hook refreshes the text.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ZombieSmashController : NetworkBehaviour {

    [SyncVar(hook = "OnZombieHit")]
    public int m_nZombiesHit = 0;

    [HideInInspector]
    public NetworkCarController m_carController;
    [HideInInspector]
    public bool m_bWasInit = false;

	void Awake() {
        NetZombieSmashManager.AddCar(this);
        m_carController = GetComponent<NetworkCarController>();
    }

    void OnDestroy()
    {
        NetZombieSmashManager.RemoveCar(this);
    }

    void Start()
    {
        // If the manager already exists, the car initialises here; otherwise the manager's Start
        // calls Init.
        if(NetZombieSmashManager.s_Instance != null)
        {
            Init();
        }
    }

    public void Init()
    {
        if(m_bWasInit)
        {
            return;
        }
        m_bWasInit = true;
        m_carController.Init();
        m_nZombiesHit = 0;
    }

    public void OnZombieHit(int nZombieHit)
    {
        // The hook assigns the field itself before refreshing the text.
        m_nZombiesHit = nZombieHit;
        UpdateText();
    }

    #region Commands

    [Command]
    public void CmdKillZombie()
    {
        // Calling the hook on the server updates the server's text too, and the changed SyncVar
        // then reaches clients.
        OnZombieHit(m_nZombiesHit + 1);
    }
    #endregion

    public void UpdateText()
    {
        m_carController.m_txtScoreZone.text = m_carController.m_rPlayerName + ": " + m_nZombiesHit;
    }
}
