/*
 * Keeps a prop still, optionally kinematic, until something on a layer in layerMaskDestroyedBy
 * collides with it; a kinematic prop also needs the hitter's squared speed to reach
 * minSqrVelocityToDestroy. The hit frees the body, pushes it by the negated contact impulse,
 * switches off and detaches any light switch, removes any nav mesh obstacle and adds a steady
 * downward acceleration each physics step. Once the fallen prop has stayed out of every camera's
 * view for 3 seconds it is destroyed.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ObjectFallOnHitAndDisappear : MonoBehaviour {

    public LayerMask layerMaskDestroyedBy;
    public bool setIsKinematicAtStart = true;
    [Range(0, 50)]
    public int minSqrVelocityToDestroy = 9;
    [Range(0, 50)]
    public int downForceWhenFalling = 30;

    Rigidbody rb;
    NavMeshObstacle navMeshObstacle;
    LightSwitchOnOff lightSwitchOnOff;
    /// <summary>
    /// Set by the first qualifying hit, so later collisions are ignored.
    /// </summary>
    bool hasBeenHit;
    bool isVisible = false;

    void Awake() {
        rb = GetComponent<Rigidbody>();
        rb.Sleep();
        rb.isKinematic = setIsKinematicAtStart;
        // Caps spin at 3 radians per second once the body falls.
        rb.maxAngularVelocity = 3;

        lightSwitchOnOff = GetComponent<LightSwitchOnOff>();
        navMeshObstacle = GetComponent<NavMeshObstacle>();
    }

    void OnCollisionEnter(Collision other) {
        if (hasBeenHit) return;

        // -1 is the Everything mask; otherwise the other object's layer bit must be set.
        if (layerMaskDestroyedBy.value == -1 || ((1 << other.gameObject.layer) & layerMaskDestroyedBy) != 0) {

            // Static geometry has no Rigidbody on itself or any parent and counts as still.
            Rigidbody otherRb = other.gameObject.GetComponentInParent<Rigidbody>();
            float sqrVelocity = otherRb != null ? otherRb.velocity.sqrMagnitude : 0f;

            // With the default of 9, the hitter must move at 3 units per second or more; a
            // non-kinematic prop falls on any qualifying contact.
            if (rb.isKinematic && sqrVelocity < minSqrVelocityToDestroy) {
                return;
            }

            hasBeenHit = true;
            rb.isKinematic = false;
            rb.WakeUp();
            sqrVelocity = Mathf.Clamp(sqrVelocity, 0, 50);
            rb.AddForceAtPosition(-other.impulse, other.contacts[0].point, ForceMode.Force);

            if (lightSwitchOnOff != null) {
                lightSwitchOnOff.SetLightStatus(false);
                lightSwitchOnOff.UnsubscribeFromAmbientController();
            }

            if (navMeshObstacle != null) {
                Destroy(navMeshObstacle);
            }
            StartCoroutine(CoroutineDownForce());
        }
    }

    IEnumerator CoroutineDownForce() {
        while (true) {
            rb.AddForce(Vector3.down * downForceWhenFalling, ForceMode.Acceleration);
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Unity runs this message as a coroutine. If OnBecameVisible sets isVisible during the 3 s
    /// wait, the destroy is cancelled.
    /// </summary>
    IEnumerator OnBecameInvisible() {
        if (!hasBeenHit) yield break;
        isVisible = false;
        yield return new WaitForSeconds(3);
        if (isVisible) yield break;

        if (lightSwitchOnOff != null) {
            lightSwitchOnOff.UnsubscribeFromAmbientController();
        }

        Destroy(this.gameObject);
    }

    void OnBecameVisible() {
        isVisible = true;
    }
}
