/*
 * Destroys its game object a set number of seconds after it starts.
 */
using UnityEngine;

public class DestroyAfterDelay : MonoBehaviour {

	public float destroyAfterSeconds = 1f;

	void Start () {
		Destroy(gameObject, destroyAfterSeconds);
	}
}
