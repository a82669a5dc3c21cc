/*
 * Moves a single collectible package between tagged spawn points. Awake gathers the easy, medium
 * and hard points and places the package. When an object tagged PlayerCollider enters the trigger,
 * the collider and the package model are hidden, the collect effect plays for its start lifetime,
 * and a new placement then shows both again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SupplyScript : MonoBehaviour {

	public GameObject packageObject;
	public ParticleSystem particleEffectCollected;

	private Transform tr;
	private SphereCollider sphereCollider;

	private GameObject[] packagePointEasy;
	private GameObject[] packagePointMedium;
	private GameObject[] packagePointHard;


	void Awake() {

		tr = transform;
		sphereCollider = GetComponent<SphereCollider>();
		packagePointEasy = GameObject.FindGameObjectsWithTag("PackagePointEasy");
		packagePointMedium = GameObject.FindGameObjectsWithTag("PackagePointMedium");
		packagePointHard = GameObject.FindGameObjectsWithTag("PackagePointHard");

		StartCoroutine(PlaceNewPackage());
	}


	void OnTriggerEnter(Collider other) {

		if (other.tag == "PlayerCollider") {
			PackageCollected();
		}
	}

	/*Play the collection effect and move the package around*/
	void PackageCollected() {
		StartCoroutine(PackageCollectedCoroutine());
	}

	IEnumerator PackageCollectedCoroutine() {
		// The collider is disabled first so the player cannot trigger a second collection while
		// the package is hidden.
		sphereCollider.enabled = false;
		packageObject.SetActive(false);

		particleEffectCollected.gameObject.SetActive(true);
		particleEffectCollected.Play();
		// Waits one particle start lifetime so the effect can play before it is hidden and the
		// package is moved.
		yield return new WaitForSeconds(particleEffectCollected.startLifetime);
		particleEffectCollected.gameObject.SetActive(false);

		StartCoroutine(PlaceNewPackage());
	}

	IEnumerator PlaceNewPackage() {
		bool hasPackageBeenPlaced = false;

		while (!hasPackageBeenPlaced) {
			// Random.Range with integers excludes the upper bound, so each of the three groups is
			// picked with equal chance.
			int levelOfDifficulty = Random.Range(0, 3);	//Randomly select difficulty 0: easy, 1: medium, 2: hard
			int randomPos;
			Transform packagePos;
			if (levelOfDifficulty == 0) {
				randomPos = Random.Range(0, packagePointEasy.Length);
				packagePos = packagePointEasy[randomPos].transform;
			} else if (levelOfDifficulty == 1) {
				randomPos = Random.Range(0, packagePointMedium.Length);
				packagePos = packagePointMedium[randomPos].transform;
			} else {
				randomPos = Random.Range(0, packagePointHard.Length);
				packagePos = packagePointHard[randomPos].transform;
			}

			//Make sure that the new position is far away from the previous one
			if (Vector3.Distance(tr.position, packagePos.position) > 150) {
				// The package is lifted 2.5 units above the spawn point.
				tr.position = packagePos.position + Vector3.up * 2.5f;
				hasPackageBeenPlaced = true;
				yield return new WaitForEndOfFrame();
			}
		}

		// The package is shown and the collider enabled again only after a position has been
		// accepted.
		packageObject.SetActive(true);
		sphereCollider.enabled = true;
	}
}
