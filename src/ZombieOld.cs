/*
 * Self-recycling zombie that first rolls a walk or run speed. It then tries random points on a
 * ring around the target until one lands on Walkable navmesh, appears there facing the target, and
 * chases it every 0.4 s. Going beyond the recycle distance, staying off screen over 5 s, or a hard
 * enough hit sends it back through Init to respawn elsewhere, so the same object is reused. Start
 * takes GameManager.carTransform when no target is set.
 */
using UnityEngine;
using System.Collections;

public class ZombieOld : MonoBehaviour
{
    /// <summary>
    /// Walk speed 8 animates at 2, and run speed 14 also at 2.
    /// </summary>
    private const float MOVESPEED_TO_ANIMSPEED_DIVIDER_WALK = 4f;
    private const float MOVESPEED_TO_ANIMSPEED_DIVIDER_RUN = 7f;

    public enum ZombieState
    {
        Random = 0,
        Walking = 1,
        Running = 2
    }

    [Header("State and Speed Parameters")]
    public ZombieState zombieState = ZombieState.Walking;
    [Range(1, 30)]
    public int minSpeedWalk = 2;
    [Range(1, 30)]
    public int maxSpeedWalk = 8;
    [Range(1, 30)]
    public int minSpeedRun = 10;
    [Range(1, 30)]
    public int maxSpeedRun = 20;

    [Header("Spawning Control Parameters")]
    public bool useFogAsMinDistance = true;
    public int spawningMinDistance = 80;
    public int spawningPadding = 10;
    public int extraDistToRecycle = 20;

    public Transform target;

    [Header("Death")]
    public GameObject deathParticleEffect;

    private Transform tr;
    private NavMeshAgent navAgent;
    private Animator anim;
    private float maxDistSquared;
    private SkinnedMeshRenderer skinnedMeshRenderer;
    private CapsuleCollider capsuleCollider;
    private int areaMask;

    void Awake()
    {
        tr = transform;
        navAgent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        skinnedMeshRenderer = tr.FindChild("ZombieSkin").GetComponent<SkinnedMeshRenderer>();
        capsuleCollider = GetComponent<CapsuleCollider>();
        if (useFogAsMinDistance)
            spawningMinDistance = (int)(RenderSettings.fogEndDistance + 1);
        // The defaults 80, 10 and 20 give a recycle radius of 110, stored as 12100.
        maxDistSquared = Mathf.Pow((spawningMinDistance + spawningPadding + extraDistToRecycle), 2); //Cachce since it is heavy operation
        // Holds the area index; GetRandomPosition shifts it into a one-bit mask.
        areaMask = NavMesh.GetAreaFromName("Walkable");
    }

    void Start()
    {
        if (target == null)
            target = GameManager.carTransform;

        Init();
    }

    void Init()
    {
        StartCoroutine(InitCoroutine());
    }

    IEnumerator InitCoroutine()
    {
        ZombieState zs = zombieState;
        if (zs == ZombieState.Random)
        {
            // Values 1 to 4 out of 1 to 10 give a 40% chance of walking.
            zs = (Random.Range(1, 11) <= 4) ? ZombieState.Walking : ZombieState.Running;
        }

        int speed = 1;
        if (zs == ZombieState.Walking)
        {
            speed = Random.Range(minSpeedWalk, maxSpeedWalk + 1);
            anim.speed = speed / MOVESPEED_TO_ANIMSPEED_DIVIDER_WALK;
            anim.SetTrigger("TriggerWalk");
        }
        else if (zs == ZombieState.Running)
        {
            speed = Random.Range(minSpeedRun, maxSpeedRun + 1);
            anim.speed = speed / MOVESPEED_TO_ANIMSPEED_DIVIDER_RUN;
            anim.SetTrigger("TriggerRun");
        }
        navAgent.speed = speed;

        Vector3 startPosition;
        // The zombie does not move until a sample succeeds, retrying every 0.25 s.
        while (!GetRandomPosition(out startPosition))
        {
            yield return new WaitForSeconds(0.25f);
        }
        tr.position = startPosition;
        tr.rotation = Quaternion.LookRotation(target.position - tr.position);
        // Only the yaw is kept so the zombie stands upright whatever the target's height.
        tr.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        skinnedMeshRenderer.enabled = true;
        capsuleCollider.enabled = true;

        StartCoroutine(FollowPlayerCoroutine());
    }

    bool GetRandomPosition(out Vector3 result)
    {
        // Float ranges give a ring 80 to 90 units out; a distance of 85 at angle π/2 gives offset
        // (0, 0, 85).
        float randDist = Random.Range(spawningMinDistance, spawningMinDistance + spawningPadding); //We leave some padding
        float randAngle = Random.Range(0, 2 * Mathf.PI);
        float xPos = randDist * Mathf.Cos(randAngle);
        float zPos = randDist * Mathf.Sin(randAngle);
        Vector3 rndPosXZ = target.position + new Vector3(xPos, 0, zPos);
        NavMeshHit hit;
        // The sample radius of 1 is taken at the target's height, so points far above or below the
        // navmesh fail and are retried.
        if (NavMesh.SamplePosition(rndPosXZ, out hit, 1.0f, 1 << areaMask))
        {
            result = hit.position;
            return true;
        }
        else
        {
            result = Vector3.zero;
            return false;
        }
    }

    IEnumerator FollowPlayerCoroutine()
    {
        // Re-enabled on every cycle because Die turns the agent off.
        navAgent.enabled = true;

        float pauseTime = 0.4f;
        float outOfScreenTime = 0.0f;
        while (true)
        {
            // Each pass waits first, so the chase begins 0.4 s after appearing.
            yield return new WaitForSeconds(pauseTime);

            // move to player
            if (Vector3.SqrMagnitude(target.position - tr.position) < maxDistSquared)
            {
                navAgent.SetDestination(target.position);
            }
            else //Remove and reinstantiate when far away from player
            {
                // Init starts a fresh spawn coroutine, and yield break ends this loop so only one
                // chase runs.
                Init();
                yield break;
            }

            if (skinnedMeshRenderer.isVisible)
                outOfScreenTime = 0.0f;
            else
            {
                // Counted in 0.4 s steps, so about 13 unseen steps pass the 5 s limit.
                outOfScreenTime += pauseTime;
                if (outOfScreenTime > 5.0f)
                {
                    Init(); // recycle
                    yield break;
                }
            }
        }
    }

    void OnCollisionEnter(Collision c)
    {
        // A 1000 kg body at relative speed 20 gives 20000, over the limit.
        if (c.relativeVelocity.magnitude * c.rigidbody.mass > 15000.0f)
            Die(true);
    }

    void Die(bool showDeathEffect)
    {
        // Ends the current chase before Init starts a new one, so two loops never run together.
        StopAllCoroutines();
        navAgent.enabled = false;
        skinnedMeshRenderer.enabled = false;
        capsuleCollider.enabled = false;
        if (showDeathEffect)
        {
            GameObject o = Instantiate(deathParticleEffect, tr.position + Vector3.up * 1.5f, tr.rotation);
            Destroy(o, 2.0f);
        }
        Init(); // Recycle
    }
}
