/*
 * Route checkpoint that faces the checkpoint after it, or becomes the finish marker when none
 * follows. When its fade completes it hides itself if it is the last one, then raises OnReached.
 */
using UnityEngine.Events;
using UnityEngine;

public class TrackWaypoint : Waypoint
{
    [Space(10)]
	public Transform nextTarget; // next object to spawn
	public Mesh finishMesh; // different mesh for the end point
	protected MeshFilter meshFilter; 

    // Use this for initialization
    void Start () 
	{
		meshFilter = GetComponentInChildren<MeshFilter>();
        OnFadeComplete += () => {

            if (nextTarget == null)
                gameObject.SetActive(false);

            if (OnReached != null)
			    OnReached();		
		};
	}

	public void Show(Transform nextTarget = null)
	{
        base.Show();
        this.nextTarget = nextTarget;

		if(nextTarget != null)
		{
			transform.LookAt(nextTarget.position);			
			// Keeps only the yaw from LookAt, so the marker turns without tilting.
			transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
		}
		else
		{
			meshFilter.mesh = finishMesh;
			material.SetColor("_TintColor", finishColor);
			transform.rotation = Quaternion.identity;
			transform.position += new Vector3(0, -0.1f, 0);
		}
	}
}
