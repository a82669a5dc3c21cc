using UnityEngine;
using UnityEngine.Events;

public class LightSwitchOnOff : MonoBehaviour {

    public GameObject haloGameObject;
    public GameObject lightBulbOnGameObject;
    public GameObject lightBulbOffGameObject;

    void Awake() {
        SubscribeToAmbientController();
    }

    /// <summary>
    /// Halo and lit bulb always show together, and the unlit bulb shows only while they are hidden.
    /// </summary>
    public void SetLightStatus(bool isSwitchedOn) {
        haloGameObject.SetActive(isSwitchedOn);
        lightBulbOnGameObject.SetActive(isSwitchedOn);
        lightBulbOffGameObject.SetActive(!isSwitchedOn);
    }

    /// <summary>
    /// OnDestroy unsubscribes, so the static event keeps no handler for a destroyed component.
    /// </summary>
    public void SubscribeToAmbientController() {
        AmbientController.ActionSetLights += SetLightStatus;
    }

    public void UnsubscribeFromAmbientController() {
        AmbientController.ActionSetLights -= SetLightStatus;
    }

    // A scene unload destroys it without that call.
    void OnDestroy() {
        UnsubscribeFromAmbientController();
    }
}
