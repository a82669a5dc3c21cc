using UnityEngine;

// This script allows to destroy completely destroy an object when it's hit by another object with a rigidbody (Non trigger collider)
// or when it collides with another trigger.
public class ObjectBreakOnHit : MonoBehaviour {

    [Header("Rigidbody behavior")]
    public bool isTriggerCollider;
    public bool isKinematicRb;
    public bool useGravityRb;

    [Header("Breaking parameters")]
    public LayerMask layerMaskDestroyedBy;
    [Tooltip("The velocity to destroy applies only in case of non-trigger collider.")]
    [Range(0, 20)]
    public int minVelocityToDestroy = 5;

    [Header("Effects")]
    public GameObject explodeEffect;
    public Transform explodePosition;

    private bool isExploded;
    private Rigidbody rb;
    private Collider[] col;
    private float minSqrVelocityToDestroy;

    /// <summary>
    /// Sets up colliders and the rigidbody. Trigger mode forces a non-kinematic body without
    /// gravity, so trigger contacts still register.
    /// </summary>
    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        col = GetComponentsInChildren<Collider>();

        if (isTriggerCollider)
        {
            foreach (Collider c in col)
                c.isTrigger = true;

            rb.isKinematic = false;
            rb.useGravity = false;
        }
        else
        {
            foreach (Collider c in col)
                c.isTrigger = false;

            rb.isKinematic = isKinematicRb;
            rb.useGravity = useGravityRb; 
        }

        // Compared against squared speed to avoid a square root. Example: 5 gives 25.
        minSqrVelocityToDestroy = minVelocityToDestroy * minVelocityToDestroy; 
    }

    private void OnValidate()
    {
        // ensure that if we want to explode on trigger or with kinematics rigidbody, we disable gravity
        if (!Application.isPlaying)
        {
            if (isTriggerCollider || isKinematicRb)
                useGravityRb = false;
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        ExplodeObject(other.gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        ExplodeObject(other.gameObject);
    }

    void ExplodeObject(GameObject other)
    {
        if (isExploded)
            return;

        // This trick is used to filter objects which destroy this object.
        // /!\ The LayerMask -1 means the highest unsigned value : Everything.
        if (layerMaskDestroyedBy == -1 || ((1 << other.gameObject.layer) & layerMaskDestroyedBy) != 0)
        {
            // A static collider such as the floor has no rigidbody and counts as still.
            Rigidbody otherRb = other.gameObject.GetComponentInParent<Rigidbody>();
            float sqrVelocity = otherRb != null ? otherRb.velocity.sqrMagnitude : 0f;

            // the velocity apply only on non-trigger collider.
            if (!isTriggerCollider && sqrVelocity < minSqrVelocityToDestroy)
                return;

            // Set before spawning effects, so a second contact in the same frame cannot explode
            // the object twice.
            isExploded = true;

            GameObject explode = Instantiate(explodeEffect, explodePosition.position, explodePosition.rotation);
            var psExplode = explode.GetComponent<ParticleSystem>();

            // we adjust the speed of the effect depending of the velocity of the hit.
            sqrVelocity = Mathf.Clamp(sqrVelocity, 0, 15);
            psExplode.startSpeed *= sqrVelocity;

            // The effect is removed after one particle lifetime.
            Destroy(explode, psExplode.startLifetime);
            Destroy(gameObject);
        }


    }
}
