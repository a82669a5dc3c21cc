/*
 * Holds one player's saved progress: currency balances, per-area lock flags and high scores, the
 * chosen vehicle and area, per-vehicle unlock state and a last-update time. The constructor builds
 * a starting profile. It also replaces the static ProgressData.vehicleData and
 * ProgressData.vehicleUpgrades tables, so creating any Data instance resets those shared tables.
 * Upgrade prices come from looking up selectedVehicle in ProgressData.vehicleUpgrades, so that
 * table must already have been filled by a constructor call. The funds methods map each
 * CurrencyType onto the dollars or coins field.
 */
using System.Collections.Generic;

[System.Serializable]
public class Data {
    public string PlayFabID = string.Empty;

    /// <summary>
    /// Keyed by VehicleType. The constructor adds one entry for each of nine types, and lookups of
    /// any other type fall back to locked or null.
    /// </summary>
    public Dictionary<VehicleType, Vehicle> vehicles;

    public bool showAds;

    /// <summary>
    /// Indexed by (int)AreaType and sized to the number of AreaType names, so AreaType values must
    /// run contiguously from zero.
    /// </summary>
    public bool[] areaLocked;
    public VehicleType selectedVehicle;
    public AreaType selectedArea;

    /// <summary>
    /// Balance for CurrencyType.Zollars, while coins holds CurrencyType.Coins, as GetAvailableFunds
    /// and RemoveFunds map them.
    /// </summary>
    public int dollars;
    public int coins;
    public int zombiesKilledRecord;
    /// <summary>
    /// Parallel to areaLocked, with the same length and index, and all zero in a new profile.
    /// </summary>
    public int[] areaHighScore;

    //TIME
    public long lastUpdate;

    public Data() {
        int size = System.Enum.GetNames(typeof(AreaType)).Length;
        areaLocked = new bool[size];
        areaHighScore = new int[size];
        selectedArea = AreaType.FARM;

        lastUpdate = 0;

        showAds = true;

        for (int i = 0; i < areaHighScore.Length; i++) {
            areaHighScore[i] = 0;
        }
        for (int i = 0; i < areaLocked.Length; i++) {
            areaLocked[i] = true;
        }
        // Unlocks only the starting area, FARM, after the loop above set every entry to true.
        areaLocked[(int)selectedArea] = false;

        selectedVehicle = VehicleType.Car;

        // Overwrites a shared static table on every construction rather than filling a field of
        // this instance.
        ProgressData.vehicleData = new Dictionary<VehicleType, VehicleData> {
            { VehicleType.Car, new VehicleData(VehicleType.Car, 0, CurrencyType.Zollars, 2, 5, 2, 6, 3, 6, 3, 5, 0, 0, TurretType.None) },
            { VehicleType.Ambulance, new VehicleData(VehicleType.Ambulance, 3000, CurrencyType.Zollars, 2, 6, 5, 9, 6, 9, 4, 7, 0, 0, TurretType.None) },
            { VehicleType.FBISUV, new VehicleData(VehicleType.FBISUV, 950, CurrencyType.Coins, 3, 6, 4, 8, 5, 8, 3, 7, 0, 0, TurretType.None)},
            { VehicleType.MuscleCar, new VehicleData(VehicleType.MuscleCar, 2000, CurrencyType.Coins, 5, 9, 3, 7, 4, 8, 4, 8, 0, 5, TurretType.BulletTurret) },
            { VehicleType.HotRod, new VehicleData(VehicleType.HotRod, 2500, CurrencyType.Coins, 6, 10, 4, 8, 4, 8, 4, 9, 0, 5, TurretType.BulletTurret) },
            { VehicleType.RallyCar, new VehicleData(VehicleType.RallyCar, 3000, CurrencyType.Coins, 6, 10, 6, 12, 4, 7, 5, 10, 0, 5, TurretType.BulletTurret) },
            { VehicleType.Lambo, new VehicleData(VehicleType.Lambo, 4500, CurrencyType.Coins, 8, 12, 4, 10, 4, 7, 5, 10, 0, 5, TurretType.LaserTurret) },
            { VehicleType.ArmySUV, new VehicleData(VehicleType.ArmySUV, 5500, CurrencyType.Coins, 4, 9, 4, 8, 6, 11, 5, 11, 0, 5, TurretType.BulletTurret) },
            { VehicleType.MonsterTruck, new VehicleData(VehicleType.MonsterTruck, 7000, CurrencyType.Coins, 4, 8, 5, 9, 8, 12, 5, 12, 0, 5, TurretType.LaserTurret) }
        };

        ProgressData.vehicleUpgrades = new Dictionary<VehicleType, VehicleUpgrades> {
            { VehicleType.Car, new VehicleUpgrades(80, 1.5f, 80, 1.5f, 80, 1.5f, 80, 1.5f, 0, 0)},
            { VehicleType.Ambulance, new VehicleUpgrades(180, 1.5f, 100, 1.5f, 100, 1.5f, 100, 1.5f, 0, 0)},
            { VehicleType.FBISUV, new VehicleUpgrades(160, 1.5f, 120, 1.5f, 150, 1.5f, 150, 1.5f, 0, 0)},
            { VehicleType.MuscleCar, new VehicleUpgrades(180, 1.6f, 170, 1.6f, 180, 1.5f, 180, 1.6f, 4800, 1.5f)},
            { VehicleType.HotRod, new VehicleUpgrades(150, 1.55f, 150, 1.5f, 150, 1.5f, 150, 1.6f, 4800, 1.5f)},
            { VehicleType.RallyCar, new VehicleUpgrades(170, 1.5f, 170, 1.5f, 170, 1.7f, 170, 1.55f, 4800, 1.5f)},
            { VehicleType.Lambo, new VehicleUpgrades(200, 1.45f, 400, 1.4f, 185, 1.75f, 185, 1.55f, 5600, 1.5f)},
            { VehicleType.ArmySUV, new VehicleUpgrades(200, 1.7f, 200, 1.6f, 200, 1.6f, 200, 1.7f, 4800, 1.5f)},
            { VehicleType.MonsterTruck, new VehicleUpgrades(200, 1.7f, 200, 1.5f, 200, 1.5f, 200, 1.7f, 5600, 1.5f)},
        };

        vehicles = new Dictionary<VehicleType, Vehicle> {
            { VehicleType.Car, new Vehicle(VehicleType.Car, false) },
            { VehicleType.Ambulance, new Vehicle(VehicleType.Ambulance, true) },
            { VehicleType.FBISUV, new Vehicle(VehicleType.FBISUV, true) },
            { VehicleType.MuscleCar, new Vehicle(VehicleType.MuscleCar, true) },
            { VehicleType.HotRod, new Vehicle(VehicleType.HotRod, true) },
            { VehicleType.RallyCar, new Vehicle(VehicleType.RallyCar, true) },
            { VehicleType.Lambo, new Vehicle(VehicleType.Lambo, true) },
            { VehicleType.ArmySUV, new Vehicle(VehicleType.ArmySUV, true) },
            { VehicleType.MonsterTruck, new Vehicle(VehicleType.MonsterTruck, true) }
        };

        // Unlocks the selected vehicle, Car at this point, through IsLocked, whatever flag its
        // constructor received above.
        Vehicle v;
        if (vehicles.TryGetValue(selectedVehicle, out v)) {
            v.IsLocked = false;
        }
    }

