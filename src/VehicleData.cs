/*
 * Stores the fixed settings for one vehicle type: unlock price and currency, turret type, and the
 * minimum and maximum value of each stat. Vehicle reads these through its properties, and
 * ProgressData.vehicleData keys them by type.
 */
using System;
using UnityEngine;

[Serializable]
public class VehicleData
{
    public string Name;
    public VehicleType type;
    public int unlockPrice;
    public CurrencyType currency;
    public TurretType turretType;
    public int minPower;
    public int minHandling;
    public int minWeight;
    public int minFuel;
    public int minWeapon;

    public int maxPower;
    public int maxHandling;
    public int maxWeight;
    public int maxFuel;
    public int maxWeapon;

    /// <summary>
    /// The constructor does not set this, so it stays false unless the inspector or deserialization
    /// changes it.
    /// </summary>
    [Header("Debug Only")]
    public bool IsLocked;

    /// <summary>
    /// The parameters pair each minimum with its maximum, power first, then handling, weight, fuel
    /// and weapon, with turretType last; the fields instead group all minimums before all maximums.
    /// </summary>
    public VehicleData(VehicleType type, int unlockPrice, CurrencyType currency,
        int minPower, int maxPower, int minHandling, int maxHandling, int minWeight, int maxWeight, int minFuel, int maxFuel, int minWeapon, int maxWeapon,
        TurretType turretType)
    {
        // Name is taken from the enum, so a type named Truck gets the name "Truck".
        Name = type.ToString();
        this.type = type;

        this.unlockPrice = unlockPrice;
        this.currency = currency;
        this.minPower = minPower;
        this.minHandling = minHandling;
        this.minWeight = minWeight;
        this.minFuel = minFuel;
        this.minWeapon = minWeapon;
        this.maxPower = maxPower;
        this.maxHandling = maxHandling;
        this.maxWeight = maxWeight;
        this.maxFuel = maxFuel;
        this.maxWeapon = maxWeapon;

        this.turretType = turretType;
    }
}
