/*
 * Keeps a rain particle system hovering distanceAbove units over a target and sets its emission
 * rate once at Start.
 */
using UnityEngine;
using System.Collections;

public class RainScript : MonoBehaviour {

    public Transform target;
    Transform tr;
    ParticleSystem ps;
    Vector3 vDistanceAbove;

    [Range(30, 50)]
    public int distanceAbove = 35;
    [Range(0, 5000)]
    public int rainEmissionRate = 250;

    void Awake() {
        tr = transform;
        ps = GetComponent<ParticleSystem>();
    }

    void Start() {
        // An inspector target takes priority; otherwise the car from GameManager is used, then the
        // camera tagged MainCamera.
        if (target == null) {
            target = GameManager.carTransform;
        }
        if (target == null) {
            target = GameObject.FindGameObjectWithTag("MainCamera").transform;
        }

        SetParameterValues();

        StartCoroutine(FollowTarget());
    }

    IEnumerator FollowTarget() {
        while (true) {
            if (target != null) {
                tr.position = (target.position + vDistanceAbove);
            }
            // The position is refreshed twice a second, so the rain trails a moving target by up
            // to half a second.
            yield return new WaitForSeconds(0.5f);
        }
    }

    void SetParameterValues() {
        ParticleSystem.EmissionModule emissionModule = ps.emission;
        emissionModule.rate = new ParticleSystem.MinMaxCurve(rainEmissionRate);

        vDistanceAbove = Vector3.up * distanceAbove;
    }
}
