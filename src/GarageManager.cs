using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Sits on a garage's trigger: opens the garage, passes the car's colliders to it, and opens it
/// again when the heal inside is over. Its events are shared by every garage.
/// </summary>
public class GarageManager : MonoBehaviour
{
    public static UnityAction<bool> OnInsideGarage;
    public static UnityAction<bool, Transform> OnGarageAction;

    public GarageController garageController;

    void Awake()
    {
        if (garageController == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'garageController' unassigned.", gameObject.name);
            garageController = GetComponentInParent<GarageController>();
        }
        OnInsideGarage += OnGarageInside;
    }

    IEnumerator Start()
    {
        // The fuel bar stops draining inside; removed first so several garages add it once.
        OnInsideGarage -= InsanityBar.s_instance.OnInsideGarage;
        OnInsideGarage += InsanityBar.s_instance.OnInsideGarage;

        // Waits a frame so the garage's own Start has set up its doors and beacon.
        yield return null;
        garageController.OpenDoor();
    }

    void OnDestroy()
    {
        // The events are static and outlive the level, so the handlers leave with this object.
        OnInsideGarage -= OnGarageInside;
        OnInsideGarage -= InsanityBar.s_instance.OnInsideGarage;
    }

    void OnTriggerEnter(Collider other)
    {
        garageController.TriggerCheck(other);
    }

    void OnTriggerExit(Collider other)
    {
        garageController.TriggerCheckExit(other);
    }

    void OnGarageInside(bool bInsideGarage)
    {
        if (bInsideGarage)
            return;

        StartCoroutine(OpenAfterHeal());
    }

    IEnumerator OpenAfterHeal()
    {
        // The heal lets the car go 0.5 s after it raises the event; the doors stay shut until then,
        // so an entry is only counted when a new heal can follow it.
        yield return new WaitForSeconds(0.5f);
        // The car needs both ends in again, and the doors open to let it out.
        garageController.ResetParams();
        garageController.OpenDoor();
    }
}
