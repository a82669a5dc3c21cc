/*
 * Drives a reusable zombie. StartAt places and revives a hidden instance, scales it in, and starts
 * coroutines that either chase the target or wander an area while playing noises. Distance, time
 * off screen, damage, a hard player hit, the garage or a game-over hide it again. SetAlive
 * switches the object on and off and keeps the spawner's shared activeZombies count for
 * non-mission zombies. Awake subscribes to the static GameManager.OnDeath and OnDestroy
 * unsubscribes. Die reports kills to the mission and spawner delegates.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class Zombie : MonoBehaviour
{
	#region variables
	/// <summary>
	/// Animator speed is navigation speed divided by these: a walker at speed 6 animates at 2, a
	/// runner at 15 at 3.
	/// </summary>
	private const float MOVESPEED_TO_ANIMSPEED_DIVIDER_WALK = 3f;
	private const float MOVESPEED_TO_ANIMSPEED_DIVIDER_RUN = 5f;

	/// <summary>
	/// Random is resolved by SetZombieSpeed into Walking or Running before any speed is applied.
	/// </summary>
	public enum ZombieState
	{
		Random = 0,
		Walking = 1,
		Running = 2
	}

	[HideInInspector]
	public Transform target;
	public Transform marker;
    [Header("State and Speed Parameters")]
    public ZombieState zombieState = ZombieState.Random;
	[Range( 1, 20 )] 
	public int zombieFullHealth	   = 9;
	[Range( 1, 30 )]
	public int minSpeedWalk		   = 2;
	[Range( 1, 30 )]
	public int maxSpeedWalk		   = 8;
	[Range( 1, 30 )]
	public int minSpeedRun		   = 10;
	[Range( 1, 30 )]
	public int maxSpeedRun		   = 20;

	[Header("Sounds")]
	public AudioClip[]			   soundZombieNoise;
	[Header("Misc")]
	public GameObject		   	   minimapMarker;
	public ParticleSystem 		   psBloodSplatter;

	private NavMeshAgent		   navAgent;
	private Animator			   anim;
	private SkinnedMeshRenderer    meshRenderer;
	private Material			   zombieMaterial;
	private CapsuleCollider		   capsuleCollider;
	
	private bool				   isMovingToPlayer			 = false;
	private bool			   	   isAlive 					 = false;
	private Transform 			   wanderArea;
	private float			   	   timeSinceLastSeen		 = 0.0f;
	private AudioSource			   audioSource;
	private int					   maskFloor				 = 0; // bitmask for layer "Floor"
	private int					   spawningArea				 = 0; //bitmask for navmesh area "Walkable"

	/// <summary>
	/// Compared with squared distances to skip a square root; 2000 is about 44.7 units and 10000 is
	/// 100 units.
	/// </summary>
	public float   			   	   squaredChaseDistance 	 = 2000.0f;
	private float  			   	   squaredMaxDistance	     = 10000.0f;
	/// <summary>
	/// Seconds of off-screen time, counted in 0.2 s steps by FollowPlayerCoroutine, before the
	/// zombie is hidden.
	/// </summary>
	private float  			   	   timeout 					 = 3.0f;
	/// <summary>
	/// Set to zombieFullHealth on revival and to 0 on hiding; Damage subtracts from it.
	/// </summary>
	private int				   	   zombieHealth 			 = 10;
	/// <summary>
	/// Captured once, so every spawn scale-in grows towards the same size.
	/// </summary>
	private Vector3			   	   origScale;
	[HideInInspector]
	public bool					   isMissionZombie			 = false;
	#endregion variables

	#region main

	private void Awake()
	{
		navAgent 	    = GetComponent<NavMeshAgent> ();
		anim 		    = GetComponent<Animator> ();
		meshRenderer    = GetComponentInChildren<SkinnedMeshRenderer> ();
		audioSource     = GetComponent<AudioSource> ();
		zombieMaterial  = meshRenderer.material;
		capsuleCollider = GetComponent<CapsuleCollider> ();
		// NameToLayer gives an index and the shift makes a one-bit mask; layer 9 becomes 512.
		maskFloor       = 1 << LayerMask.NameToLayer ("Floor");
		spawningArea    = 1 << NavMesh.GetAreaFromName ("Walkable");
		
		GameObject wA = GameObject.FindGameObjectWithTag("WanderArea");
		if(wA != null) {
			wanderArea = wA.transform;
		}
        
        // Subscribes for the object lifetime; OnDestroy unsubscribes.
        GameManager.OnDeath += OnDeath;
        // Must follow the anim lookup, since SetZombieSpeed sets animator speed and triggers.
        SetZombieSpeed (zombieState);
        marker.gameObject.SetActive(false);
        
        // The component starts disabled; ShowMarker turns it on and Die turns it off.
        this.enabled    = false;
        origScale = transform.localScale;
    }

	public void ShowMarker(bool bShow) {
        this.enabled = bShow;
		marker.gameObject.SetActive(bShow);
	}

	/// <summary>
	/// Call before StartAt. Once isMissionZombie is set, SetAlive no longer touches activeZombies,
	/// so a zombie revived before this call is never subtracted.
	/// </summary>
	public void SetMissionZombie() {
		ShowMarker(true);
        isMissionZombie = true;
        minimapMarker.SetActive(true);
	}

    public void SetZombieSpeed(ZombieState newZombieState)
    {
        // Random.Range(1, 11) gives 1 to 10, so 1 to 3 picks Walking: a 30% chance.
        if (newZombieState == ZombieState.Random)
            newZombieState = (Random.Range(1, 11) <= 3) ? ZombieState.Walking : ZombieState.Running;

        int speed = 1;
        if (newZombieState == ZombieState.Walking)
        {
            // The int overload excludes the upper bound, hence the +1; defaults give walk speeds 2
            // to 8 inclusive.
            speed      = Random.Range(minSpeedWalk, maxSpeedWalk + 1);
            anim.speed = speed / MOVESPEED_TO_ANIMSPEED_DIVIDER_WALK;
            // Clearing the opposite trigger stops a pending transition from the previous state
            // firing after this one.
            anim.ResetTrigger("TriggerRun");
            anim.SetTrigger ("TriggerWalk");
        }
        else if (newZombieState == ZombieState.Running)
        {
            speed      = Random.Range(minSpeedRun, maxSpeedRun + 1);
            anim.speed = speed / MOVESPEED_TO_ANIMSPEED_DIVIDER_RUN;
            anim.ResetTrigger("TriggerWalk");
            anim.SetTrigger ("TriggerRun");
        }
        navAgent.speed = speed;
    }
	
    public void SetRecycleParameters(float maxDistance, float timeout)
    {
        // Squared to match the SqrMagnitude checks; maxDistance 100 gives 10000. The timeout
        // parameter shadows the field, hence this.
        this.squaredMaxDistance = Mathf.Pow(maxDistance, 2);
        this.timeout = timeout;
    }
    
    // Set the zombie up at desired location
    public void StartAt(Vector3 position, Transform wanderArea = null)    
    {
    	if (target != null)
    	{
	        transform.position = position;
	        transform.rotation = Quaternion.identity;
	        
	        // Collider, slice value and health are reset here because a hidden zombie is brought
	        // back through this same path.
	        capsuleCollider.enabled = true;
	        zombieMaterial.SetFloat("_SliceAmount", 0);
	        // The GameObject must be active before the coroutines below are started.
	        SetAlive(true);
	        
	        // A fresh spawn always walks; the speed is re-rolled from Random once the target comes
	        // within chase range.
	        zombieState = ZombieState.Walking;
	        SetZombieSpeed(zombieState);

			StartCoroutine(StartZombieSpawnEffect());
			
			// The parameter shadows the field. With no area the zombie chases, and its idle
			// wandering uses the tagged area found in Awake.
			if (wanderArea == null)
				StartCoroutine(FollowPlayerCoroutine());
			else
				StartCoroutine(WanderArea(wanderArea));
				
	        // Its loop runs while isMovingToPlayer is true, which FollowPlayerCoroutine sets
	        // before its first yield.
	        StartCoroutine(RandomNoiseCoroutine());
        }
    }
	
	IEnumerator StartZombieSpawnEffect()
	{
		float t = 0.0f;
		float fadeInTime = 0.25f;
		while(t < fadeInTime) {
			t += Time.deltaTime;
			// The scale grows linearly over 0.25 s; at t = 0.1 it is 40% of origScale.
			transform.localScale = origScale * ( t / fadeInTime);
			yield return new WaitForEndOfFrame();
		}
		// The last loop step can push t past 0.25 and overshoot, so the exact scale is set here.
		transform.localScale = origScale ;
	}
	
	public void GoToLocation(Vector3 position)
    {
        navAgent.SetDestination (position);
    }
    
	/// <summary>
	/// Returns true only when the state actually changes. Die relies on this so repeated kills fire
	/// effects and counters once.
	/// </summary>
	public bool SetAlive(bool isAlive)
	{
		if (isAlive != this.isAlive) 
		{
			if (isMissionZombie == false) {
				if (isAlive) {
					ZombieSpawner.activeZombies++;
					timeSinceLastSeen = 0.0f;
				}
				else {
					ZombieSpawner.activeZombies--;
				}
			}

			// Deactivating the GameObject also stops every coroutine running on it.
			gameObject.SetActive (isAlive);
			if (isAlive) {
				zombieHealth = zombieFullHealth;
			}
			else {
				zombieHealth = 0;
			}

			this.isAlive = isAlive;

			return true;
		}
		return false;
	}

	/// <summary>
	/// With full health 9, three hits of 4 go 9, 5, 1, -3 and kill on the third. speed only feeds
	/// Die's effect.
	/// </summary>
	public void Damage(int damageAmount, float speed = 0)
    {
        zombieHealth -= damageAmount;
		if(psBloodSplatter.isPlaying == false) { psBloodSplatter.Play(); }
        if(zombieHealth <= 0)
        {
            Die(speed);
        }
    }

    public void Die(float speed = 0)
    {
		if(SetAlive(false))
		{
			// The effect appears 1.5 units above the feet, pointing straight up.
			Vector3 deathPos = transform.position + new Vector3(0, 1.5f, 0);
			Quaternion deathRot = Quaternion.LookRotation(Vector3.up);

			enabled = false;// We want to still be able to increment objective if Mission Zombie

			if (MissionController.IncrementObjective != null && WillIncrementObjective())
				MissionController.IncrementObjective ();

            if (ZombieSpawner.ZombieKilled != null)
            {
				ZombieSpawner.ZombieKilled ();
            }

			// speed is the car's speed from a collision, or 0 when the kill came from Damage's
			// default.
			ZombieSpawner.PlayDeathFXAt.Invoke(deathPos, deathRot, speed);
            BloodSplats.Splat.Invoke();
		}
    }

	/// <summary>
	/// Only mission zombies in a SavePeople or ClearArea mission count; the exact type match
	/// excludes subclasses.
	/// </summary>
	private bool WillIncrementObjective()
	{
		if (MissionController.m_currentMission == null)
			return false;
        if (!isMissionZombie)
            return false;
		if (MissionController.m_currentMission.GetType () == typeof(SavePeople))
			return true;
		if (MissionController.m_currentMission.GetType () == typeof(ClearArea))
			return true;

		return false;
	}
	#endregion main

	#region ie's
	/// <summary>
	/// Visibility is only sampled every 0.2 s, so unseen time is added in 0.2 steps; with timeout 3
	/// roughly 3 s unseen hides the zombie.
	/// </summary>
	IEnumerator FollowPlayerCoroutine()
	{
		isMovingToPlayer = true; 
		navAgent.SetDestination (target.position);
		bool bSetSpeed = false;

		while (isMovingToPlayer)
		{
			if (meshRenderer.isVisible) {
				timeSinceLastSeen = 0.0f; 	//We are using Aproximations since there may be a chance that we are not constantly checking 
											//the visibility above isVisible
			}
			else {
				timeSinceLastSeen += 0.2f; 
			}

			if(timeout < timeSinceLastSeen)
            {
				SetAlive(false);
				yield break;
            }

			// There are three bands by squared distance: inside 2000 it chases, up to 10000 it
			// wanders, and beyond that it is hidden.
			float distanceSquared = Vector3.SqrMagnitude (target.position - transform.position);
            if (distanceSquared < squaredMaxDistance)
            {
                if (distanceSquared < squaredChaseDistance)
                {
					// The speed is re-rolled only on first entering chase range, then kept for the
					// rest of the chase.
					if(!bSetSpeed) {
						bSetSpeed = true;
						zombieState = Zombie.ZombieState.Random;
						SetZombieSpeed (zombieState);
					}
                    navAgent.SetDestination (target.position);
                }
                else
                {
                    if (navAgent.remainingDistance < 0.5f)
                        navAgent.SetDestination (GetValidRandomPoint (wanderArea));
                }
            }
            else //There is no purpose to keep wandering if we are not chasing the player
            {
            	// Hiding deactivates the object, which ends this coroutine even though the loop
            	// does not break here.
            	SetAlive(false);
            }

			yield return new WaitForSeconds(0.2f);
        }
    }
    
    // Zombie will start wandering around an area
    IEnumerator WanderArea(Transform areaMove)
    {
    	while (true)
    	{
    		// The coroutine waits in 0.2 s steps while more than 0.5 units remain, then sets a new
    		// point and checks again next frame.
    		if (navAgent.remainingDistance > 0.5f)
			{ 
				yield return new WaitForSeconds(0.2f); 
				continue;
			}
            navAgent.SetDestination (GetValidRandomPoint (areaMove));
    		yield return null;
		} 
    }
    
    // Try to find a plausible random point inside a given transform area
    public Vector3 GetValidRandomPoint(Transform areaMove)
    {
    	// Returns Vector3.zero when there is no area or all 15 tries miss, and callers still use
    	// that as a destination.
    	if (areaMove == null) 
    		return Vector3.zero;
    		
    	for (int i=0; i<15; i++)
    	{
			Vector3 rndPoint = new Vector3(Random.Range(-1f, 1F), Random.Range(-1f, 1F), Random.Range(-1f, 1F));
            // The offsets scaled by 0.5 fill the area's local unit cube, so the transform's scale
            // sets the wander box.
            rndPoint = areaMove.TransformPoint(rndPoint * 0.5f);
			RaycastHit hit;
            // The ray length y + 2 reaches world height -2; from y = 5 it is 7 units long.
            if (Physics.Raycast(rndPoint, Vector3.down, out hit, rndPoint.y+2, maskFloor))
            {
				NavMeshHit navHit;
				if (NavMesh.SamplePosition(hit.point, out navHit, 1.0f, spawningArea))
				{
					// Sampled Walkable position within 1 unit of the floor hit, lifted by one
					// unit.
					navHit.position += new Vector3(0, 1, 0);
					return navHit.position;
				}
			}
		}
		return Vector3.zero;
	}
    
	IEnumerator RandomNoiseCoroutine()
	{
		// wait a random amout before first sound
		yield return new WaitForSeconds(Random.Range(0, 5.0f));
		
		// repeatedly play random sounds
		while (isMovingToPlayer)
		{
			// The int overload excludes Length, so every clip index can be picked.
			int i = Random.Range(0, soundZombieNoise.Length);
			audioSource.clip = soundZombieNoise[i];
			audioSource.volume = 0.25f;
			audioSource.Play();
			yield return new WaitForSeconds(Random.Range(5.0f, 15.0f));
		}
	}
	#endregion ie's

	#region Collision
	void OnCollisionEnter( Collision collision )
	{
		if( collision.gameObject.CompareTag("Player") )
		{
			// rv is the cosine between the contact normal and the player's velocity, snapped to ±1
			// once its size exceeds 0.5.
			float rv = Vector3.Dot(collision.contacts[0].normal, collision.rigidbody.velocity)/collision.rigidbody.velocity.magnitude;
			if(Mathf.Abs(rv) > 0.5f)
				rv = Mathf.Sign(rv);

			// A 1500 kg car at 10 head-on gives rv 1 and force 15000, which kills. At cosine 0.3
			// and speed 2 it gives 900, which does not. A negative rv never kills.
			float impactForce = (rv * collision.rigidbody.velocity.magnitude) * collision.rigidbody.mass;
			if(GameManager.Instance != null)
			{
				if(!GameManager.Instance.isPlayerDead && impactForce > 1200.0f)
				{
				    Die (collision.gameObject.GetComponent<Rigidbody>().velocity.magnitude);
				    // The hit pushes the car back, against the contact normal.
				    collision.gameObject.GetComponent<CarControllerNew>().ApplyForceToCarAtPoint(-collision.contacts[0].normal * impactForce, collision.contacts[0].point);
				}				
			}else
			{
				Debug.Log("GO instance is null");
			}
		}
	}
	#endregion Collision

	#region EVENT_METHODS
	void OnDestroy()
	{
		// OnDeath is static and outlives the level, so the handler leaves with this zombie.
		GameManager.OnDeath -= OnDeath;
	}

	void OnDeath(MISSIONOVER deathBy)
	{
		// Invoke finds StopZombies by name, so renaming it silently breaks the delayed stop.
		Invoke("StopZombies", 5.0f);
	}

	void StopZombies()
	{
		StopAllCoroutines ();
		SetAlive (false);
	}

	public void OnInsideGarage(bool bInsideGarage)
	{
		// Only entering the garage hides the zombie; leaving does nothing.
		if (!bInsideGarage)
			return;

		SetAlive (false);
	}
	#endregion EVENT_METHODS
}
