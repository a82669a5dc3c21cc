/*
 * Shows and sells upgrades for one stat of one vehicle. Initialise must run first: it stores the
 * upgrade callback, the two currency sprites and the funds dialog, finds any unassigned children
 * by name, and wires the button to Upgrade. UpdateStat then sets which stat and vehicle the panel
 * is for and redraws the level, price and button. Upgrade works on whatever pair UpdateStat last
 * set. GetValue and SetValue map each Stat to the vehicle's matching fields, so both read and
 * write the same stat.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Keys page panel for one stat of the shown vehicle: its level between the vehicle's minimum and
/// maximum, and a button that buys the next level in the vehicle's own currency.
/// </summary>
public class UpgradableStat : MonoBehaviour {

	public enum Stat { Power, Handling, Weight, Fuel, Weapon }

	public Text txtLevel;
	public Button btnUpgrade;
	public Text txtPrice;
	public Image imgCurrency;

	UnityAction onUpgrade;
	Sprite zollarImage, coinImage;
	GetMoreFunds getMoreFunds;

	Stat stat;
	Vehicle vehicle;

	public void Initialise (UnityAction onUpgrade, Sprite zollarImage, Sprite coinImage, GetMoreFunds getMoreFunds) {
		this.onUpgrade = onUpgrade;
		this.zollarImage = zollarImage;
		this.coinImage = coinImage;
		this.getMoreFunds = getMoreFunds;

		if (txtLevel == null) { Debug.LogWarningFormat("GameObject {0} has variable 'txtLevel' unassigned.", gameObject.name);     txtLevel = transform.Find("txtLevel").GetComponent<Text>(); }
		if (btnUpgrade == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnUpgrade' unassigned.", gameObject.name);     btnUpgrade = transform.Find("btnUpgrade").GetComponent<Button>(); }
		if (txtPrice == null) { Debug.LogWarningFormat("GameObject {0} has variable 'txtPrice' unassigned.", gameObject.name);     txtPrice = btnUpgrade.transform.Find("txtPrice").GetComponent<Text>(); }
		if (imgCurrency == null) { Debug.LogWarningFormat("GameObject {0} has variable 'imgCurrency' unassigned.", gameObject.name);     imgCurrency = btnUpgrade.transform.Find("imgCurrency").GetComponent<Image>(); }

		btnUpgrade.onClick.AddListener(Upgrade);
	}

	/// <summary>
	/// Levels count from the vehicle's minimum: the next level's price is that of level
	/// (value - min + 1). A locked vehicle (no price shown) or a stat at its maximum can't be upgraded.
	/// </summary>
	public void UpdateStat (Stat stat, Vehicle vehicle) {
		this.stat = stat;
		this.vehicle = vehicle;

		int min, max;
		int value = GetValue(out min, out max);
		// The level is shown relative to the minimum: power 3 with min 2 and max 7 shows "1/5".
		txtLevel.text = string.Format("{0}/{1}", value - min, max - min);

		imgCurrency.sprite = vehicle.currency == CurrencyType.Coins ? coinImage : zollarImage;
		bool canUpgrade = !vehicle.IsLocked && value < max;
		imgCurrency.gameObject.SetActive(canUpgrade);
		// A locked vehicle below its maximum shows an empty price. Once the value reaches max,
		// "MAX" shows even if the vehicle is locked.
		txtPrice.text = canUpgrade ? GetPrice(value, min).ToString() : value < max ? "" : "MAX";
		btnUpgrade.interactable = canUpgrade;
	}

	int GetPrice (int value, int min) {
		// Asks for the price of level value - min + 1: value 3 with min 2 asks for level 2's
		// price.
		return ProgressData.data.GetSelectedVehicleUpgradePrice(value - min + 1, stat);
	}

	void Upgrade () {
		int min, max;
		int value = GetValue(out min, out max);
		// Repeats UpdateStat's check so a click never buys past the maximum or on a locked
		// vehicle.
		if (vehicle.IsLocked || max <= value) { return; }

		CurrencyType currency = vehicle.currency;
		int price = GetPrice(value, min);
		// When funds fall short, the funds dialog opens and nothing is spent.
		if (ProgressData.data.GetAvailableFunds(currency) < price) {
			// Zollars come from the store only; coins also from rewarded videos.
			getMoreFunds.Show(currency == CurrencyType.Coins ? coinImage : zollarImage);
			getMoreFunds.btnRewardedVideos.gameObject.SetActive(currency == CurrencyType.Coins);
			getMoreFunds.btnStore.gameObject.SetActive(true);
			return;
		}

		// Funds are taken before the stat rises. The progress is then marked dirty and analytics
		// records the new level, value + 1. onUpgrade runs last, only if it was given.
		ProgressData.data.RemoveFunds(currency, price);
		SetValue(value + 1);
		ProgressData.SetDirty();
		UnityAnalyticsManager.E_Upgrade(new UpgradeData {
			Vehicle_Type = vehicle.type.ToString(),
			Parameter = stat.ToString(),
			NewValue = (value + 1).ToString()
		});

		if (onUpgrade != null) { onUpgrade(); }
	}

	int GetValue (out int min, out int max) {
		switch (stat) {
			case Stat.Power: min = vehicle.minPower; max = vehicle.maxPower; return vehicle.power;
			case Stat.Handling: min = vehicle.minHandling; max = vehicle.maxHandling; return vehicle.handling;
			case Stat.Weight: min = vehicle.minWeight; max = vehicle.maxWeight; return vehicle.weight;
			case Stat.Fuel: min = vehicle.minFuel; max = vehicle.maxFuel; return vehicle.fuel;
			// Any Stat without its own case, Weapon included, reads the weapon fields.
			default: min = vehicle.minWeapon; max = vehicle.maxWeapon; return vehicle.weapon;
		}
	}

	void SetValue (int value) {
		switch (stat) {
			case Stat.Power: vehicle.power = value; break;
			case Stat.Handling: vehicle.handling = value; break;
			case Stat.Weight: vehicle.weight = value; break;
			case Stat.Fuel: vehicle.fuel = value; break;
			// Any Stat without its own case, Weapon included, writes vehicle.weapon, matching
			// GetValue.
			default: vehicle.weapon = value; break;
		}
	}
}
