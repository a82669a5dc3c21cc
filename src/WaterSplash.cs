using UnityEngine;

// Used for producing splash effect on a surface of water as an object travels through it. 
public class WaterSplash : MonoBehaviour
{
	[Tooltip("Which objects will cause the splash effect?")]
	public LayerMask triggerLayerMask;   
	[Tooltip("GameObject to instantiate for the splash effect.")]
	public GameObject splashEffect;  
	[Tooltip("At this velocity, the particles will be emitted as defined in the prefab.")]
	public float normalisedVelocity = 10.0f; 
	                                         
    void OnTriggerEnter(Collider c)
	{
		if((triggerLayerMask == -1) || (((1 << c.gameObject.layer) & triggerLayerMask) != 0))
		{
            // Assumes the entering collider has a Rigidbody on itself or a parent.
            float v = c.GetComponentInParent<Rigidbody> ().velocity.magnitude;
            GameObject g = Instantiate(splashEffect, c.transform.position, Quaternion.Euler(-90, 0, 0)); //We use -90 on X so that it doesnt emit the particles through the horizontal plane
            // Particle speed scales with entry speed, so 20 against the normalised 10 doubles the
            // prefab speed.
            g.GetComponent<ParticleSystem>().startSpeed *= (v/normalisedVelocity); //We increase the speed property to show fast movement
			// Each splash is removed after three seconds, so repeated entries do not pile up.
			Destroy(g, 3.0f);
        }
	}
}
