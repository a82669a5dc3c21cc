/*
 * Rocks a buoy's rigidbody with a random torque every two seconds and toggles its halo every
 * second, each from its own coroutine that runs while isActive is true.
 */
using System.Collections;
using UnityEngine;

public class Bouy : MonoBehaviour {

	public Rigidbody buoyObject;
	public GameObject haloEffect;
	public bool isActive = true;

	void Start () {
		// The centre of mass is in the rigidbody's local space, 4 units back along Z.
		buoyObject.centerOfMass = new Vector3(0, 0, -4.0f);
		StartCoroutine(CoroutineSwingBouy());
		StartCoroutine(CoroutineFlashHalo());
	}

	IEnumerator CoroutineSwingBouy()
	{
		float force = 2.5f;
		while(isActive)
		{
			yield return new WaitForSeconds(2.0f);
			buoyObject.AddTorque(Random.Range(-force,force),Random.Range(-force,force),0.0f, ForceMode.Acceleration);
		}
	}

	IEnumerator CoroutineFlashHalo()
	{
		// A random first delay of up to one second staggers the blinking of different buoys.
		yield return new WaitForSeconds(Random.Range(0.0f,1.0f));

		while(isActive)
		{
			yield return new WaitForSeconds(1.0f);
			haloEffect.SetActive(!haloEffect.activeInHierarchy);
		}
	}
}
