/*
 * A menu page for choosing a vehicle, showing its preview, its unlock price or play button, five
 * upgradable stats, and the dollar and coin balances read from ProgressData. Initialise must run
 * first: it resolves references, hooks each upgrade panel back to PlayUpgradeSFX and
 * UpdateCurrency, and subscribes OnVehicleChange to OnVehicleChanged. Open and UnlockVehicle raise
 * OnVehicleChanged, which redraws the page for the new vehicle. When funds are short, the unlock
 * button opens the GetMoreFunds popup. Its rewarded-video button, like the page's own, shows an
 * advert and credits coins once the reward message is clicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;

public class KeysMenu : MonoBehaviour, IMenuPage {

	public Button btnPlay, btnStore, btnZones, btnHome;
	public Text txtInstruction;

	/// <summary>
	/// Invoked when Escape is pressed in Update; with no subscriber the key does nothing.
	/// </summary>
	public UnityAction OnClose;

	/// <summary>
	/// Initialise subscribes OnVehicleChange, so invoking this redraws the page for the given
	/// vehicle; callers here null-check it first.
	/// </summary>
	public UnityAction<Vehicle> OnVehicleChanged;
	public Vehicle selectedVehicle;
	public ScrollableKeys keyControl;

	[HeaderAttribute("CarPreview preview")]
	public UICarPreview carPreview;

	[HeaderAttribute("Car purchase")]
	public Text txtCarPrice;
	public Image imgCarPriceCurrency;
	public Button btnUnlockCar;
	public Sprite zollarImage, coinImage;

	[HeaderAttribute("Stats")]
	public UpgradableStat powerUpgrade;
	public UpgradableStat handlingUpgrade, weightUpgrade, fuelUpgrade, weaponUpgrade;
	AudioSource upgradeClickSFX;

	[HeaderAttribute("Currency")]
	public Text txtDollars;
	public Text txtCoins;

	[HeaderAttribute("Earn currency")]
	public Button btnWatchRewardedVid;
	/// <summary>
	/// Coins credited by GetReward for each completed rewarded video, e.g. a balance of 100 becomes
	/// 130.
	/// </summary>
	int coinsPerVideo = 30;


	public GetMoreFunds getMoreFunds;

	/// <summary>
	/// Currency of the locked vehicle last shown, set in OnVehicleChange and read by
	/// SetUnlockButtonType and OpenMoreFundsWindow, so both depend on OnVehicleChange having run
	/// for a locked vehicle.
	/// </summary>
	CurrencyType currency;
	/// <summary>
	/// The unlock button's original tint, captured in Initialise so OnVehicleChange can restore it
	/// after an unaffordable vehicle greyed it.
	/// </summary>
	Color defaultColor;

	// Use this for initialization
	public void Initialise () {
		if (btnPlay == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnPlay' unassigned.", gameObject.name);     btnPlay = transform.Find("imgButtonOverlay/btnKeysPlay").GetComponent<Button>(); }
		if (btnStore == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnStore' unassigned.", gameObject.name);     btnStore = transform.Find("imgButtonOverlay/btnKeysStore").GetComponent<Button>(); }
		if (btnZones == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnZones' unassigned.", gameObject.name);     btnZones = transform.Find("imgButtonOverlay/btnKeysZones").GetComponent<Button>(); }
		if (btnHome == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnHome' unassigned.", gameObject.name);     btnHome = transform.Find("imgButtonOverlay/btnKeysHome").GetComponent<Button>(); }

		if (btnWatchRewardedVid == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnWatchRewardedVid' unassigned.", gameObject.name);     btnWatchRewardedVid = transform.Find("imgButtonOverlay/btnWatchRewardedVid").GetComponent<Button>(); }
		btnWatchRewardedVid.onClick.AddListener(WatchRewardedVideo);

		if (txtInstruction == null) { Debug.LogWarningFormat("GameObject {0} has variable 'txtInstruction' unassigned.", gameObject.name);     txtInstruction = transform.Find("txtInstruction").GetComponent<Text>(); }

		// Car preview
		if (carPreview == null) { Debug.LogWarningFormat("GameObject {0} has variable 'carPreview' unassigned.", gameObject.name);     carPreview = transform.Find("CarPreview").GetComponent<UICarPreview>(); }

		// Car selection
		if (keyControl == null) { Debug.LogWarningFormat("GameObject {0} has variable 'keyControl' unassigned.", gameObject.name);     keyControl = transform.Find("KeyControl").GetComponent<ScrollableKeys>(); }

		// Car purchase
		if (btnUnlockCar == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnUnlockCar' unassigned.", gameObject.name);     btnUnlockCar = transform.Find("imgButtonOverlay/btnUnlockCar").GetComponent<Button>(); }
		// The price label is taken from the unlock button's target graphic, replacing any
		// inspector value; the cast throws if that graphic is not a Text.
		txtCarPrice = (Text)btnUnlockCar.targetGraphic;
		defaultColor = btnUnlockCar.targetGraphic.color;
		if (imgCarPriceCurrency == null) { Debug.LogWarningFormat("GameObject {0} has variable 'imgCarPriceCurrency' unassigned.", gameObject.name);     imgCarPriceCurrency = btnUnlockCar.transform.Find("imgCurrency").GetComponent<Image>(); }
		if (getMoreFunds == null) { Debug.LogWarningFormat("GameObject {0} has variable 'getMoreFunds' unassigned.", gameObject.name);     getMoreFunds = transform.Find("GetMoreFunds").GetComponent<GetMoreFunds>(); }
		// The popup is initialised here so its rewarded-video button is resolved before the next
		// line attaches a listener to it.
		getMoreFunds.Initialise();
		getMoreFunds.btnRewardedVideos.onClick.AddListener(WatchRewardedVideo);

		// Stats
		if (powerUpgrade == null) { Debug.LogWarningFormat("GameObject {0} has variable 'powerUpgrade' unassigned.", gameObject.name);     powerUpgrade = transform.Find("Stats/pnlUpgradePower").GetComponent<UpgradableStat>(); }
		if (handlingUpgrade == null) { Debug.LogWarningFormat("GameObject {0} has variable 'handlingUpgrade' unassigned.", gameObject.name);     handlingUpgrade = transform.Find("Stats/pnlUpgradeHandling").GetComponent<UpgradableStat>(); }
		if (weightUpgrade == null) { Debug.LogWarningFormat("GameObject {0} has variable 'weightUpgrade' unassigned.", gameObject.name);     weightUpgrade = transform.Find("Stats/pnlUpgradeWeight").GetComponent<UpgradableStat>(); }
		if (fuelUpgrade == null) { Debug.LogWarningFormat("GameObject {0} has variable 'fuelUpgrade' unassigned.", gameObject.name);     fuelUpgrade = transform.Find("Stats/pnlUpgradeFuel").GetComponent<UpgradableStat>(); }
		if (weaponUpgrade == null) { Debug.LogWarningFormat("GameObject {0} has variable 'weaponUpgrade' unassigned.", gameObject.name);     weaponUpgrade = transform.Find("Stats/pnlUpgradeWeapon").GetComponent<UpgradableStat>(); }

		// Each panel gets a callback that plays the click sound and refreshes the balances and all
		// five stats after an upgrade, plus both currency sprites and the funds popup.
		powerUpgrade.Initialise(() => {PlayUpgradeSFX();UpdateCurrency();}, zollarImage, coinImage, getMoreFunds);
		handlingUpgrade.Initialise(() => {PlayUpgradeSFX();UpdateCurrency();}, zollarImage, coinImage, getMoreFunds);
		weightUpgrade.Initialise(() => {PlayUpgradeSFX();UpdateCurrency();}, zollarImage, coinImage, getMoreFunds);
		fuelUpgrade.Initialise(() => {PlayUpgradeSFX();UpdateCurrency();}, zollarImage, coinImage, getMoreFunds);
		weaponUpgrade.Initialise(() => {PlayUpgradeSFX();UpdateCurrency();}, zollarImage, coinImage, getMoreFunds);

		// Currency
		if (txtDollars == null) { Debug.LogWarningFormat("GameObject {0} has variable 'txtDollars' unassigned.", gameObject.name);     txtDollars = transform.Find("Currency/Dollars/txtDollars").GetComponent<Text>(); }
		if (txtCoins == null) { Debug.LogWarningFormat("GameObject {0} has variable 'txtCoins' unassigned.", gameObject.name);     txtCoins = transform.Find("Currency/Coins/txtCoins").GetComponent<Text>(); }


		// Hook references
		keyControl.keysMenu = this;
		// With this subscription, Open and UnlockVehicle redraw the page through the event rather
		// than by calling OnVehicleChange directly.
		OnVehicleChanged += OnVehicleChange;
		// PlayUpgradeSFX plays this AudioSource, so an AudioSource must exist on the same
		// GameObject.
		upgradeClickSFX = GetComponent<AudioSource>();
	}

	public void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (OnClose != null) { OnClose.Invoke(); }
		}
	}

	/// <summary>
	/// Stores vehicle as selectedVehicle and redraws the page. A locked vehicle shows the unlock
	/// button and hides play. That button either asks for confirmation and then calls
	/// UnlockVehicle, or, when the price exceeds the balance, is greyed and opens the funds popup.
	/// Example: a price of 500 coins with 300 available takes the second branch. Stats are
	/// refreshed in either case.
	/// </summary>
	void OnVehicleChange(Vehicle vehicle) {
		selectedVehicle = vehicle;
		carPreview.Show(vehicle.type, vehicle.IsLocked);
		btnUnlockCar.gameObject.SetActive(vehicle.IsLocked);
		btnPlay.gameObject.SetActive(!vehicle.IsLocked);

		if (vehicle.IsLocked) {
			// Listeners are cleared because this runs on every vehicle change; a previous
			// vehicle's purchase action would otherwise also fire.
			btnUnlockCar.onClick.RemoveAllListeners();
			btnUnlockCar.targetGraphic.color = defaultColor;

			// Set the price text
			currency = vehicle.currency;
			txtCarPrice.text = vehicle.unlockPrice.ToString();
			SetUnlockButtonType();

			if (vehicle.unlockPrice <= ProgressData.data.GetAvailableFunds(currency)) {
				// The player has enough money to unlock the car
				string question = string.Format("Purchase vehicle for {0} {1}?", vehicle.unlockPrice, currency.ToString());
				btnUnlockCar.onClick.AddListener(
					() => MenuUI.Message.ShowDialog(question, UnlockVehicle, null)
				);
			} else {
				// Show more currency options
				btnUnlockCar.onClick.AddListener(OpenMoreFundsWindow);
				// Only the colour changes; the button stays clickable so it can still open the
				// funds popup.
				btnUnlockCar.targetGraphic.color = btnUnlockCar.colors.disabledColor;
			}
		}

		// Stats
		powerUpgrade.UpdateStat(UpgradableStat.Stat.Power, vehicle);
		handlingUpgrade.UpdateStat(UpgradableStat.Stat.Handling, vehicle);
		weightUpgrade.UpdateStat(UpgradableStat.Stat.Weight, vehicle);
		fuelUpgrade.UpdateStat(UpgradableStat.Stat.Fuel, vehicle);
		weaponUpgrade.UpdateStat(UpgradableStat.Stat.Weapon, vehicle);

		// Play is also made non-interactable when the vehicle is locked, on top of being hidden.
		btnPlay.interactable = !selectedVehicle.IsLocked;
	}

	/// <summary>
	/// Sets the currency icon and a fixed button tint from the currency field; any currency other
	/// than coins or zollars leaves both unchanged.
	/// </summary>
	void SetUnlockButtonType() {
		Image btnUnlockImage = btnUnlockCar.GetComponent<Image>();
		if (currency == CurrencyType.Coins) {
			imgCarPriceCurrency.sprite = coinImage;
			btnUnlockImage.color = new Color32(255, 164, 0, 255);
		}
		else if (currency == CurrencyType.Zollars) {
			imgCarPriceCurrency.sprite = zollarImage;
			btnUnlockImage.color = new Color32(65, 173, 0, 255);
		}
	}

	/// <summary>
	/// Picks the instruction text, with the shorter prompt once the player has played.
	/// </summary>
	public void SetHasPlayed(bool hasPlayed) {
		if (hasPlayed) {
			txtInstruction.text = "select a key";
		}
		else {
			txtInstruction.text = "select a key to start";
		}
	}

	/// <summary>
	/// Runs when the purchase dialog is confirmed. The balance is checked again because it may have
	/// changed since the button was set up; if it is still short, nothing happens. On success the
	/// price is deducted, and the vehicle is unlocked in the key control and made the saved
	/// selection. OnVehicleChanged then redraws the page, and ProgressData.SetDirty is called.
	/// </summary>
	public void UnlockVehicle() {
		if (MenuUI.PlayButtonClickSFX != null) { MenuUI.PlayButtonClickSFX(); }

        if (selectedVehicle.unlockPrice <= ProgressData.data.GetAvailableFunds(selectedVehicle.currency)) {
            ProgressData.data.RemoveFunds(selectedVehicle.currency, selectedVehicle.unlockPrice);
            UpdateCurrency();
            btnUnlockCar.gameObject.SetActive(false);
            btnPlay.gameObject.SetActive(true);

            // The vehicle is unlocked before OnVehicleChanged is raised, so the redraw shows play
            // instead of the unlock button.
            selectedVehicle.IsLocked = false;
            keyControl.UnlockVehicle(selectedVehicle);
            ProgressData.data.selectedVehicle = selectedVehicle.type;

            if (OnVehicleChanged != null) { OnVehicleChanged(selectedVehicle); }
            ProgressData.SetDirty();
        }
	}

	/// <summary>
	/// Shows the page and refreshes the balances. It restores the earlier key selection once the
	/// key control is initialised, redraws for the saved vehicle, and hides the funds popup. While
	/// the PP_HighlightZones preference is nonzero, the zones button glows until it is clicked.
	/// </summary>
	public void Open (IMenuPage previous) {
		gameObject.SetActive(true);
		UpdateCurrency();

		if (keyControl.isInitialised) {
			keyControl.SelectPreviouslySelectedKey();
		}
		if (OnVehicleChanged != null) { OnVehicleChanged(ProgressData.data.GetSelectedVehicle()); }

		getMoreFunds.gameObject.SetActive(false);		

		// PlayerPrefs.GetInt returns 0 for a missing key, so the glow is off unless the preference
		// was set.
		if (Convert.ToBoolean(PlayerPrefs.GetInt("PP_HighlightZones"))) {
			StartCoroutine(Glow());
			btnZones.onClick.AddListener(DisableGlow);
		}
	}
	/// <summary>
	/// Stores 0 so later Opens skip the glow, then removes itself from the button.
	/// </summary>
	void DisableGlow() {
		PlayerPrefs.SetInt("PP_HighlightZones", 0);
		btnZones.onClick.RemoveListener(DisableGlow);
	}

	/// <summary>
	/// Copies both balances to their labels and redraws every stat for selectedVehicle, so each
	/// stat reflects the new balance.
	/// </summary>
	void UpdateCurrency() {
		txtDollars.text = ProgressData.data.dollars.ToString();
		txtCoins.text = ProgressData.data.coins.ToString();

		// Update the stats with the new currency
		powerUpgrade.UpdateStat(UpgradableStat.Stat.Power, selectedVehicle);
		handlingUpgrade.UpdateStat(UpgradableStat.Stat.Handling, selectedVehicle);
		weightUpgrade.UpdateStat(UpgradableStat.Stat.Weight, selectedVehicle);
		fuelUpgrade.UpdateStat(UpgradableStat.Stat.Fuel, selectedVehicle);
		weaponUpgrade.UpdateStat(UpgradableStat.Stat.Weapon, selectedVehicle);
	}

	public void PlayUpgradeSFX() {
		upgradeClickSFX.Play();
	}

	/// <summary>
	/// An endless coroutine that pulses the zones button to a highlight colour and back to white,
	/// one second each way; it ends only when the coroutine is stopped, for example when the
	/// GameObject is deactivated.
	/// </summary>
	public IEnumerator Glow() {
		var duration = 1f;
		Image image = btnZones.GetComponent<Image>();
		Color highlightColor = new Color32(255, 105, 0, 255);
		while (true) {
			// button fade
			image.CrossFadeColor(highlightColor, duration, true, false);
			btnZones.targetGraphic.CrossFadeColor(highlightColor, duration, true, false);
			yield return new WaitForSeconds(duration);

			image.CrossFadeColor(Color.white, duration, true, false);
			btnZones.targetGraphic.CrossFadeColor(Color.white, duration, true, false);
			yield return new WaitForSeconds(duration);
		}
	}

	/// <summary>
	/// Opens the funds popup for the current currency: zollars offer only the store, while coins
	/// offer both rewarded videos and the store. Any other currency opens nothing.
	/// </summary>
	public void OpenMoreFundsWindow() {
		switch (currency) {
			case CurrencyType.Zollars: {
				getMoreFunds.Show(zollarImage);
				getMoreFunds.btnRewardedVideos.gameObject.SetActive(false);
				getMoreFunds.btnStore.gameObject.SetActive(true);
				break;
			}
			case CurrencyType.Coins: {
				getMoreFunds.Show(coinImage);
				getMoreFunds.btnRewardedVideos.gameObject.SetActive(true);
				getMoreFunds.btnStore.gameObject.SetActive(true);
				break;
			}
		}
	}


	/// <summary>
	/// Shows a button-less loading dialog, then requests a rewarded video, with OnRewardedVideoDone
	/// handling the result; both the page's button and the popup's button call this.
	/// </summary>
	void WatchRewardedVideo() {
		Debug.Log("Watch rewarded video");

		if (MenuUI.PlayButtonClickSFX != null) { MenuUI.PlayButtonClickSFX(); }

		MenuUI.Message.ShowDialog("loading...", null, false, null, false);
		MenuUI.Message.ShowLoadingBar();
		MenuUI.Message.HideButtons();
		FyberAdManager.ShowAdvert(FyberPlugin.AdFormat.REWARDED_VIDEO, OnRewardedVideoDone);
	}

	/// <summary>
	/// Hides the loading dialog first. A finished video shows a message whose click calls
	/// GetReward, a skip shows nothing, and any other result reports that no videos are available.
	/// </summary>
	void OnRewardedVideoDone(FyberAdManager.FyberAdResult result) {
		MenuUI.Message.HideMessage();

		switch (result) {
			case FyberAdManager.FyberAdResult.Finished: {
				MenuUI.Message.ShowMessage("Click here to collect reward!", TextAnchor.MiddleCenter, GetReward);
				break;
			}
			case FyberAdManager.FyberAdResult.Skipped: { break; }
			case FyberAdManager.FyberAdResult.NotAvailable:
			case FyberAdManager.FyberAdResult.Error:
			default: {
				MenuUI.Message.ShowMessage("No videos available at the moment.", TextAnchor.MiddleCenter);
				break;
			}
		}
	}

	/// <summary>
	/// Handles results from a second advert manager in the same way, with a separate message when
	/// no ad is ready; the done flag is not read.
	/// </summary>
	void OnRewardedVideoDone(bool done, UnityAdvertsManager.AdResult result) {

		switch (result) {
			case UnityAdvertsManager.AdResult.Finished: {
				MenuUI.Message.ShowMessage("Click here to collect reward!", TextAnchor.MiddleCenter, GetReward);
				break;
			}
			case UnityAdvertsManager.AdResult.NotReady: {
				MenuUI.Message.ShowMessage("No videos available.", TextAnchor.MiddleCenter);
				break;
			}
			case UnityAdvertsManager.AdResult.Skipped: { break; }
			case UnityAdvertsManager.AdResult.AnotherAdShowing:
			default: {
				MenuUI.Message.ShowMessage("No videos available at the moment.", TextAnchor.MiddleCenter);
				break;
			}
		}
	}

	/// <summary>
	/// Credits coinsPerVideo coins, calls ProgressData.SetDirty, and redraws the balances and
	/// stats.
	/// </summary>
	void GetReward() {
		ProgressData.data.coins += coinsPerVideo;
		ProgressData.SetDirty();

		UpdateCurrency();
	}
}
