/*
 * Runs a cow as a small state machine held in cowState, with each state driven by its own
 * coroutine. The cow walks to random NavMesh points inside spawnArea and sometimes stops to eat.
 * When struck by a PlayerCollider it is knocked about by physics, then recovers and walks again. A
 * coroutine that sees cowState change ends itself, so starting the next state's coroutine hands
 * control over. EnableNavAgent swaps the NavMeshAgent for a NavMeshObstacle whenever the cow is
 * not walking.
 */
using System.Collections;
using UnityEngine;

public class CowScript : MonoBehaviour {

	private enum CowState
	{
		Idle,
		WalkingAround,
		HitByCar,
		Eating,
	}

	// ANIMATION TRIGGERS
	const string TRIGGER_START		= "START";
	const string TRIGGER_HEADUP 	= "HeadUp";
	const string TRIGGER_HEADDOWN 	= "HeadDown";
	const string TRIGGER_WALK 		= "Walk";
	const string TRIGGER_EAT 		= "Eat";

	public Transform centerOfMassCenter;
	public Transform centerOfMassBottom;
	public Transform spawnArea;
	int spawningAreaMask;

	Animator anim;
	Rigidbody rb;
	Transform tr;
	NavMeshAgent agent;
	NavMeshObstacle navObstacle;
	AudioSource audioSource;

	CowState cowState;

	void Awake () {
		tr = transform;
		anim = GetComponent<Animator>();
		agent = GetComponent<NavMeshAgent>();
		navObstacle = GetComponent<NavMeshObstacle>();
		rb = GetComponent<Rigidbody>();
		audioSource = GetComponent<AudioSource>();
		// Bit mask of the Walkable area, passed to NavMesh.SamplePosition.
		spawningAreaMask = 1 << NavMesh.GetAreaFromName("Walkable");
		// A low centre of mass with angular drag 0.5 is the upright setup. A hit swaps in the
		// centre point and zero drag, and recovery restores these values.
		rb.centerOfMass = centerOfMassBottom.localPosition;
		rb.angularDrag = 0.5f;
		rb.WakeUp();
	}

	void Start () {
		anim.SetTrigger(TRIGGER_START);
		StartCoroutine(WalkAroundCoroutine());
	}

	IEnumerator WalkAroundCoroutine()
	{
		cowState = CowState.WalkingAround;
		EnableNavAgent(true);
		anim.SetTrigger(TRIGGER_WALK);
		// Starting true makes the first pass choose a point.
		bool targetReached 		= true;
		Vector3 targetPosition 	= spawnArea.position;
		while (cowState == CowState.WalkingAround)
		{
			if(targetReached)
			{
				// spawnArea's scale is treated as a box size, so offsets span plus or minus half
				// the scale; for example, scale.x 40 gives -20 to 20.
				float randomX = Random.Range(-0.5f, 0.5f) * spawnArea.localScale.x;
				float randomZ = Random.Range(-0.5f, 0.5f) * spawnArea.localScale.z;

				Vector3 vTestPos = spawnArea.position + new Vector3(randomX, 0,randomZ);
				NavMeshHit hit;
				// If no walkable point lies within 1 unit, targetReached stays true and another
				// point is tried after the 0.5 s wait.
				if(NavMesh.SamplePosition(vTestPos, out hit, 1f, spawningAreaMask))
				{
					targetPosition = hit.position;
					agent.SetDestination(targetPosition);
					targetReached = false;
				}
			}

			if (Vector3.Distance(tr.position, targetPosition) < 3.0f)
			{
				// Range(1, 11) gives 1 to 10, and 7 to 10 wins, so each arrival has a 40% chance
				// of starting to eat.
				if(Random.Range(1,11) > 6)
				{
					StartCoroutine(EatingCoroutine());
					// EatingCoroutine has already set cowState by the time StartCoroutine returns,
					// so this loop simply ends.
					yield break;
				}
				targetReached = true;
			}

			yield return new WaitForSeconds(0.5f);
		}
	}

	IEnumerator EatingCoroutine()
	{
		cowState = CowState.Eating;
		EnableNavAgent(false);
		anim.SetTrigger(TRIGGER_EAT);

		float duration = Random.Range(5f,15f);
		float totalTime = 0;
		// Whole seconds are counted against a float duration, so a duration of 7.3 runs 8 ticks.
		while(totalTime < duration)
		{
			yield return new WaitForSeconds(1.0f);
			totalTime++;
			// A hit mid-meal changes cowState, and leaving here stops this coroutine from
			// restarting the walk.
			if(cowState != CowState.Eating)
				yield break;
		}

		StartCoroutine(WalkAroundCoroutine());
	}

	private void OnCollisionEnter(Collision c)
	{
		 // Further hits are ignored until recovery sets the state back to walking.
		 if((cowState!=CowState.HitByCar) && c.collider.tag == "PlayerCollider")
			{
				StartCoroutine(CoroutineCowHitByPlayer());
			}
	}

	IEnumerator CoroutineCowHitByPlayer()
	{
		cowState = CowState.HitByCar;
		audioSource.Play();
		EnableNavAgent(false);
		anim.SetTrigger(TRIGGER_HEADDOWN);
		rb.centerOfMass = centerOfMassCenter.localPosition;
		rb.angularDrag = 0;
		rb.WakeUp();
		yield return new WaitForSeconds(3);
		anim.SetTrigger(TRIGGER_WALK);
		yield return new WaitForSeconds(3);
		anim.SetTrigger(TRIGGER_HEADDOWN);
		yield return new WaitForSeconds(2);


		// Wait till the cow has mostly reached the ground
		rb.centerOfMass = centerOfMassBottom.localPosition;
		rb.angularDrag = 0.5f;
		rb.WakeUp();
		// DeltaAngle maps the roll into -180 to 180, so 350° counts as 10° and passes the 15°
		// test.
		while(Mathf.Abs(Mathf.DeltaAngle(0.0f, tr.localEulerAngles.z))>15.0f)
		{
			yield return new WaitForFixedUpdate();
		}
		anim.SetTrigger(TRIGGER_HEADUP);
		// Recovery ends with drag 4, higher than the 0.5 set in Awake.
		rb.angularDrag = 4;		
		StartCoroutine(WalkAroundCoroutine());
	}

	// Enable or Disable nav agent based on Cow's current state
	private void EnableNavAgent(bool bEnable)
	{
		// The order keeps the agent and obstacle from being enabled together: the obstacle goes
		// off before the agent goes on, and the agent goes off before the obstacle goes on.
		if(bEnable)
		{
			navObstacle.enabled = !bEnable;
			agent.enabled = bEnable;
		}
		else
		{
			agent.enabled = bEnable;
			navObstacle.enabled = !bEnable;
		}
	}
}
