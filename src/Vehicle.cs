/*
 * Holds one vehicle's current stat levels together with a reference to the shared VehicleData for
 * its type. Unlock price, currency, turret and stat limits come from that data through properties,
 * and each returns -1, cast to the enum type where needed, while data is null. Because data is not
 * serialized, a deserialized Vehicle reports these values as -1 until LoadData is called.
 */
using System;
using UnityEngine;

[Serializable]
public class Vehicle
{
    public string Name;

    public VehicleType type;

    [NonSerialized]
    public VehicleData data;

    /// <summary>
    /// Current stat levels, saved with the vehicle. A new vehicle starts each of them at its type's
    /// minimum.
    /// </summary>
    public int power;
    public int handling;
    public int weight;
    public int fuel;
    public int weapon;

    /// <summary>
    /// The header only groups the field in the Unity inspector; IsLocked is still saved like the
    /// other fields.
    /// </summary>
    [Header("Debug Only")]
    public bool IsLocked;

    public Vehicle(VehicleType type, bool isLocked)
    {
        Name = type.ToString();
        this.type = type;

        // Must run before the minimum values are read, or every stat would start at -1.
        LoadData();

        this.power = minPower;
        this.handling = minHandling;
        this.weight = minWeight;
        this.fuel = minFuel;
        this.weapon = minWeapon;

        IsLocked = isLocked;
    }

    /// <summary>
    /// Copies the stat levels and lock state, and looks up the shared data again by type.
    /// </summary>
    public Vehicle(Vehicle vehicle)
    {
        Name = vehicle.Name;
        type = vehicle.type;

        LoadData();

        this.power = vehicle.power;
        this.handling = vehicle.handling;
        this.weight = vehicle.weight;
        this.fuel = vehicle.fuel;
        this.weapon = vehicle.weapon;
        this.IsLocked = vehicle.IsLocked;
    }

    public int unlockPrice
    {
        get
        {
            if (data != null)
                return data.unlockPrice;
            return -1;
        }
    }

    public CurrencyType currency
    {
        get
        {
            if (data != null)
                return data.currency;
            return (CurrencyType)(-1);
        }
    }

    public TurretType turretType
    {
        get
        {
            if (data != null)
                return data.turretType;
            return (TurretType)(-1);
        }
    }

    public int minPower
    {
        get
        {
            if (data != null)
                return data.minPower;
            return -1;
        }
    }

    public int minHandling
    {
        get
        {
            if (data != null)
                return data.minHandling;
            return -1;
        }
    }

    public int minWeight
    {
        get
        {
            if (data != null)
                return data.minWeight;
            return -1;
        }
    }

    public int minFuel
    {
        get
        {
            if (data != null)
                return data.minFuel;
            return -1;
        }
    }

    public int minWeapon
    {
        get
        {
            if (data != null)
                return data.minWeapon;
            return -1;
        }
    }

    public int maxPower
    {
        get
        {
            if (data != null)
                return data.maxPower;
            return -1;
        }
    }

    public int maxHandling
    {
        get
        {
            if (data != null)
                return data.maxHandling;
            return -1;
        }
    }

    public int maxWeight
    {
        get
        {
            if (data != null)
                return data.maxWeight;
            return -1;
        }
    }

    public int maxFuel
    {
        get
        {
            if (data != null)
                return data.maxFuel;
            return -1;
        }
    }

    public int maxWeapon
    {
        get
        {
            if (data != null)
                return data.maxWeapon;
            return -1;
        }
    }

    public void LoadData()
    {
        // Looks up the data by type, so all vehicles of one type share the same VehicleData
        // object.
        data = ProgressData.vehicleData[type];
    }

    public string ToString()
    {
        // Builds a multi-line summary with current, minimum and maximum values; the min and max
        // values show -1 when data is missing.
        return
            string.Format(
            "Name: {0}, Type: {1}, IsLocked: {2}, Currency: {3}, TurretType: {4}\r\n" +
            "            Current\r\n" +
            "            Power: {5} Handling: {6} Weight: {7} Fuel: {8} Weapon: {9}\r\n" +
            "            Min\r\n" +
            "            Power: {10} Handling: {11} Weight: {12} Fuel: {13} Weapon: {14}\r\n" +
            "            Max\r\n" +
            "            Power: {15} Handling: {16} Weight: {17} Fuel: {18} Weapon: {19}",
            Name, type, IsLocked, currency, turretType, power, handling, weight, fuel, weapon,
            minPower, minHandling, minWeight, minFuel, minWeapon, maxPower, maxHandling, maxWeight, maxFuel, maxWeapon);
    }
}
