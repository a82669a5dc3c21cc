using UnityEngine;

/// <summary>
/// The keys page's key control: owns the VehicleKeys under it, keeps their lock state in step with
/// the progress and marks the key of the vehicle shown.
/// </summary>
public class ScrollableKeys : MonoBehaviour
{
    [HideInInspector]
    public KeysMenu keysMenu;
    public bool isInitialised;

    VehicleKey[] keys;

    void Start()
    {
        if (keysMenu == null) { Debug.LogWarningFormat("GameObject {0} has variable 'keysMenu' unassigned.", gameObject.name); keysMenu = GetComponentInParent<KeysMenu>(); }

        keys = GetComponentsInChildren<VehicleKey>();
        for (int i = 0; i < keys.Length; i++)
            keys[i].keysMenu = keysMenu;

        keysMenu.OnVehicleChanged += ShowSelection;
        isInitialised = true;
        // The page's first Open ran before this setup, so the saved vehicle is reselected here.
        SelectPreviouslySelectedKey();
    }

    /// <summary>
    /// Refreshes every key from the progress and gives the saved vehicle's key the selection.
    /// </summary>
    public void SelectPreviouslySelectedKey()
    {
        for (int i = 0; i < keys.Length; i++)
        {
            if (keys[i].vehicle.type == ProgressData.data.selectedVehicle)
                keys[i].Select();
            else
                keys[i].Deselect();

            // After Deselect, which drops the outline, so locked keys get theirs back.
            keys[i].UpdateKeyFromDatabase();
            keys[i].SelectPreviouslySelected();
        }
    }

    public void UnlockVehicle(Vehicle vehicle)
    {
        for (int i = 0; i < keys.Length; i++)
        {
            if (keys[i].vehicle.type == vehicle.type)
                keys[i].UpdateKeyFromDatabase();
        }
    }

    void ShowSelection(Vehicle vehicle)
    {
        for (int i = 0; i < keys.Length; i++)
        {
            if (keys[i].vehicle.type == vehicle.type)
            {
                keys[i].Select();
            }
            else
            {
                keys[i].Deselect();
                keys[i].UpdateKeyFromDatabase();
            }
        }
    }
}
