/*
 * Polls five ControlButtons each frame and stores the result in the static btnCarSteering and
 * btnCarPedal fields for other code to read. Awake resets both to None. For each button left
 * unassigned in the inspector, it logs a warning and looks up a child object with the same name.
 * While the player is dead, both values are held at None.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Controls : MonoBehaviour
{
    public ControlButton btnLeft;
    public ControlButton btnRight;
    public ControlButton btnGas;
    public ControlButton btnReverse;
    public ControlButton btnBrake;
    public static CarSteering btnCarSteering;
    public static CarPedal btnCarPedal;

    private void Awake()
    {
        btnCarSteering = CarSteering.None;
        btnCarPedal = CarPedal.None;
        if (btnLeft == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'btnLeft' unassigned.", gameObject.name);
            // If no child has that name, Find returns null and the GetComponent call throws.
            btnLeft = transform.Find("btnLeft").GetComponent<ControlButton>();
        }
        if (btnRight == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'btnRight' unassigned.", gameObject.name);
            btnRight = transform.Find("btnRight").GetComponent<ControlButton>();
        }
        if (btnGas == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'btnGas' unassigned.", gameObject.name);
            btnGas = transform.Find("btnGas").GetComponent<ControlButton>();
        }
        if (btnReverse == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'btnReverse' unassigned.", gameObject.name);
            btnReverse = transform.Find("btnReverse").GetComponent<ControlButton>();
        }
        if (btnBrake == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'btnBrake' unassigned.", gameObject.name);
            btnBrake = transform.Find("btnBrake").GetComponent<ControlButton>();
        }
    }

    public void Update()
    {
        // Returning early here keeps held buttons from driving the car after death.
        if (GameManager.Instance.isPlayerDead)
        {
            btnCarPedal = CarPedal.None;
            btnCarSteering = CarSteering.None;
            return;
        }
        // Left wins when both steering buttons are held.
        if (btnLeft.isPressed)
        {
            btnCarSteering = CarSteering.Left;
        }
        else if (btnRight.isPressed)
        {
            btnCarSteering = CarSteering.Right;
        }
        else
        {
            btnCarSteering = CarSteering.None;
        }
        // The priority is gas, then reverse, then hand brake, so only one pedal state is reported
        // per frame.
        if (btnGas.isPressed)
        {
            btnCarPedal = CarPedal.Gas;
        }
        else if (btnReverse.isPressed)
        {
            btnCarPedal = CarPedal.Reverse;
        }
        else if (btnBrake.isPressed)
        {
            btnCarPedal = CarPedal.HandBrake;
        }
        else
        {
            btnCarPedal = CarPedal.None;
        }
    }
}
