/*
 * A waypoint that spins its collectible model and shows the model matching a CollectibleType; when
 * its fade completes it notifies OnReached, leaves the mini-map and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CollectibleWaypoint : Waypoint {
	[Space(10)]
	public Transform collectible;
	public GameObject[] collectibles;
	public float rotationSpeed = 1.0f;

	public void Start()
	{
		OnFadeComplete += () => {
			if(OnReached != null)
			{
				OnReached.Invoke();
			}

			GameManager.Instance.miniMap.RemoveTarget(transform);
			Destroy(gameObject);
		};
	}

	public void Update()
	{
		collectible.Rotate(Vector3.up * Time.deltaTime * rotationSpeed);
	}

	public void Show(CollectibleType collectibleType)
	{
		Show();
		// The enum's integer value indexes collectibles, so the array order must follow the
		// CollectibleType order.
		collectibles[(int)collectibleType].SetActive(true);
	}
}
