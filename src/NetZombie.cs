/*
 * Runs a networked zombie: the server places it, picks its movement speed, steers its NavMeshAgent
 * toward a target and kills it on collision, and the clients mirror these changes. Each server
 * step ends in a ClientRpc that calls a local setter, so clients change visibility and animation
 * the same way the server does. The isAlive flag is only written on the server, by StartAt and
 * OnCollisionEnter, and it guards both death handling and target following. StartAt has to run
 * before FollowPlayerCoroutine, because the loop exits at once while isAlive is false.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class NetZombie : NetworkBehaviour
{
    /// <summary>
    /// Random is resolved to Walking or Running on every call to SetZombieSpeed.
    /// </summary>
    public enum ZombieState
    {
        Random = 0,
        Walking = 1,
        Running = 2
    };

    /// <summary>
    /// These divide the movement speed to get the Animator playback speed, e.g. a walk speed of 6
    /// gives 6 / 4 = 1.5 and a run speed of 14 gives 14 / 7 = 2.
    /// </summary>
    private const float MOVESPEED_TO_ANIMSPEED_DIVIDER_WALK = 4f;
    private const float MOVESPEED_TO_ANIMSPEED_DIVIDER_RUN = 7f;

    [HideInInspector]
    public Transform target = null;

    [Header("State and Speed Parameters")]
    public GameObject zombieSkin = null;

    public ZombieState zombieState = ZombieState.Random;
    [Range(1, 30)]
    public int minSpeedWalk = 2;
    [Range(1, 30)]
    public int maxSpeedWalk = 8;
    [Range(1, 30)]
    public int minSpeedRun = 10;
    [Range(1, 30)]
    public int maxSpeedRun = 20;

    private NavMeshAgent navAgent = null;
    private Animator anim = null;
    private SkinnedMeshRenderer meshRenderer = null;
    private CapsuleCollider capsuleCollider = null;

    /// <summary>
    /// Only changed on the server, so on clients it keeps its default.
    /// </summary>
    private bool isAlive = false;

    #region Initialisation
    private void Awake()
    {
        this.capsuleCollider = this.GetComponent<CapsuleCollider>();
        this.navAgent = this.GetComponent<NavMeshAgent>();
        this.anim = this.GetComponent<Animator>();
        this.meshRenderer = this.GetComponentInChildren<SkinnedMeshRenderer>();
    }
    #endregion

    #region Client synced function
    /// <summary>
    /// Switches off the whole GameObject and also the skin and collider, so a later
    /// RpcSetAlive(true) alone brings the object back without its visual.
    /// </summary>
    [ClientRpc]
    public void RpcHide()
    {
        this.LocalSetAlive(false);
        this.LocalSetVisual(false);
    }

    [ClientRpc]
    public void RpcSetAlive(bool isAlive)
    {
        this.LocalSetAlive(isAlive);
    }

    [ClientRpc]
    public void RpcSetVisual(bool isAlive)
    {
        this.LocalSetVisual(isAlive);
    }

    /// <summary>
    /// Repeats the server's animation settings on each client using the same divisor formula.
    /// </summary>
    [ClientRpc]
    public void RpcSetAnimSpeed(float speed, bool isZombieRunning)
    {
        if (!isZombieRunning)
        {
            this.anim.speed = speed / MOVESPEED_TO_ANIMSPEED_DIVIDER_WALK;
            this.anim.SetTrigger("TriggerWalk");
        }
        else
        {
            this.anim.speed = speed / MOVESPEED_TO_ANIMSPEED_DIVIDER_RUN;
            this.anim.SetTrigger("TriggerRun");
        }
    }
    #endregion

    #region Server synced function
    [Command]
    public void CmdDie(float speed)
    {
        // Stops a second death on the same zombie from hiding it and playing the effect again.
        if (!this.isAlive)
        {
            return;
        }

        this.RpcHide();

        // Play Death FX
        Vector3 position = this.transform.position + new Vector3(0, 1.5f, 0);
        Quaternion rotation = this.transform.rotation;
        NetZombieSmashManager.PlayDeathFXAt(position, rotation, speed);
    }

    [ServerCallback]
    private void OnCollisionEnter(Collision collision)
    {
        if (!NetworkServer.active)
        {
            return;
        }

        if (!this.isAlive)
        {
            return;
        }

        // Die
        this.CmdDie(0f);

        // Adding score to the player scoreboard for killing the zombie, when a player's car hit it
        ZombieSmashController smasher = collision.gameObject.GetComponentInParent<ZombieSmashController>();
        if (smasher != null)
        {
            smasher.CmdKillZombie();
        }

        // Cleared last so that later collisions return early.
        this.isAlive = false;
    }
    #endregion

    #region Server Behaviours
    [Server]
    public void StartAt(Vector3 position, Transform target)
    {
        this.target = target;
        this.isAlive = true;
        this.transform.position = position;
        this.transform.rotation = Quaternion.identity;

        // Display the visual of the Zombie
        this.RpcSetAlive(true);
    }

    [Server]
    private IEnumerator DelayedMeshEnabled()
    {
        yield return new WaitForSeconds(0.2f);
        this.RpcSetVisual(true);
    }

    [Server]
    public void SetZombieSpeed()
    {
        ZombieState currentState = this.zombieState;
        if (currentState == ZombieState.Random)
        {
            // Gives 1 to 10, so values 1 to 4 (40%) walk and values 5 to 10 (60%) run.
            int randCond = Random.Range(1, 11);
            currentState = randCond <= 4 ? ZombieState.Walking : ZombieState.Running;
        }

        int zombieSpeed = 1;
        if (currentState == ZombieState.Walking)
        {
            zombieSpeed = Random.Range(this.minSpeedWalk, this.maxSpeedWalk + 1);
            // The integer speed is divided by a float constant, so the result keeps its fraction,
            // e.g. 5 / 4 = 1.25.
            this.anim.speed = zombieSpeed / MOVESPEED_TO_ANIMSPEED_DIVIDER_WALK;
            this.anim.SetTrigger("TriggerWalk");
        }
        else if (currentState == ZombieState.Running)
        {
            zombieSpeed = Random.Range(this.minSpeedRun, this.maxSpeedRun + 1);
            this.anim.speed = zombieSpeed / MOVESPEED_TO_ANIMSPEED_DIVIDER_RUN;
            this.anim.SetTrigger("TriggerRun");
        }

        // The server sets the agent speed and its own animation, then forwards the same speed to
        // clients.
        this.navAgent.speed = zombieSpeed;

        this.RpcSetAnimSpeed(zombieSpeed, (currentState == ZombieState.Running));
    }

    [Server]
    public IEnumerator FollowPlayerCoroutine()
    {
        while (this.isAlive && this.target != null)
        {
            this.navAgent.SetDestination(this.target.position);
            yield return new WaitForSeconds(0.4f);
        }
    }
    #endregion

    #region local version
    public void LocalSetAlive(bool isAlive)
    {
        this.gameObject.SetActive(isAlive);
    }

    public void LocalSetVisual(bool isAlive)
    {
        this.zombieSkin.SetActive(isAlive);
        this.capsuleCollider.enabled = isAlive;
    }
    #endregion
}
