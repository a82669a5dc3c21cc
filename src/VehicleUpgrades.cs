using System.Collections.Generic;

/// <summary>
/// Upgrade costs of one vehicle type: a starting price and growth ratio per stat.
/// </summary>
public class VehicleUpgrades {

	public Dictionary<UpgradableStat.Stat, StatCosts> vehicleUpgrades;

	/// <summary>
	/// Pairs come in the order power, handling, weight, fuel, weapon, as in Data's table.
	/// </summary>
	public VehicleUpgrades(int powerStart, float powerRatio, int handlingStart, float handlingRatio,
		int weightStart, float weightRatio, int fuelStart, float fuelRatio, int weaponStart, float weaponRatio) {
		vehicleUpgrades = new Dictionary<UpgradableStat.Stat, StatCosts> {
			{ UpgradableStat.Stat.Power, new StatCosts(powerStart, powerRatio) },
			{ UpgradableStat.Stat.Handling, new StatCosts(handlingStart, handlingRatio) },
			{ UpgradableStat.Stat.Weight, new StatCosts(weightStart, weightRatio) },
			{ UpgradableStat.Stat.Fuel, new StatCosts(fuelStart, fuelRatio) },
			{ UpgradableStat.Stat.Weapon, new StatCosts(weaponStart, weaponRatio) }
		};
	}
}
