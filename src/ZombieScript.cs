/*
 * Ragdoll zombie that caches each body part's collider in Awake and chases the target every 0.25 s
 * at a random speed. The first touch by a collider tagged PlayerCollider removes the root
 * rigidbody, collider, agent and animator and hands the parts to physics. After 4 s the parts
 * become triggers and fall through, and the object is destroyed 2 s later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// bodyCollider is filled from bodyPart in Awake, so each bodyPart needs a Collider.
/// </summary>
[System.Serializable]
public class ZombieBodyPart
{
    public Rigidbody bodyPart;
    [HideInInspector]
    public Collider bodyCollider;
    public Transform pivot;
}

public class ZombieScript : MonoBehaviour
{
    private const float MOVESPEED_TO_ANIMSPEED_DIVIDER = 2f;

    public Transform target;

    private float moveSpeed;

    public Animator zombieAnimator;

    public ZombieBodyPart[] zombieBodyPart;

    private NavMeshAgent navAgent;
    private Animator anim;
    private bool isEnemyAlive = true;

    void Awake()
    {
        navAgent = GetComponent<NavMeshAgent>();
        anim = GetComponentInChildren<Animator>();

        // The float range gives speeds 1 to 8; speed 6 animates at 3.
        moveSpeed = Random.Range(1.0f, 8.0f);
        navAgent.speed = moveSpeed;
        anim.speed = moveSpeed / MOVESPEED_TO_ANIMSPEED_DIVIDER;

        foreach(ZombieBodyPart z in zombieBodyPart)
        {
            z.bodyCollider = z.bodyPart.GetComponent<Collider>();
        }
    }

    void Start()
    {
        if (target == null)
            target = GameManager.carTransform;
      
        StartCoroutine(FollowPlayerCoroutine());
    }

    IEnumerator FollowPlayerCoroutine()
    {
        // KillZombie clears isEnemyAlive, so the loop exits at its next check instead of using the
        // destroyed agent.
        while (isEnemyAlive)
        {
            navAgent.SetDestination(target.position);

            yield return new WaitForSeconds(0.25f);
        }
    }

    void OnCollisionEnter(Collision other)
    {
        if (!isEnemyAlive)
            return;

        if (other.collider.tag == "PlayerCollider")
        {
            KillZombie();
        }
    }

    void KillZombie()
    {
        isEnemyAlive = false;

    
        //disable all components to allow rag doll effect

        Destroy(GetComponent<Rigidbody>());
        Destroy(GetComponent<Collider>());
        Destroy(GetComponent<NavMeshAgent>());
        Destroy(zombieAnimator);

        foreach(ZombieBodyPart z in zombieBodyPart)
        {
            z.bodyPart.transform.parent = transform;
            z.bodyCollider.isTrigger = false;
            // Solid colliders and non-kinematic bodies let gravity and collisions move the parts,
            // and WakeUp applies this at once.
            z.bodyPart.isKinematic = false;
            z.bodyPart.WakeUp();
        }

        StartCoroutine(SinkEnemyToGround());
    }

    IEnumerator SinkEnemyToGround()
    {
        yield return new WaitForSeconds(4.0f);

        foreach (ZombieBodyPart z in zombieBodyPart)
        {
            // As triggers the parts stop resting on the ground and sink under gravity.
            z.bodyCollider.isTrigger = true;
        }

        yield return new WaitForSeconds(2.0f);   

        Destroy(gameObject);
    }
}
