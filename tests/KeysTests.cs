/*
 * Tests the vehicle page reached from the main menu: unlocking through the price dialog, upgrading
 * power, the funds screen opened by a shortage, and per-level upgrade prices up to the maximum.
 * OpenKeys starts the world as a returning player, waits for the menu's Keys button, sets the coin
 * and zollar balances, and then opens the page. Each test checks that the balances, the vehicle
 * data, the saved file and the displayed texts agree after every click.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class KeysTests
{
	/// <summary>
	/// This is the path prefix shared by every keys-page element that the clicks target.
	/// </summary>
	const string Keys = "MenuUI/Keys/";

	/// <summary>A returning player's menu after the sync, with the given balances, on the keys page.</summary>
	static KeysMenu OpenKeys(int dollars, int coins, out Runner runner)
	{
		runner = World.Start("Intro");
		// This must be set before the intro finishes, so the menu treats the player as returning.
		PlayerPrefs.SetInt("PP_Played", 1);
		Assert.True(World.RunUntil(() => SceneManager.GetActiveScene().name == "Menu", 2f));
		MenuUI menu = Object.FindObjectOfType<MenuUI>();
		Assert.True(World.RunUntil(() => menu.mainMenu.btnKeys.gameObject.activeInHierarchy, 5f));
		// The balances are set after the menu is ready, so these are the values the keys page
		// shows when it opens.
		ProgressData.data.dollars = dollars;
		ProgressData.data.coins = coins;
		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuKeys");
		Assert.True(menu.keysMenu.gameObject.activeSelf);
		return menu.keysMenu;
	}

	[Fact]
	public void UnlockingALockedVehicleThroughThePriceDialogThenUpgradingItsPower()
	{
		Runner runner;
		KeysMenu keys = OpenKeys(0, 1300, out runner);
		Assert.Equal("1300", keys.txtCoins.text);
		CarPreview scenery = Object.FindObjectOfType<MenuSceneController>().carPreview[0];

		// Clicking a locked key previews that vehicle, drawn in black, but the selection and the
		// scenery preview stay on the Car.
		runner.Execute("click " + Keys + "KeyControl/FBISUV");
		Assert.Equal(VehicleType.Car, ProgressData.data.selectedVehicle);
		Assert.True(keys.btnUnlockCar.gameObject.activeSelf);
		Assert.False(keys.btnPlay.gameObject.activeSelf);
		Assert.Equal("950", keys.txtCarPrice.text);
		Assert.True(keys.carPreview.vehicles[(int)VehicleType.FBISUV].activeSelf);
		Assert.Equal(Color.black, keys.carPreview.carMaterials[(int)VehicleType.FBISUV].color);
		Assert.True(scenery.vehicles[(int)VehicleType.Car].activeSelf);
		// A locked vehicle's panels show its levels and no price.
		Assert.Equal("0/3", keys.powerUpgrade.txtLevel.text);
		Assert.Equal("", keys.powerUpgrade.txtPrice.text);
		Assert.False(keys.powerUpgrade.imgCurrency.gameObject.activeSelf);

		// Unlocking asks for confirmation first; only Continue pays, and 1300 − 950 leaves 350.
		runner.Execute("click " + Keys + "imgButtonOverlay/btnUnlockCar");
		Assert.Equal("Purchase vehicle for 950 Coins?", MenuUI.Message.txtMessage.text);
		runner.Execute("click MenuUI/Message/MessageBox/Box/Buttons/btnContinue");
		Assert.Equal(350, ProgressData.data.coins);
		Assert.Equal("350", keys.txtCoins.text);
		Assert.False(ProgressData.data.IsVehicleLocked(VehicleType.FBISUV));
		Assert.Equal(VehicleType.FBISUV, ProgressData.data.selectedVehicle);
		Assert.True(keys.btnPlay.gameObject.activeSelf);
		Assert.False(keys.btnUnlockCar.gameObject.activeSelf);
		// Once unlocked, the FBISUV key turns white, the vehicle becomes selected, and Play
		// replaces the unlock button.
		Assert.Equal(Color.white, keys.keyControl.transform.Find("FBISUV").GetComponent<UnityEngine.UI.Image>().color);
		Assert.True(scenery.vehicles[(int)VehicleType.FBISUV].activeSelf);
		// The purchase is already saved to disk before any other action.
		Data saved = new Data();
		SaveHelpers.Load(ref saved);
		Assert.False(saved.IsVehicleLocked(VehicleType.FBISUV));
		Assert.Equal(350, saved.coins);

		// FBISUV's power: 3 to 6, the first level's price 160 × 1.5 = 240, paid in coins.
		Assert.Equal("0/3", keys.powerUpgrade.txtLevel.text);
		Assert.Equal("240", keys.powerUpgrade.txtPrice.text);
		// One click pays the 240 shown, so 350 − 240 leaves 110, and power goes from 3 to 4 with
		// the level text at 1/3.
		runner.Execute("click " + Keys + "Stats/pnlUpgradePower/btnUpgrade");
		Vehicle fbi = ProgressData.data.vehicles[VehicleType.FBISUV];
		Assert.Equal(4, fbi.power);
		Assert.Equal(110, ProgressData.data.coins);
		Assert.Equal("110", keys.txtCoins.text);
		Assert.Equal("1/3", keys.powerUpgrade.txtLevel.text);
		SaveHelpers.Load(ref saved);
		Assert.Equal(4, saved.vehicles[VehicleType.FBISUV].power);
		// Each upgrade sends an Upgrade analytics event naming the parameter and its new value as
		// strings.
		Assert.Contains(UnityEngine.Analytics.Analytics.sentEvents, e => e.name == "Upgrade" && (string)e.parameters["Parameter"] == "Power" && (string)e.parameters["NewValue"] == "4");

		// Reopened, the page reselects the saved vehicle.
		runner.Execute("click " + Keys + "imgButtonOverlay/btnKeysHome");
		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuKeys");
		Assert.Same(fbi, keys.selectedVehicle);
		Assert.True(keys.keyControl.transform.Find("FBISUV").GetComponent<VehicleKey>().isSelected);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ShortOfFundsOpensGetMoreFundsWithTheCurrencyAndChangesNothing()
	{
		Runner runner;
		KeysMenu keys = OpenKeys(100, 100, out runner);
		GetMoreFunds funds = keys.getMoreFunds;

		// Ambulance costs 3000 zollars: the button greys and offers the store only.
		runner.Execute("click " + Keys + "KeyControl/Ambulance");
		// Unaffordable buttons are only tinted with their disabled colour; they stay clickable,
		// and the click opens the funds screen instead of the dialog.
		Assert.Equal(keys.btnUnlockCar.colors.disabledColor, keys.btnUnlockCar.targetGraphic.color);
		runner.Execute("click " + Keys + "imgButtonOverlay/btnUnlockCar");
		Assert.True(funds.gameObject.activeSelf);
		Assert.Same(keys.zollarImage, funds.imgCurrency.sprite);
		// Rewarded videos are offered only when the missing currency is coins.
		Assert.False(funds.btnRewardedVideos.gameObject.activeSelf);
		Assert.False(MenuUI.Message.gameObject.activeSelf);
		// Clicking the funds screen itself closes it.
		runner.Execute("click " + Keys + "GetMoreFunds");
		Assert.False(funds.gameObject.activeSelf);

		// The Car's first power level costs 120 zollars: coins' sprite never, the store only, nothing paid.
		runner.Execute("click " + Keys + "KeyControl/Car");
		runner.Execute("click " + Keys + "Stats/pnlUpgradePower/btnUpgrade");
		Assert.True(funds.gameObject.activeSelf);
		Assert.Same(keys.zollarImage, funds.imgCurrency.sprite);
		// The Car's power stays at 2, so nothing was bought.
		Assert.Equal(2, ProgressData.data.vehicles[VehicleType.Car].power);
		runner.Execute("click " + Keys + "GetMoreFunds");

		// FBISUV costs 950 coins: coins' sprite, with rewarded videos.
		runner.Execute("click " + Keys + "KeyControl/FBISUV");
		runner.Execute("click " + Keys + "imgButtonOverlay/btnUnlockCar");
		// A coin price swaps the funds screen's sprite to coins and shows the rewarded-video
		// button.
		Assert.Same(keys.coinImage, funds.imgCurrency.sprite);
		Assert.True(funds.btnRewardedVideos.gameObject.activeSelf);

		Assert.Equal(100, ProgressData.data.dollars);
		Assert.Equal(100, ProgressData.data.coins);
		Assert.True(ProgressData.data.IsVehicleLocked(VehicleType.Ambulance));
		Assert.True(ProgressData.data.IsVehicleLocked(VehicleType.FBISUV));
		Assert.Equal(VehicleType.Car, ProgressData.data.selectedVehicle);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void UpgradePricesGrowPerLevelAndTheMaximumCannotBePassed()
	{
		Runner runner;
		KeysMenu keys = OpenKeys(1000, 0, out runner);
		// The Car's power: 2 to 5, prices 80 × 1.5^level rounded to ten.
		string[] prices = { "120", "180", "270" };
		int dollars = 1000;
		for (int level = 0; level < 3; level++)
		{
			Assert.Equal(level + "/3", keys.powerUpgrade.txtLevel.text);
			Assert.Equal(prices[level], keys.powerUpgrade.txtPrice.text);
			runner.Execute("click " + Keys + "Stats/pnlUpgradePower/btnUpgrade");
			// The balance should run 1000 → 880 → 700 → 430.
			dollars -= int.Parse(prices[level]);
			Assert.Equal(dollars, ProgressData.data.dollars);
		}
		Assert.Equal("3/3", keys.powerUpgrade.txtLevel.text);
		// At 3/3 the price reads MAX and the button is not interactable. A further click leaves
		// power at 5 and the balance at 430.
		Assert.Equal("MAX", keys.powerUpgrade.txtPrice.text);
		Assert.False(keys.powerUpgrade.btnUpgrade.interactable);
		runner.Execute("click " + Keys + "Stats/pnlUpgradePower/btnUpgrade");
		Assert.Equal(5, ProgressData.data.vehicles[VehicleType.Car].power);
		Assert.Equal(dollars, ProgressData.data.dollars);
		Assert.Empty(Engine.exceptions);
	}
}
