/*
 * Places this object near the top-left of the main camera's view and creates a UIDest marker
 * tagged "UI Pill" deeper in the view, parented to this object's parent.
 */
using UnityEngine;

public class HealthPos : MonoBehaviour {
	public RectTransform m_trHealth;

	void Awake() {
		Vector3 mainScreen = new Vector3(0.08f, 0.9f, 2.0f);
		Vector3 newPos = Camera.main.ViewportToWorldPoint(mainScreen);
		transform.position = newPos;

		mainScreen = new Vector3(0.1f, 0.7f, 15.0f);
		newPos = Camera.main.ViewportToWorldPoint(mainScreen);
		GameObject UIDest = new GameObject("UIDest");
		UIDest.tag = "UI Pill";
		UIDest.transform.position = newPos;
		UIDest.transform.SetParent(transform.parent.transform, true);
	}
}
