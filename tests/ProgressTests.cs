/*
 * Tests for saved progress and its sync with PlayFab after Google sign-in. One test changes
 * progress in one start and reads it back in a new Runner on the same data folder. Another checks
 * Data's pricing, funds and lock rules on a fresh Data. The online tests cover three cases. A
 * first start pushes local progress to the server. Newer server data is merged with local data,
 * and another account's local data is replaced. Failed sign-in, login or data reads show their
 * messages, and a later change is pushed once reads work again.
 */
using System.Collections.Generic;
using GooglePlayGames;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ProgressTests
{
	// What the player changes is saved by SetDirty and is there after a new start.
	[Fact]
	public void ProgressSavedInOneStartIsThereAfterANewStart()
	{
		Runner runner = World.Start("Menu");
		// The folder is kept so the second start reads the same saved files.
		string folder = Application.persistentDataPath;
		World.MenuReady();
		Assert.False(ProgressData.data.IsVehicleLocked(VehicleType.Car));
		Assert.True(ProgressData.data.IsVehicleLocked(VehicleType.Ambulance));
		Assert.Equal(VehicleType.Car, ProgressData.data.selectedVehicle);
		Assert.False(ProgressData.data.IsAreaLocked(AreaType.FARM));
		Assert.True(ProgressData.data.IsAreaLocked(AreaType.SUBURB));
		Assert.Equal(AreaType.FARM, ProgressData.data.selectedArea);

		// 3500 dollars covers the ambulance's 3000 price, leaving 500 after the purchase.
		ProgressData.data.dollars = 3500;
		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuPlay");
		runner.Execute("click MenuUI/Zones/imgButtonOverlay/btnZonesNext");
		runner.Execute("click MenuUI/Keys/KeyControl/Ambulance");
		runner.Execute("click MenuUI/Keys/imgButtonOverlay/btnUnlockCar");
		runner.Execute("click MenuUI/Message/MessageBox/Box/Buttons/btnContinue");
		Assert.False(ProgressData.data.IsVehicleLocked(VehicleType.Ambulance));

		// A new Runner on the same folder stands in for a fresh start of the game.
		runner = new Runner();
		runner.Start("Menu", folder);
		MenuUI menu = World.MenuReady();
		Assert.Equal(500, ProgressData.data.dollars);
		Assert.False(ProgressData.data.IsVehicleLocked(VehicleType.Ambulance));
		// Buying the ambulance also selected it, and the choice was saved.
		Assert.Equal(VehicleType.Ambulance, ProgressData.data.selectedVehicle);
		Assert.Equal(3000, ProgressData.data.vehicles[VehicleType.Ambulance].unlockPrice);
		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuPlay");
		runner.Execute("click MenuUI/Zones/imgButtonOverlay/btnZonesNext");
		Assert.Equal("500", menu.keysMenu.txtDollars.text);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void DataRules()
	{
		World.Start("Menu");
		Data data = new Data();
		// Upgrade prices: levels 1 to 12 only, starting price times ratio^level, rounded to ten.
		Assert.Equal(120, data.GetSelectedVehicleUpgradePrice(1, UpgradableStat.Stat.Power));
		Assert.Equal(180, data.GetSelectedVehicleUpgradePrice(2, UpgradableStat.Stat.Power));
		Assert.Equal(10380, data.GetSelectedVehicleUpgradePrice(12, UpgradableStat.Stat.Power));
		Assert.Equal(0, data.GetSelectedVehicleUpgradePrice(0, UpgradableStat.Stat.Power));
		Assert.Equal(0, data.GetSelectedVehicleUpgradePrice(13, UpgradableStat.Stat.Power));
		data.selectedVehicle = VehicleType.MuscleCar;
		// Prices depend on vehicle and stat: the muscle car's first weapon level costs 7200.
		Assert.Equal(7200, data.GetSelectedVehicleUpgradePrice(1, UpgradableStat.Stat.Weapon));
		// Halves round to the even ten: 125 becomes 120 and 135 becomes 140.
		Assert.Equal(120, data.RoundToTen(125f));
		Assert.Equal(140, data.RoundToTen(135f));

		// Funds per currency; removing has no balance check.
		data.dollars = 100;
		data.coins = 50;
		Assert.Equal(100, data.GetAvailableFunds(CurrencyType.Zollars));
		Assert.Equal(50, data.GetAvailableFunds(CurrencyType.Coins));
		// 50 coins minus 80 leaves -30, and 100 dollars minus 40 leaves 60. Zollars are the
		// dollars field.
		data.RemoveFunds(CurrencyType.Coins, 80);
		data.RemoveFunds(CurrencyType.Zollars, 40);
		Assert.Equal(-30, data.coins);
		Assert.Equal(60, data.dollars);

		// Locks: a vehicle missing from the table counts as locked.
		Assert.True(data.IsVehicleLocked(VehicleType.Ambulance));
		Assert.False(data.IsVehicleLocked(VehicleType.Car));
		// Removing the car from the table makes it count as locked.
		data.vehicles.Remove(VehicleType.Car);
		Assert.True(data.IsVehicleLocked(VehicleType.Car));
		Assert.False(data.IsAreaLocked(AreaType.FARM));
		Assert.True(data.IsAreaLocked(AreaType.SUBURB));
		Assert.True(data.IsAreaLocked(AreaType.SHIPYARD));
	}

	// Sign-in, PlayFab login and the first sync push the local progress to the server.
	[Fact]
	public void FirstStartOnlinePushesTheLocalProgressToTheServer()
	{
		World.Start("Intro");
		MenuUI menu = World.MenuReady();
		Assert.False(menu.mainMenu.loadingCircle.activeSelf);
		Assert.False(menu.messageBox.gameObject.activeSelf);
		string id = PF_Helpers.PlayFabUserID;
		Assert.NotNull(id);
		Assert.Equal(id, ProgressData.data.PlayFabID);
		// The PlayFab display name is set to the Play Games account name.
		Assert.Equal(PlayGamesPlatform.AccountName, PlayFabServer.GetDisplayName(id));

		Dictionary<string, UserDataRecord> server = PlayFabServer.GetUserData(id);
		// Areas are stored as "0" for unlocked and "1" for locked; vehicles are stored as JSON.
		Assert.Equal(ProgressData.data.lastUpdate.ToString(), server["LastUpdate"].Value);
		Assert.Equal("0", server["ZombiesKilled"].Value);
		Assert.Equal("1", server["ShowADS"].Value);
		Assert.Equal("0", server["Area_FARM"].Value);
		Assert.Equal("1", server["Area_SHIPYARD"].Value);
		Vehicle car = JsonUtility.FromJson<Vehicle>(server["Vehicle_Car"].Value);
		Assert.False(car.IsLocked);
		Assert.Equal(2, car.power);
		Assert.True(JsonUtility.FromJson<Vehicle>(server["Vehicle_MonsterTruck"].Value).IsLocked);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ServerNewerMergesUnlocksKillRecordAndVehiclesAndAnotherAccountsDataIsDropped()
	{
		World.Start("Menu");
		// The server already holds this player's newer progress (written before the menu's login).
		string token = PlayGamesPlatform.Instance.GetAccessToken();
		string id = null;
		PlayFabClientAPI.LoginWithGoogleAccount(new LoginWithGoogleAccountRequest { AccessToken = token, CreateAccount = true }, r => id = r.PlayFabId, null);
		Engine.Step();
		Vehicle ambulance = new Vehicle(VehicleType.Ambulance, false);
		ambulance.power = 7;
		var serverData = new Dictionary<string, string> {
			{ "LastUpdate", "4000000000" }, { "ZombiesKilled", "50" }, { "Vehicle_Ambulance", JsonUtility.ToJson(ambulance) },
			{ "Area_FARM", "0" }, { "Area_SUBURB", "0" }, { "Area_CITY", "1" }, { "Area_SHIPYARD", "1" }, { "ShowADS", "0" } };
		PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = serverData }, null, null);
		// Forgetting the credentials leaves the menu to log in anew.
		PlayFabClientAPI.ForgetAllCredentials();
		// The local progress: this account's, SHIPYARD unlocked, a larger kill record.
		ProgressData.data.PlayFabID = id;
		ProgressData.data.areaLocked[(int)AreaType.SHIPYARD] = false;
		ProgressData.data.zombiesKilledRecord = 80;
		World.MenuReady();

		// Unlocks from either side are kept: SUBURB from the server, SHIPYARD from the local data.
		// CITY stays locked because both sides lock it.
		Assert.False(ProgressData.data.IsAreaLocked(AreaType.SUBURB));
		Assert.False(ProgressData.data.IsAreaLocked(AreaType.SHIPYARD));
		Assert.True(ProgressData.data.IsAreaLocked(AreaType.CITY));
		// The kill record keeps the larger value: local 80 over the server's 50.
		Assert.Equal(80, ProgressData.data.zombiesKilledRecord);
		Vehicle merged = ProgressData.data.vehicles[VehicleType.Ambulance];
		Assert.False(merged.IsLocked);
		Assert.Equal(7, merged.power);
		Assert.Equal(3000, merged.unlockPrice);
		// Ads removed on another device stay removed here.
		Assert.False(ProgressData.data.showAds);

		// Data saved under another account is replaced by a new Data before the server's is merged in.
		ProgressData.data.PlayFabID = "another account";
		ProgressData.data.dollars = 500;
		// Only two keys are written here; the earlier keys, such as Area_SUBURB "0", stay on the
		// server.
		PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = new Dictionary<string, string> { { "LastUpdate", "4000000001" }, { "ZombiesKilled", "120" } } }, null, null);
		// Calling the login callback directly runs the sync again without a new sign-in.
		Object.FindObjectOfType<ProgressData>().OnPlayFabAuthSucess();
		Engine.Step();
		Assert.Equal(0, ProgressData.data.dollars);
		Assert.Equal(id, ProgressData.data.PlayFabID);
		// SHIPYARD was unlocked only in the discarded local data, so it is locked again.
		Assert.True(ProgressData.data.IsAreaLocked(AreaType.SHIPYARD));
		Assert.False(ProgressData.data.IsAreaLocked(AreaType.SUBURB));
		Assert.Equal(120, ProgressData.data.zombiesKilledRecord);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void FailedSignInLoginOrDataReadShowItsMessage()
	{
		// Google sign-in fails while online.
		World.Start("Intro");
		// The flag is set after the start but before the menu is waited for, so the sign-in it
		// triggers fails.
		PlayGamesPlatform.FailSignIn = true;
		MenuUI menu = World.MenuReady();
		Assert.Equal("Failed to authenticate with the server.", menu.messageBox.txtMessage.text);
		Assert.True(menu.messageBox.gameObject.activeSelf);

		// The same failure offline shows nothing.
		World.Start("Intro");
		PlayGamesPlatform.FailSignIn = true;
		// The same failure with no internet shows no message.
		Application.internetReachability = NetworkReachability.NotReachable;
		menu = World.MenuReady();
		Assert.False(menu.messageBox.gameObject.activeSelf);

		// PlayFab refuses the login.
		World.Start("Intro");
		// PlayFab refuses this call while it is in the failing list.
		PlayFabServer.FailingCalls.Add("LoginWithGoogleAccount");
		menu = World.MenuReady();
		Assert.Equal("Failed to authenticate with the server.", menu.messageBox.txtMessage.text);
		Assert.False(PlayFabClientAPI.IsClientLoggedIn());

		// The player's data can't be read: the sync ends as failed, and nothing is pushed over it.
		World.Start("Intro");
		PlayFabServer.FailingCalls.Add("GetUserData");
		menu = World.MenuReady();
		Assert.Equal("Failed to get data from the server.", menu.messageBox.txtMessage.text);
		Assert.True(menu.messageBox.gameObject.activeSelf);
		Engine.Run(0.5f);
		// Half a second later the server still holds nothing for this account.
		Assert.Empty(PlayFabServer.GetUserData(PF_Helpers.PlayFabUserID));
		// Read again, the account with no data yet takes the next change.
		PlayFabServer.FailingCalls.Clear();
		// Once reads succeed, marking the data dirty pushes it to the server.
		ProgressData.SetDirty();
		Engine.Run(0.5f);
		Assert.Equal(ProgressData.data.lastUpdate.ToString(), PlayFabServer.GetUserData(PF_Helpers.PlayFabUserID)["LastUpdate"].Value);
	}
}
