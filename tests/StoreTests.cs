/*
 * Walks a fresh player into the coin store by clicks and checks purchases against a payment flag.
 * An unpaid buy is refused and reported. A paid one adds its pack, updates the label and the save,
 * and sends its event. Remove-ads turns adverts off. Restore is checked twice: once succeeding,
 * once with the user-data call made to fail. Each test runs the shared helper first, since the
 * store is reached only through the Play, Next and Store clicks.
 */
using System.Linq;
using PlayFab;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class StoreTests
{
	/// <summary>A new player reaches the store from the keys page (Play, Next, Store).</summary>
	static Runner OpenStoreFromKeys(out MenuUI menu)
	{
		Runner runner = World.Start("Intro");
		Assert.True(World.RunUntil(() => SceneManager.GetActiveScene().name == "Menu", 2f));
		// The local copy m exists because a lambda cannot capture an out parameter.
		MenuUI m = menu = Object.FindObjectOfType<MenuUI>();
		// Clicks are issued only after Play is visible, which marks the end of the startup sync.
		Assert.True(World.RunUntil(() => m.mainMenu.btnPlay.gameObject.activeInHierarchy, 5f));
		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuPlay");
		runner.Execute("click MenuUI/Zones/imgButtonOverlay/btnZonesNext");
		runner.Execute("click MenuUI/Keys/imgButtonOverlay/btnKeysStore");
		Assert.True(menu.storeMenu.gameObject.activeInHierarchy);
		return runner;
	}

	[Fact]
	public void APackIsAddedAndSavedOnlyWhenTheStorePaysAndRemoveAdsTurnsAdsOff()
	{
		MenuUI menu;
		Runner runner = OpenStoreFromKeys(out menu);
		Store store = menu.storeMenu;
		Assert.Equal("PURCHASE COINS", store.txtTitle.text);
		Assert.Equal("500", GameObject.Find("MenuUI/Store/Board/CoinsTab/Small/imgTopBox/txtCurrencyGained").GetComponent<UnityEngine.UI.Text>().text);
		runner.Execute("click MenuUI/Store/Tabs/tabZollars");
		Assert.Equal("PURCHASE ZOLLARS", store.txtTitle.text);
		// GameObject.Find returns null for inactive objects, so this shows the coin board is
		// hidden once the zollar tab is chosen.
		Assert.Null(GameObject.Find("MenuUI/Store/Board/CoinsTab"));
		runner.Execute("click MenuUI/Store/Tabs/tabCoins");

		// Not paid: refused, nothing added, IAPFailed sent.
		runner.Execute("click MenuUI/Store/Board/CoinsTab/Small/btnBuy");
		Assert.Equal("Purchase unsuccessful.", MenuUI.Message.txtMessage.text);
		// A fresh data folder starts at zero coins, so any coins added by the refused purchase
		// would show here.
		Assert.Equal(0, ProgressData.data.coins);
		SentEvent failed = Analytics.sentEvents.Last();
		Assert.Equal("IAPFailed", failed.name);
		Assert.Equal("SmallAmountOfCoins", failed.parameters["ItemBought"]);
		runner.Execute("click MenuUI/Message/MessageBox/Box/Buttons/btnContinue");

		// Paid: the pack's amount is added, shown and saved, and the IAP event sent.
		UnityPurchasing.PayNextPurchase = true;
		runner.Execute("click MenuUI/Store/Board/CoinsTab/Small/btnBuy");
		Assert.Equal("Purchase successful!\n500 coins added!", MenuUI.Message.txtMessage.text);
		Assert.Equal(500, ProgressData.data.coins);
		Assert.Equal("500", store.txtCoins.text);
		Assert.Equal("IAP", Analytics.sentEvents.Last().name);
		Data saved = new Data();
		// Loading into a new Data reads the saved values back, so 500 here shows the coins were
		// saved and not only held in ProgressData.data.
		SaveHelpers.Load(ref saved);
		Assert.Equal(500, saved.coins);
		runner.Execute("click MenuUI/Message/MessageBox/Box/Buttons/btnContinue");

		// Remove adverts asks first; paid, ads are off and saved, its button hides, Exit stays.
		Assert.True(ProgressData.data.showAds);
		runner.Execute("click MenuUI/Store/btnRemoveAds");
		Assert.Equal("remove adverts", MenuUI.Message.txtMessage.text);
		// The flag is set after the confirmation box opens and before Continue, the click that
		// carries out the purchase.
		UnityPurchasing.PayNextPurchase = true;
		runner.Execute("click MenuUI/Message/MessageBox/Box/Buttons/btnContinue");
		Assert.False(ProgressData.data.showAds);
		Assert.False(store.btnRemoveAds.gameObject.activeInHierarchy);
		SaveHelpers.Load(ref saved);
		Assert.False(saved.showAds);
		runner.Execute("click MenuUI/Message/MessageBox/Box/Buttons/btnContinue");
		runner.Execute("click MenuUI/Store/btnStoreExit");
		Assert.True(menu.keysMenu.gameObject.activeInHierarchy);
		Assert.False(store.gameObject.activeInHierarchy);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void RestoreSaysWhetherTheSyncSucceeded()
	{
		MenuUI menu;
		Runner runner = OpenStoreFromKeys(out menu);
		runner.Execute("click MenuUI/Store/btnRestorePurchases");
		Assert.Equal("restore previous purchases", MenuUI.Message.txtMessage.text);
		runner.Execute("click MenuUI/Message/MessageBox/Box/Buttons/btnContinue");
		// Restoring ends some frames later, so frames run until the message text changes; the
		// Continue button showing again lets the box be closed.
		Assert.True(World.RunUntil(() => MenuUI.Message.txtMessage.text == "restoring successful", 2f));
		Assert.True(MenuUI.Message.btnContinue.gameObject.activeInHierarchy);
		runner.Execute("click MenuUI/Message/MessageBox/Box/Buttons/btnContinue");

		// Naming the call in FailingCalls makes it fail, so the same restore clicks now end in the
		// failure message.
		PlayFabServer.FailingCalls.Add("GetUserData");
		runner.Execute("click MenuUI/Store/btnRestorePurchases");
		runner.Execute("click MenuUI/Message/MessageBox/Box/Buttons/btnContinue");
		Assert.True(World.RunUntil(() => MenuUI.Message.txtMessage.text == "restoring failed", 2f));
		Assert.True(MenuUI.Message.btnContinue.gameObject.activeInHierarchy);
	}
}