    /// <summary>
    /// Types missing from vehicles count as locked.
    /// </summary>
    public bool IsVehicleLocked(VehicleType type) {
        Vehicle v;
        if (vehicles.TryGetValue(type, out v)) {
            return v.IsLocked;
        }
        return true;
    }

    /// <summary>
    /// A value outside the array range throws IndexOutOfRangeException instead of returning locked.
    /// </summary>
    public bool IsAreaLocked(AreaType type) {
        return areaLocked[(int)type];
    }

    public void UnlockArea(AreaType type) {
        areaLocked[(int)type] = false;
    }

    public Vehicle GetSelectedVehicle() {
        Vehicle v = null;
        if (vehicles.TryGetValue(selectedVehicle, out v)) {
            return v;
        }
        return null;
    }
    /// <summary>
    /// Price of one upgrade level for one stat of the selected vehicle: starting * gpRatio^upgrade,
    /// rounded to the nearest ten. Only levels 1 through 12 are priced. Level 0, levels above 12,
    /// an unknown vehicle or a stat without costs all give 0. Example: starting 80, gpRatio 1.5 and
    /// level 3 give 80 * 3.375 = 270.
    /// </summary>
    public int GetSelectedVehicleUpgradePrice(int upgrade, UpgradableStat.Stat stat) {
        VehicleUpgrades v;
        if (ProgressData.vehicleUpgrades.TryGetValue(selectedVehicle, out v)) {
            if (upgrade > 0 && upgrade < 13) {
                StatCosts s;
                if (v.vehicleUpgrades.TryGetValue(stat, out s)) {
                    float raw = s.starting * UnityEngine.Mathf.Pow(s.gpRatio, upgrade);
                    return RoundToTen(raw);
                }
                return 0;
            }
            return 0;
        }
        return 0;
    }

    /// <summary>
    /// Divides by ten, rounds to an integer and scales back up, e.g. 283 -&gt; 28.3 -&gt; 28 -&gt;
    /// 280. Mathf.RoundToInt sends exact halves to the even integer, so 125 gives 120 while 135
    /// gives 140.
    /// </summary>
    public int RoundToTen(float value) {
        return UnityEngine.Mathf.RoundToInt(value / 10) * 10;
    }

    /// <summary>
    /// Any CurrencyType other than Zollars and Coins reports 0 funds.
    /// </summary>
    public int GetAvailableFunds(CurrencyType currency) {
        switch (currency) {
            case CurrencyType.Zollars:
                return dollars;
            case CurrencyType.Coins:
                return coins;
            default:
                break;
        }
        return 0;
    }

    /// <summary>
    /// Subtracts the amount as given, with no balance check here. An unlisted currency changes
    /// neither field.
    /// </summary>
    public void RemoveFunds(CurrencyType currency, int funds) {
        switch (currency) {
            case CurrencyType.Zollars:
                dollars -= funds;
                break;
            case CurrencyType.Coins:
                coins -= funds;
                break;
            default:
                return;
        }
    }
}
