/*
 * Drives an auto-aiming turret that acts as a gun, a laser or nothing, depending on _turretType. A
 * trigger SphereCollider sized to the shoot range adds any entering collider to listTargets.
 * Attack loops forever: it picks the first listed target with a clear line of sight, turns toward
 * it on the horizontal plane, and fires when the turret is nearly facing it and the fire interval
 * has passed. Damage reaches the target's Zombie component through KillZombieCoroutine. In the
 * code here, attacking starts only through SetTurretParametersAndStart and stops when
 * GameManager.OnDeath fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurretScriptAutoAim : MonoBehaviour {

	[Header("Turret Type")]
	public TurretType _turretType;
	public bool reInitialise = false;

	[Header("Gun Turret references")]
	public GameObject gunTurret;
	public ParticleSystem[] muzzleFlashEffect;
	public AudioClip turretShootSound;

	[Header("Laser Turret references")]
	public GameObject laserTurret;
	public ParticleSystem[] laserEffect;
	public AudioClip laserShootSound;

	public LayerMask layerMaskLineOfSightCheck;

	[Header("Common Parameters")]
	[SerializeField][Range(90, 720)] int _rotationSpeed = 360;
	[SerializeField][Range(0.1f, 10f)] float _shotsPerSecond = 5f;
	[SerializeField][Range(5, 30)] int _shootRange = 10;
	[SerializeField][Range(1, 10)] int _shotDamage = 2;

	float timeLastShot = -100f;

	[Header("Debugging")]
	public List<Transform> listTargets = new List<Transform>();

	Transform tr;
	float checkDistance;
	AudioSource audioSource;

	void Awake() {
		tr = this.transform;
		audioSource = GetComponent<AudioSource>();
		GameManager.OnDeath += OnDead;
	}

	public void SetTurretParametersAndStart(TurretType turretType, int rotationSpeed, float shotsPerSecond, int shootRange, int shotDamage) {
		_turretType = turretType;
		// These clamps match the inspector Range attributes.
		_rotationSpeed = Mathf.Clamp(rotationSpeed, 90, 720);
		_shotsPerSecond = Mathf.Clamp(shotsPerSecond, 0.1f, 10f);
		_shootRange = Mathf.Clamp(shootRange, 5, 30);
		_shotDamage = Mathf.Clamp(shotDamage, 1, 10);

		InitTurretAndStart();
	}

	void InitTurretAndStart() {
		// Stopping first keeps repeated setup from running two Attack loops at once.
		StopAllCoroutines();

		// Change range
		var sphereCollider = GetComponent<SphereCollider>();
		sphereCollider.radius = _shootRange;
		
		// Targets are dropped beyond range plus 7 units, compared as squared distances. For
		// example, a range of 10 gives 17² = 289.
		checkDistance = Mathf.Pow(_shootRange + 7, 2); // Squared for optimisation reasons

		switch(_turretType) {
			case TurretType.None:
				laserTurret.SetActive(false);
				gunTurret.SetActive(false);

				sphereCollider.enabled = false;
				listTargets.Clear();
				break;
			case TurretType.BulletTurret:
				gunTurret.SetActive(true);
				laserTurret.SetActive(false);
				audioSource.clip = turretShootSound;

				sphereCollider.enabled = true;
				StartCoroutine(Attack());
				break;
			case TurretType.LaserTurret:
				laserTurret.SetActive(true);
				gunTurret.SetActive(false);
				audioSource.clip = laserShootSound;

				sphereCollider.enabled = true;
				StartCoroutine(Attack());
				break;
		}
	}

	IEnumerator Attack() {
		while (true) {
			Transform target;
			while ((target = GetNextTarget()) != null) {

				bool keepTracking = true;
				do {
					// This fixed step matches the wait below, so the turret turns at
					// _rotationSpeed degrees per second. At 360, that is 18 degrees per step.
					float deltaTime = 0.05f;
	
					// Rotate in direction of target
					var isVisible = IsTargetInRangeAndVisible(target);
					if (isVisible) {
						Vector3 targetPosXZ = new Vector3(target.position.x, tr.position.y, target.position.z);
						Quaternion targetRot = Quaternion.LookRotation(targetPosXZ - tr.position, Vector3.up);
						tr.rotation = Quaternion.RotateTowards(tr.rotation, targetRot, _rotationSpeed * deltaTime);
						// Zeroing pitch and roll keeps the turret turning only around its vertical
						// axis.
						tr.localEulerAngles = new Vector3(0f, tr.localEulerAngles.y, 0f);

						// Shoot at target
						if(Mathf.Abs(targetRot.eulerAngles.y - tr.eulerAngles.y) < 4 && Time.time > timeLastShot + 1 / _shotsPerSecond) {
							// Only objects tagged EnemyZombie are shot, but timeLastShot updates
							// for any target, so the cooldown still runs.
							if (target.tag == "EnemyZombie") {
								ShootTurret();
								StartCoroutine(KillZombieCoroutine(target));
							}

							timeLastShot = Time.time;
						}
					}

					yield return new WaitForSeconds(deltaTime);

					// Tracking ends once the target is destroyed or was not visible at this step,
					// and the outer loop then looks for the next target.
					if (target == null || !isVisible)
						keepTracking = false;

				} while (keepTracking);

			} // end while
			// With no visible target, the turret checks again every 0.25 s.
			yield return new WaitForSeconds(0.25f);
		}
	}

	void ShootTurret() {
		switch (_turretType) {
			case TurretType.BulletTurret:
				foreach (ParticleSystem effect in muzzleFlashEffect) {
					effect.Play();
				}
				break;
			case TurretType.LaserTurret:
				foreach (ParticleSystem effect in laserEffect) {
					effect.Play();
				}
				break;
		}
 
		audioSource.pitch = UnityEngine.Random.Range(0.8f, 1.2f);
		audioSource.volume = UnityEngine.Random.Range(0.6f, 1f);
		audioSource.Play();
	}

	Transform GetNextTarget() {
		// Walking backwards keeps RemoveAt from skipping entries. Null entries are destroyed
		// objects, and far entries are beyond the extended range.
		for (int i = listTargets.Count - 1; i >= 0; i--) {
			if (listTargets[i] == null) {
				listTargets.RemoveAt(i);
			}
			else if (Vector3.SqrMagnitude(tr.position - listTargets[i].position) > checkDistance) {
				listTargets.RemoveAt(i);
			}
		}
		// Returns the first visible target in list order, not the closest one.
		foreach (var target in listTargets) {
			if (IsTargetInRangeAndVisible(target)) {
				return target;
			}
		}
 
		return null;
	}

	bool IsTargetInRangeAndVisible(Transform target) {

		// A target must still be listed, so one that has left the trigger stops being tracked.
		var isTargetInOurList = false;
		foreach (var t in listTargets) {
			if (t == target) {
				isTargetInOurList = true;
				break;
			}
		}
		if (!isTargetInOurList) {
			return false;
		}
		
		RaycastHit hit;
		// A target is visible only when the first hit on the mask along the line is the target
		// itself, so anything in between blocks the shot.
		if (Physics.Linecast(tr.position, target.position, out hit, layerMaskLineOfSightCheck)) {
			if (hit.transform == target) {
				return true;
			}
		}
		
		return false;
	}

	void OnTriggerEnter(Collider c) {
		// Every entering collider is added, not only zombies. The tag check happens at firing
		// time.
		listTargets.Add(c.transform);
	}

	void OnTriggerExit(Collider c) {
		for (int i = 0; i < listTargets.Count; i++) {
			if (listTargets[i] == c.transform) {
				listTargets.RemoveAt(i);
			}
		}
	}

	IEnumerator KillZombieCoroutine (Transform zombieTransform) {
		var zombieScript = zombieTransform.GetComponent<Zombie>();
		if (zombieScript != null) {
			var thisShotDamage = 0;
			// Lasers deal a fixed 10 damage, and bullets use _shotDamage.
			switch(_turretType) {
				case TurretType.BulletTurret:
					thisShotDamage = _shotDamage;
					break;
				case TurretType.LaserTurret:
					thisShotDamage = 10;
					break;
			}
			zombieScript.Damage(thisShotDamage, 0f);
		}
		yield break;
	}

	public void OnDead(MISSIONOVER deathBy) {
		// Stopping all coroutines ends the Attack loop, so the turret stops firing after death.
		StopAllCoroutines();
	}

	void OnDestroy()
	{
		// The event is static and outlives the level, so the handler leaves with this object.
		GameManager.OnDeath -= OnDead;
	}
}
