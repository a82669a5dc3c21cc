/*
 * Drives one vehicle key icon. The index passed to InitialiseKey is cast to a VehicleType, and the
 * matching vehicle is read from the saved progress data. The key is drawn black while that vehicle
 * is locked and white otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayFab.ClientModels;

public class Key : MonoBehaviour
{
	[HideInInspector]
	public int index;

	[Header("Vehicle info")]
	public Vehicle vehicle;

	private Image imgBackground;
	private Image imgKey;


    public void InitialiseKey(int index)
    {
        this.index = index;
        imgBackground = GetComponent<Image>();
        // The key image is taken from the first child, so the prefab must put it there.
        imgKey = transform.GetChild(0).GetComponent<Image>();
        UpdateKeyFromDatabase();
    }

	public void SetBackgroundColor(Color color)
	{
		imgBackground.color = color;
	}

	public void SetKeyColor(Color color)
	{
		imgKey.color = color;
	}

	/// <summary>
	/// Updates the key image according to if this key is locked or not.
	/// </summary>
	private void UpdateKeyFromDatabase()
	{
		VehicleType vehicleType = (VehicleType)index;
		Vehicle v;
		if(ProgressData.data.vehicles.TryGetValue(vehicleType, out v))
		{
			vehicle = v;

			// update the key colours
			if(vehicle.IsLocked)
			{
				SetKeyColor(Color.black);
			}
			else
			{
				SetKeyColor(Color.white);
			}
		}

		vehicle.IsLocked = ProgressData.data.IsVehicleLocked(vehicleType);
	}
}
