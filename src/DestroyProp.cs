/*
 * Removes a prop a set number of seconds after any collision with an object on the "Car" layer.
 */
using UnityEngine;

public class DestroyProp : MonoBehaviour {
	public float secondsToDestroyAfterHit = 5.0f;

	public void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.layer == LayerMask.NameToLayer("Car"))
		{
			Destroy(this.gameObject, secondsToDestroyAfterHit);
		}
	}
}
