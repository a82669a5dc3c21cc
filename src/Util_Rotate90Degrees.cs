using UnityEngine;

[ExecuteInEditMode]
public class Util_Rotate90Degrees : MonoBehaviour {

	public bool _rotateBy90;

	void Awake () {
		AutoSet ();
	}
	
	void OnValidate () {
		AutoSet ();
	}

	void AutoSet () {
		// Acts as a one-shot button, stepping 0, 90, 180, 270 and back to 0, then clearing itself.
		if (_rotateBy90) {
			Vector3 local = transform.localEulerAngles;
			// Read back from the rotation, the angle is only near a step, so it is rounded first.
			float y = Mathf.Round(local.y) % 360;
			if(y == 0) {
				transform.localEulerAngles = new Vector3(local.x, 90, local.z);
			}
			else if(y == 90) {
				transform.localEulerAngles = new Vector3(local.x, 180, local.z);
			}
			else if(y == 180) {
				transform.localEulerAngles = new Vector3(local.x, 270, local.z);
			}
			else {
				transform.localEulerAngles = new Vector3(local.x, 0, local.z);
			}
			_rotateBy90 = false;
		}
		
		if(Application.isPlaying == true) {
			Destroy(this);
		}
	}
}
