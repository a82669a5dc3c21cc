/*
 * Keeps a set of vehicle models and shows one at a time, picked by vehicle type. If none are
 * assigned in the inspector, Awake collects the direct children in hierarchy order.
 */
using UnityEngine;

public class CarPreview : MonoBehaviour
{
    public GameObject[] vehicles;

    protected virtual void Awake()
    {
        if (vehicles == null || vehicles.Length == 0)
        {
            vehicles = new GameObject[this.transform.childCount];

            int i = 0;
            foreach (Transform child in this.transform)
            {
                vehicles[i] = child.gameObject;

                i++;
            }
        }
    }

    public void Show(VehicleType car)
    {
        for(int i = 0; i < vehicles.Length; i++)
        {
            vehicles[i].SetActive(false);
        }

        // The index is the enum's integer value, so the model order must follow VehicleType; a
        // value past the array end throws.
        vehicles[(int)car].SetActive(true);
    }
}
