using UnityEngine;
using System.Collections;

public class ZombieDeathFX : MonoBehaviour
{
    public AudioClip zombieHitSmall;
    public AudioClip zombieHitBig;
    private ParticleSystem[] particles;
    private AudioSource audioSource;

	void Awake ()
	{
		particles = GetComponentsInChildren<ParticleSystem>();
		audioSource = GetComponent<AudioSource>();
	}
	
	// Position and start the particle system, disable it afterwards
	public void PlayAt(Vector3 position, Quaternion rotation, float speed)
	{
		transform.position = position;
		transform.rotation = rotation;
		
		// A speed of 0 keeps the prefab's own particle speed.
		if (speed != 0)
        {
            foreach (ParticleSystem p in particles)
            {
                p.startSpeed = speed / 2; //We have half the speed of the car, saves us from having arbitrarily high speed property for the particles
            }
        }

		gameObject.SetActive(true);
		// Only the first system is started; the others are expected to be its children.
		particles[0].Play();

        // Play sound
        if (speed < 13)
        {
            audioSource.clip = zombieHitSmall;
            audioSource.volume = 0.5f;
        }
        else
        {
            audioSource.clip = zombieHitBig;
            audioSource.volume = 0.25f;
        }

        audioSource.pitch = Random.Range (0.7f, 1.3f);
		audioSource.Play ();

        StartCoroutine(Disable());
	}

	IEnumerator Disable()
	{
		// The object hides after one lifetime of the first system, ready for reuse.
		yield return new WaitForSeconds(particles[0].startLifetime);
		
		gameObject.SetActive(false);
	}
}
