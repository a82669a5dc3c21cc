using UnityEngine;

/// <summary>
/// Refreshes the scale on every editor update; in play mode it scales once and then removes itself.
/// </summary>
[ExecuteInEditMode]
public class PavementColliderPreserveScale : MonoBehaviour {

	//Stores data from the Pavement being scaled
	private Util_MaterialAutoTileXZ pavementScript;
	private float pavementHeight;

	void Start () {

		SetScale();

		//If this script was added outside playmode, destroy itself in PlayMode, so it does not override user input
		if (Application.isPlaying)
		{
			Destroy(this);
		}
	}

	void Update () {

		SetScale();
	}

	private void SetScale ()
	{
		//Gets the Script and Height settings of the Pavement Scale
		pavementScript = GetComponentInParent<Util_MaterialAutoTileXZ>();
		// Needs a parent and a Util_MaterialAutoTileXZ above this object.
		pavementHeight = pavementScript._height;

		//Scales up the wall collider based on the height settings of the pavement piece
		float newScaleX = transform.localScale.x / transform.lossyScale.x / (transform.parent.localScale.x / transform.parent.lossyScale.x);
		float newScaleY = transform.localScale.y / transform.lossyScale.y / (transform.parent.localScale.y / transform.parent.lossyScale.y);
		transform.localScale = new Vector3(newScaleX * pavementHeight, newScaleY * pavementHeight, 1);
	}
}
