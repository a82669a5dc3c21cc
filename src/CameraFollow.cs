/*
 * Keeps the camera behind and above the player, easing toward a recomputed target each physics
 * step. Awake caches the transform, Start snaps the camera to an opening spot, and FixedUpdate
 * rebuilds the target from the player's flattened heading. It uses the near offsets when a
 * lower-camera layer is overhead or blocks the far spot, and otherwise the far offsets, pulled
 * almost overhead when avoidance is on and buildings block the view. SetAvoidObstacles switches
 * that building check at runtime.
 */
using UnityEngine;


public class CameraFollow : MonoBehaviour
{
    [Header("Camera Control Parameters")]
    public Transform player;
    public LayerMask layerMaskLowerCamera;

    [Header("Obstacles")]
    public bool avoidViewObstructions;
    public LayerMask buildingsLayerMask;
    
    private Transform tr;
    private Vector3 target;
    private Vector3 fwd;

    [Header("Far Camera Position")]
    [Range(0, 50)]
    public int farPosOffsetZ = 15;
    [Range(0, 50)]
    public int farPosOffsetY = 30;
    [Range(-45, 45)]
    public int farAngleOffset = 5;
    [Range(0.1f, 5.0f)]
    public float farFollowSpeed = 2.0f;

    [Header("Near Camera Position")]
    [Range(0, 50)]
    public int nearPosOffsetZ = 7;
    [Range(0, 50)]
    public int nearPosOffsetY = 4;
    [Range(-45, 45)]
    public int nearAngleOffset = 5;
    [Range(0.1f, 5.0f)]
    public float nearFollowSpeed = 5.0f;

	void Awake ()
    {
        tr = transform;	
	}

    void Start()
    {
        if(player == null)
        {
            player = GameManager.carTransform;
        }

        // fwd is still zero here, so only the height term counts: with farPosOffsetY 30 the camera
        // starts 150 units above the player and FixedUpdate lerps it down.
        target = player.position - fwd * farPosOffsetZ * 5 + Vector3.up * farPosOffsetY * 5;

        tr.position = target;
        tr.LookAt(player.position);
        tr.localEulerAngles = new Vector3(tr.localEulerAngles.x - farAngleOffset, tr.localEulerAngles.y, 0);
        
    }

    void FixedUpdate()
    {
        fwd = player.forward;
        // Dropping the vertical part keeps the car's pitch from tilting the offset, and
        // normalizing makes the backward distance exactly the Z offset.
        fwd = new Vector3(fwd.x, 0, fwd.z);

        fwd.Normalize();
        target = player.position - fwd * farPosOffsetZ + Vector3.up * farPosOffsetY;

        // Near mode wins when anything on the lower-camera layers is within 10 units above the
        // player or lies between the player and the far target.
        if(Physics.Raycast(player.position, Vector3.up, 10.0f, layerMaskLowerCamera) || Physics.Linecast(player.position, target, layerMaskLowerCamera))
        {
            target = player.position - fwd * nearPosOffsetZ + Vector3.up * nearPosOffsetY;
            // In FixedUpdate Time.deltaTime is the fixed step, so with speed 5 and a 0.02 s step
            // the camera covers 10% of the remaining gap each step.
            tr.position = Vector3.Lerp(tr.position, target,
                nearFollowSpeed * Time.deltaTime);
            tr.LookAt(player.position);

            // After LookAt, subtracting the offset from the pitch tilts the view up, and the roll
            // is forced to zero.
            tr.localEulerAngles = new Vector3(tr.localEulerAngles.x - nearAngleOffset, tr.localEulerAngles.y, 0);
        }
        else
        {
            if(avoidViewObstructions && Physics.Linecast(player.position, target, buildingsLayerMask))
            {
                // Building in the way: the camera keeps the far height but moves to only 2 units
                // behind, looking down almost vertically.
                target = player.position - fwd * 2 + Vector3.up * farPosOffsetY;
            }

            tr.position = Vector3.Lerp(tr.position, target, 
                farFollowSpeed * Time.deltaTime);
            tr.LookAt(player.position);

            tr.localEulerAngles = new Vector3(tr.localEulerAngles.x - farAngleOffset, tr.localEulerAngles.y, 0);
        }

        
    }

    // call this method to avoid camera position to be blocked by a building or an object
    public void SetAvoidObstacles(bool useObstacleAvoidance)
    {
        avoidViewObstructions = useObstacleAvoidance;
    }
    
}
