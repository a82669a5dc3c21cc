/*
 * Reports a drowning death the first time an object on the "Car" layer enters this trigger.
 */
using UnityEngine;

public class WaterDeath : MonoBehaviour 
{
    private LayerMask playerLayerMask;
    private bool hasBeenTriggered = false;

    void Start()
    {
        playerLayerMask = LayerMask.GetMask("Car");
    }

    void OnTriggerEnter(Collider c)
    {
        if (hasBeenTriggered)
            return;

        // Layer n matches when bit n of the mask is set; for layer 8, 1 << 8 is 256.
        if ((playerLayerMask == -1) || (((1 << c.gameObject.layer) & playerLayerMask) != 0))
        {
            hasBeenTriggered = true;
            GameManager.OnDeath(MISSIONOVER.DROWNED);
        }
    }
}
