/*
 * Keeps a guide arrow fixed in front of the main camera, hidden until GarageManager.OnGarageAction
 * reports an opening, then turns it each frame to face the given target on the horizontal plane
 * only.
 */
using UnityEngine;
using UnityEngine.Events;

public class ArrowScript : MonoBehaviour {
	public GameObject arrowGameObject;
	/// <summary>
	/// Applied as the local position under the camera, so by default the arrow sits 20 units ahead
	/// and half a unit below.
	/// </summary>
	public Vector3 offsetFromCamera = new Vector3(0, -0.5f, 20f);
	Transform mainCamera;
	Transform target;
	Transform _transform;

	private void Awake()
	{
		_transform = transform;
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera").transform ;
		// Subscribing in Awake keeps the handler attached while the object is inactive, which is
		// how OnGarageOpen can reactivate it.
		GarageManager.OnGarageAction += OnGarageOpen;
	}

	private void Start()
	{
		_transform.SetParent(mainCamera);
		_transform.localPosition = offsetFromCamera;
		gameObject.SetActive(false);
	}

	void Update () {
		if(target == null)
			return;
		_transform.LookAt(target.position);
		// Keeping only the yaw stops the arrow tilting when the target is above or below it.
		_transform.eulerAngles = new Vector3(0, _transform.eulerAngles.y, 0) ;
	}

	private void OnGarageOpen(bool bOpen , Transform target)
	{		
		gameObject.SetActive(bOpen);
		if(bOpen == false)
			return;

		this.target = target;
	}

	void OnDestroy()
	{
		// The event is static and outlives the level, so the handler leaves with this object.
		GarageManager.OnGarageAction -= OnGarageOpen;
	}
 }
