// Scenes has a method named Build, which hides the Build tools class inside it: the tools go by this alias here.
using Make = Build;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The "Menu" scene: the services that live in it, the 3D scenery per zone, and the root canvas
/// "MenuUI" whose children are the pages (only MainMenu and Message start active; MenuUI hides
/// Message in Awake). Paths and names are the ones the scripts' fallbacks look up.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Display names are indexed by AreaType value: zone i and the pin for type i both read
	/// ZoneNames[i]. The order must follow the enum, and the array needs at least ZoneCount
	/// entries.
	/// </summary>
	static readonly string[] ZoneNames = { "Greene's Farm", "Everett Valley", "Wombat City", "Winchester Dock" };
	/// <summary>
	/// Each per-vehicle loop and array here (preview models, car materials, keys) runs over indices
	/// 0 to 8, cast to VehicleType, and the cast value's name is used for the object.
	/// </summary>
	const int VehicleCount = 9, ZoneCount = 4;
	/// <summary>True until the menu is first built in a world (Runner.Start sets it).</summary>
	public static bool FirstMenu;

	/// <summary>
	/// Builds the menu scene in this order: event system and camera, the service objects, the
	/// scenery controller, the MenuUI canvas and its pages, then one scenery object per zone. The
	/// controller is created before the UI, but its fields are filled only after MenuUI exists,
	/// because it holds a reference to it.
	/// </summary>
	static void BuildMenu()
	{
		new GameObject("EventSystem").AddComponent<EventSystem>();
		GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(AudioListener));
		cam.tag = "MainCamera";

		new GameObject("ProgressData").AddComponent<ProgressData>();
		// TitleID is set straight on the helper component as a fixed string.
		new GameObject("PF_Helpers").AddComponent<PF_Helpers>().TitleID = "5A1E";
		SocialClass_Helpers social = new GameObject("SocialClass_Helpers").AddComponent<SocialClass_Helpers>();
		// The MusicManager object is created with its AudioSource component already on it.
		MusicManager music = new GameObject("MusicManager", typeof(AudioSource)).AddComponent<MusicManager>();
		music.menuMusic = Make.Clip("MenuMusic", 90f);
		music.intro = Make.Clip("RadioIntro", 4f);
		music.songs = new List<AudioClip> { Make.Clip("Song1", 120f), Make.Clip("Song2", 150f), Make.Clip("Song3", 130f) };
		music.filler = new List<AudioClip> { Make.Clip("Filler1", 8f), Make.Clip("Filler2", 10f) };
		new GameObject("UnityAnalyticsManager").AddComponent<UnityAnalyticsManager>();
		new GameObject("FyberAdManager").AddComponent<FyberAdManager>();

		// Only the component reference is kept here; its zones and previews are filled in at the
		// end of this method.
		MenuSceneController scenery = new GameObject("MenuScene").AddComponent<MenuSceneController>();

		GameObject root = Make.UI("MenuUI");
		root.AddComponent<Canvas>();
		root.AddComponent<AudioSource>();
		// MenuUI shares the canvas object with an AudioSource, and gets the click and ignition
		// clips.
		MenuUI menu = root.AddComponent<MenuUI>();
		menu.buttonClickClip = Make.Clip("ButtonClick", 0.2f);
		menu.vehicleIgnitionClip = Make.Clip("VehicleIgnition", 1.5f);
		Transform r = root.transform;
		// Each builder parents its page under the canvas and returns the component that MenuUI
		// stores. BuildRank also receives the MenuUI, so the leaderboard page can reach it.
		menu.mainMenu = BuildMainMenu(r);
		menu.zonesMenu = BuildZones(r);
		menu.keysMenu = BuildKeys(r);
		menu.sceneLoader = BuildSceneLoader(r);
		menu.settingsMenu = BuildSettings(r);
		menu.storeMenu = BuildStore(r);
		menu.leaderboardUI = BuildRank(r, menu);
		menu.messageBox = BuildMessage(r);
		// The syncing object is the main menu's loading circle: shown at the first sign-in, hidden by
		// ShowButtons. On a return MenuUI shows the buttons at once, so the circle is not handed on.
		if (FirstMenu) social.syncingObj = menu.mainMenu.loadingCircle;
		// FirstMenu is cleared right after it is read, so later builds of the menu in the same run
		// skip the hand-off above.
		FirstMenu = false;

		scenery.menu = menu;
		scenery.zones = new SceneSettings[ZoneCount];
		scenery.carPreview = new CarPreview[ZoneCount];
		// Zone i is named after AreaType i, and only zone 0 starts active. Its SceneSettings takes
		// its name from ZoneNames, the values 20 and 200, gray, and the zone object. Each zone
		// gets its own CarPreview with one model per vehicle.
		for (int i = 0; i < ZoneCount; i++)
		{
			GameObject zone = Make.Obj(((AreaType)i).ToString(), scenery.transform);
			zone.SetActive(i == 0);
			scenery.zones[i] = new SceneSettings { name = ZoneNames[i], start = 20f, end = 200f, color = Color.gray, scene = zone };
			scenery.carPreview[i] = Models<CarPreview>("CarPreview", zone.transform);
		}
	}

	// ---------- pages ----------

	static MainMenu BuildMainMenu(Transform parent)
	{
		// The main page is made with Make.Add, not Page, so this builder does not deactivate it.
		MainMenu page = Make.Add<MainMenu>("MainMenu", parent);
		// Two bubble images scroll up behind the buttons.
		BubbleRepeat bubbles = Make.Add<BubbleRepeat>("Bubbles", page.transform);
		// The cast needs Make.Image to give an object with a RectTransform, which BubbleRepeat's
		// image fields require.
		bubbles.image1 = (RectTransform)Make.Image("imgBubbles1", bubbles.transform).transform;
		bubbles.image2 = (RectTransform)Make.Image("imgBubbles2", bubbles.transform).transform;
		Transform buttons = Make.UI("Buttons", page.transform).transform;
		// Hidden until the sync ends (MenuUI.ShowButtons); the loading circle shows meanwhile.
		page.btnPlay = Hidden(Make.Button("btnMainMenuPlay", buttons, "Play"));
		// Every main-menu button goes through Hidden, so the page opens with only the bubbles, the
		// settings button and the loading circle showing.
		page.btnZones = Hidden(Make.Button("btnMainMenuZones", buttons, "Zones"));
		page.btnKeys = Hidden(Make.Button("btnMainMenuKeys", buttons, "Keys"));
		page.btnScores = Hidden(Make.Button("btnMainMenuScores", buttons, "Scores"));
		page.btnStore = Hidden(Make.Button("btnMainMenuStore", buttons, "Store"));
		// One pair of selection lines follows the selected button; they start on Play, which the page selects.
		RectTransform lineTop = (RectTransform)Make.Image("lineTop", page.btnPlay.transform).transform;
		// Both lines are parented under Play at build time. All five buttons get MenuButton
		// components that share these same two objects.
		RectTransform lineBottom = (RectTransform)Make.Image("lineBottom", page.btnPlay.transform).transform;
		foreach (Button b in new[] { page.btnPlay, page.btnZones, page.btnKeys, page.btnScores, page.btnStore })
		{
			MenuButton menuButton = b.gameObject.AddComponent<MenuButton>();
			menuButton.lineTop = lineTop;
			menuButton.lineBottom = lineBottom;
		}
		// The settings button tints its icon and its label together.
		MultiGraphicButton settings = Make.Add<MultiGraphicButton>("btnSettings", page.transform);
		// The Image is both the Selectable's target graphic and the first entry in graphics, with
		// the Text as the second.
		settings.targetGraphic = settings.gameObject.AddComponent<Image>();
		settings.graphics = new Graphic[] { settings.targetGraphic, Make.Text("Text", settings.transform, "Settings") };
		page.btnSettings = settings;
		// The loading circle is a direct child of the page, beside the Buttons container, not
		// inside it.
		page.loadingCircle = LoadingCircle(page.transform).gameObject;
		return page;
	}

	static ZonesMenu BuildZones(Transform parent)
	{
		// The map is an Image, and one MapPin button per AreaType value is added under it, in enum
		// order.
		ZonesMenu page = Page<ZonesMenu>("Zones", parent);
		Transform map = Make.Image("Map", page.transform).transform;
		page.pins = new MapPin[ZoneCount];
		for (int i = 0; i < ZoneCount; i++) page.pins[i] = Pin(map, (AreaType)i);
		ZonesBanner banner = Make.Add<ZonesBanner>("Banner", page.transform);
		banner.txtName = Make.Text("txtName", banner.transform);
		banner.txtRequirements = Make.Text("txtRequirements", banner.transform);
		banner.imgScreenshot = Make.Image("imgScreenshot", banner.transform);
		banner.imgScreenshotLocked = Make.Image("imgScreenshotLocked", banner.transform);
		// lockedTint is a dark gray at 0.3 per channel, fully opaque. The banner's timeDown and
		// timeUp are both half a second.
		banner.lockedTint = new Color(0.3f, 0.3f, 0.3f, 1f);
		banner.timeDown = banner.timeUp = 0.5f;
		page.banner = banner;
		// The Next button sits under an overlay image that is a child of the page.
		page.btnNext = Make.TextButton("btnZonesNext", Make.Image("imgButtonOverlay", page.transform).transform, "Next");
		return page;
	}

	static KeysMenu BuildKeys(Transform parent)
	{
		KeysMenu page = Page<KeysMenu>("Keys", parent);
		// The keys page carries its own AudioSource.
		page.gameObject.AddComponent<AudioSource>();
		Transform t = page.transform;
		page.zollarImage = Make.Sprite("Zollar");
		page.coinImage = Make.Sprite("Coin");
		Transform overlay = Make.Image("imgButtonOverlay", t).transform;
		// The five labelled buttons and the unlock button share one overlay image as their parent.
		page.btnPlay = Make.Button("btnKeysPlay", overlay, "Play");
		page.btnStore = Make.Button("btnKeysStore", overlay, "Store");
		page.btnZones = Make.Button("btnKeysZones", overlay, "Zones");
		page.btnHome = Make.Button("btnKeysHome", overlay, "Home");
		page.btnWatchRewardedVid = Make.Button("btnWatchRewardedVid", overlay, "Watch video");
		// The unlock button's target graphic is its price Text (KeysMenu casts it); its own Image is tinted.
		page.btnUnlockCar = Make.Button("btnUnlockCar", overlay);
		page.txtCarPrice = Make.Text("txtPrice", page.btnUnlockCar.transform);
		page.btnUnlockCar.targetGraphic = page.txtCarPrice;
		page.imgCarPriceCurrency = Make.Image("imgCurrency", page.btnUnlockCar.transform);
		page.txtInstruction = Make.Text("txtInstruction", t);

		UICarPreview preview = Models<UICarPreview>("CarPreview", t);
		preview.carMaterials = new Material[VehicleCount];
		// Material i is named after VehicleType i and uses the Standard shader, looked up at run
		// time when the menu is built.
		for (int i = 0; i < VehicleCount; i++) preview.carMaterials[i] = new Material(Shader.Find("Standard")) { name = ((VehicleType)i).ToString() };
		preview.lockedColor = Color.black;
		page.carPreview = preview;

		// The key strip gets a back reference to the page, and then one VehicleKey button is made
		// per vehicle type, in enum order.
		page.keyControl = Make.Add<ScrollableKeys>("KeyControl", t);
		page.keyControl.keysMenu = page;
		for (int i = 0; i < VehicleCount; i++) Key(page.keyControl.transform, (VehicleType)i);

		// The "not enough funds" popup is a Button that also holds GetMoreFunds and the MessageBox
		// layout. It starts inactive and is reached through page.getMoreFunds.
		Button close = Make.Button("GetMoreFunds", t);
		GetMoreFunds funds = close.gameObject.AddComponent<GetMoreFunds>();
		Text txtFunds;
		Transform fundButtons = MessageBox(funds.transform, "Not enough funds.", out txtFunds);
		// The currency icon is placed inside the message text object returned through the out
		// parameter.
		funds.imgCurrency = Make.Image("imgCurrency", txtFunds.transform);
		funds.btnRewardedVideos = Make.Button("btnWatchRewardedVid", fundButtons, "Watch video");
		funds.btnStore = Make.Button("btnStore", fundButtons, "Store");
		funds.gameObject.SetActive(false);
		page.getMoreFunds = funds;

		Transform stats = Make.UI("Stats", t).transform;
		// There are five upgrade panels, each named pnlUpgrade followed by the stat word, and each
		// labelled with that word.
		page.powerUpgrade = Stat(stats, "Power");
		page.handlingUpgrade = Stat(stats, "Handling");
		page.weightUpgrade = Stat(stats, "Weight");
		page.fuelUpgrade = Stat(stats, "Fuel");
		page.weaponUpgrade = Stat(stats, "Weapon");
		// The dollar and coin texts go straight into the page's fields through out parameters,
		// under a "Currency" holder.
		Balances(Make.UI("Currency", t).transform, out page.txtDollars, out page.txtCoins);
		return page;
	}

	static SceneLoader BuildSceneLoader(Transform parent)
	{
		// The loader page starts inactive through Page. Inside it, the legend starts visible and
		// the controls panel hidden.
		SceneLoader page = Page<SceneLoader>("SceneLoader", parent);
		Transform t = page.transform;
		page.progressBar = Make.Add<ProgressBar>("ProgressBar", t);
		page.progressBar.imgFill = Make.Image("imgFill", page.progressBar.transform);
		page.hand = Make.Image("Hand", t).gameObject;
		page.legend = Make.Image("Legend", t).gameObject;
		Make.Text("txtLegend", page.legend.transform, "Legend");
		page.controls = Make.Image("Controls", t).gameObject;
		Make.Text("txtControls", page.controls.transform, "Controls");
		page.controls.SetActive(false);
		page.btnPlay = Make.Button("btnPlay", t, "Play");
		return page;
	}

	/// <summary>The settings page (LevelScene builds the pause menu's copy with it too).</summary>
	static Settings BuildSettings(Transform parent)
	{
		// The page carries its own Image.
		Settings page = Page<Settings>("Settings", parent);
		page.gameObject.AddComponent<Image>();
		Banner banner = Make.Add<Banner>("Banner", page.transform);
		Make.Text("txtTitle", banner.transform, "Settings");
		banner.timeDown = banner.timeUp = 0.5f;
		page.banners = new[] { banner };
		// The tabs stay outside Content: Settings.OnEnable hides Content before its children wake.
		Transform tabs = Make.UI("Tabs", page.transform).transform;
		// The three tab panels are children of Content, and Tab deactivates each one as it is
		// wired.
		page.content = Make.UI("Content", page.transform);
		Transform c = page.content.transform;

		page.soundsTab = Make.Add<Sounds>("SoundsTab", c);
		// The two sliders differ only in name, label and the isMusic flag passed to
		// SliderVolumePreview: true for music, false for effects.
		page.soundsTab.sliderMusic = VolumeSlider("sliderMusic", page.soundsTab.transform, "Music", true);
		page.soundsTab.sliderSFX = VolumeSlider("sliderSFX", page.soundsTab.transform, "Effects", false);

		// Each assignment chain stores the tab component in the page's field and in a local
		// variable for the wiring below.
		HowToPlay howTo = page.howToPlayTab = Make.Add<HowToPlay>("HowToPlayTab", c);
		howTo.page1 = Make.Image("Page1", howTo.transform).gameObject;
		// The first page's instructions scroll by themselves until dragged.
		howTo.page1.AddComponent<ScrollRect>().content = (RectTransform)Make.Text("txtPage", howTo.page1.transform, "How to play 1").transform;
		howTo.page1.AddComponent<AutomaticScroller>();
		// Each how-to page holds the button that leads to the other page.
		howTo.btnPage2 = Make.Button("btnPage2", howTo.page1.transform, "Page 2");
		howTo.page2 = Make.Image("Page2", howTo.transform).gameObject;
		Make.Text("txtPage", howTo.page2.transform, "How to play 2");
		howTo.btnPage1 = Make.Button("btnPage1", howTo.page2.transform, "Page 1");

		MoreGames more = page.moreGamesTab = Make.Add<MoreGames>("MoreGamesTab", c);
		more.btnBungeeMummyReborn = Make.Button("btnGetBMR", more.transform, "Game 1");
		more.btnBungeeMummyChallenges = Make.Button("btnGetBMC", more.transform, "Game 2");
		more.btnWhackAGeemie = Make.Button("btnGetWAG", more.transform, "Game 3");
		more.btnNeonGliders = Make.Button("btnGetNG", more.transform, "Game 4");

		// The tab order is sounds, how-to, more games. Making each Tab hides its content, so all
		// three panels start inactive.
		page.tabs = new[] {
			Tab("tabSounds", tabs, "Sounds", page.soundsTab.gameObject),
			Tab("tabHowToPlay", tabs, "How to play", howTo.gameObject),
			Tab("tabMoreGames", tabs, "More games", more.gameObject) };
		page.btnClose = Make.Button("btnClose", page.transform, "Close");
		return page;
	}

	static Store BuildStore(Transform parent)
	{
		// Store's title field is the text object named "txtInstruction".
		Store page = Page<Store>("Store", parent);
		Transform t = page.transform;
		page.txtTitle = Make.Text("txtInstruction", t);
		// Exit and Restore are btnRemoveAds' siblings (the fields are set, so Store's fallbacks, which look under
		// btnRemoveAds, don't run): hiding Remove ads for a player without ads must not hide them.
		page.btnRemoveAds = Make.Button("btnRemoveAds", t, "Remove ads");
		page.btnExit = Make.Button("btnStoreExit", t, "Exit");
		page.btnRestorePurchases = Make.Button("btnRestorePurchases", t, "Restore purchases");
		Balances(t, out page.txtDollars, out page.txtCoins);
		// The Board image holds both tab contents, and the Tabs row holds their buttons.
		Transform tabs = Make.UI("Tabs", t).transform, board = Make.Image("Board", t).transform;
		Transform coins = Make.UI("CoinsTab", board).transform, zollars = Make.UI("ZollarsTab", board).transform;
		// Each tab gets four packs, small to extra large, each tied to its own PurchasableItem
		// value.
		Purchasable(coins, "Small", PurchasableItem.SmallAmountOfCoins);
		Purchasable(coins, "Medium", PurchasableItem.MediumAmountOfCoins);
		Purchasable(coins, "Large", PurchasableItem.LargeAmountOfCoins);
		Purchasable(coins, "ExtraLarge", PurchasableItem.ExtraLargeAmountOfCoins);
		Purchasable(zollars, "Small", PurchasableItem.SmallAmountOfZollars);
		Purchasable(zollars, "Medium", PurchasableItem.MediumAmountOfZollars);
		Purchasable(zollars, "Large", PurchasableItem.LargeAmountOfZollars);
		Purchasable(zollars, "ExtraLarge", PurchasableItem.ExtraLargeAmountOfZollars);
		// The coins tab is first in the array, then zollars.
		page.tabs = new[] { Tab("tabCoins", tabs, "Coins", coins.gameObject), Tab("tabZollars", tabs, "Zollars", zollars.gameObject) };
		return page;
	}

	static LeaderBoardUINew BuildRank(Transform parent, MenuUI menu)
	{
		LeaderBoardUINew page = Page<LeaderBoardUINew>("Rank", parent);
		Transform t = page.transform;
		page.menuUI = menu;
		// The page is given a row count of 10.
		page.m_nNoOfRows = 10;
		page.m_imgBackground = Make.Image("imgBackground", t);
		page.m_imgBackgroundDropDown = Make.Image("imgBackgroundDropDown", t);
		page.m_txtHeader = Make.Text("txtHeader", t);
		page.m_btnAllTime = Make.Button("btnAllTime", t, "All time");
		page.m_btnWeekly = Make.Button("btnWeekly", t, "Weekly");
		page.m_btnLeft = Make.Button("btnLeft", t, "<");
		page.m_btnRight = Make.Button("btnRight", t, ">");
		page.m_btnClose = Make.Button("btnClose", t, "Close");
		page.m_ScrollRect = Make.Add<ScrollRect>("ScrollView", t);
		page.m_rectContent = (RectTransform)Make.UI("Content", page.m_ScrollRect.transform).transform;
		page.m_ScrollRect.content = page.m_rectContent;
		page.m_ContentPanel = page.m_rectContent.gameObject;
		// These are the same four colours that Tab gives to every tab button.
		page.textNormalColor = Color.white;
		page.textHighlightedColor = Color.yellow;
		page.buttonNormalColor = Color.gray;
		page.buttonHighlightedColor = Color.white;

		// The row prefab: children named as m_RowValues say, and "Image" for the car icon (GetImage).
		GameObject row = Make.UI("Row");
		((RectTransform)row.transform).sizeDelta = new Vector2(800f, 91f);
		// The row has five children in this order: Position, Colour, Image, Name, Score.
		Make.Text("Position", row.transform);
		Make.Image("Colour", row.transform);
		Make.Image("Image", row.transform);
		Make.Text("Name", row.transform);
		Make.Text("Score", row.transform);
		// The row is turned into a prefab, but m_rectRow points at the original row's
		// RectTransform, not the prefab's.
		page.m_prefabRow = Engine.Prefab(row);
		page.m_rectRow = (RectTransform)row.transform;
		// Four entries map child names to ENTRY kinds; the "Image" child is not in this list.
		page.m_RowValues = new[] {
			new RowValues { Name = "Position", Type = ENTRY.POSITION }, new RowValues { Name = "Colour", Type = ENTRY.RANDOMCOLOUR },
			new RowValues { Name = "Name", Type = ENTRY.NAME }, new RowValues { Name = "Score", Type = ENTRY.SCORE } };

		// Nine vehicle icon sprites, then four background sprites.
		page.m_spriteCar = Make.Sprite("IconCar");
		page.m_spriteAmbulance = Make.Sprite("IconAmbulance");
		page.m_spriteFBISUV = Make.Sprite("IconFBISUV");
		page.m_spriteMuscle = Make.Sprite("IconMuscleCar");
		page.m_spriteHotRod = Make.Sprite("IconHotRod");
		page.m_spriteRally = Make.Sprite("IconRallyCar");
		page.m_spriteLambo = Make.Sprite("IconLambo");
		page.m_spriteMonster = Make.Sprite("IconMonsterTruck");
		page.m_spriteArmy = Make.Sprite("IconArmySUV");
		page.m_FarmBG = Make.Sprite("BackgroundFARM");
		page.m_SuburbBG = Make.Sprite("BackgroundSUBURB");
		page.m_CityBG = Make.Sprite("BackgroundCITY");
		page.m_ShipyardBG = Make.Sprite("BackgroundSHIPYARD");
		return page;
	}

	static Message BuildMessage(Transform parent)
	{
		// Active at load: MenuUI.Awake initialises and hides it. Its own Button closes it.
		Message msg = Make.Button("Message", parent).gameObject.AddComponent<Message>();
		// The message text goes straight into msg.txtMessage through the out parameter, starting
		// as an empty string.
		Transform buttons = MessageBox(msg.transform, "", out msg.txtMessage);
		msg.btnContinue = Make.Button("btnContinue", buttons, "Continue");
		msg.btnCancel = Make.Button("btnCancel", buttons, "Cancel");
		// Find("MessageBox") returns the child that the MessageBox helper just made, so the
		// loading circle sits beside Box, not inside it. It starts hidden.
		msg.loadingBar = LoadingCircle(msg.transform.Find("MessageBox"));
		msg.loadingBar.gameObject.SetActive(false);
		return msg;
	}

	// ---------- repeated shapes ----------

	static T Page<T>(string name, Transform parent) where T : Component
	{
		// Every page built through this helper gets component T on a new child of the canvas and
		// starts inactive.
		T page = Make.Add<T>(name, parent);
		page.gameObject.SetActive(false);
		return page;
	}

	static Button Hidden(Button b)
	{
		// The button is deactivated and the same instance returned, so the call can wrap the field
		// assignment.
		b.gameObject.SetActive(false);
		return b;
	}

	static Activity LoadingCircle(Transform parent)
	{
		// The loading circle is an Image named and given a sprite both called "LoadingCircle",
		// plus an Activity. The Activity is returned so callers can keep it or take its
		// gameObject.
		Image image = Make.Image("LoadingCircle", parent);
		image.sprite = Make.Sprite("LoadingCircle");
		return image.gameObject.AddComponent<Activity>();
	}

	/// <summary>MessageBox/Box/txtMessage and MessageBox/Box/Buttons, as Message and GetMoreFunds look them up.</summary>
	static Transform MessageBox(Transform owner, string text, out Text txtMessage)
	{
		// The text and the Buttons container are both children of Box. Buttons is returned so each
		// caller adds its own buttons, and the text goes out through the out parameter.
		Transform box = Make.Image("Box", Make.UI("MessageBox", owner).transform).transform;
		txtMessage = Make.Text("txtMessage", box, text);
		return Make.UI("Buttons", box).transform;
	}

	static void Balances(Transform parent, out Text dollars, out Text coins)
	{
		// Each balance text sits in its own holder, "Dollars" or "Coins", and starts as "0".
		dollars = Make.Text("txtDollars", Make.UI("Dollars", parent).transform, "0");
		coins = Make.Text("txtCoins", Make.UI("Coins", parent).transform, "0");
	}

	static Tab Tab(string name, Transform parent, string label, GameObject content)
	{
		// The Tab is added to a labelled button. Its content is deactivated here, so every tabbed
		// panel starts hidden whatever order it was built in.
		Tab tab = Make.Button(name, parent, label).gameObject.AddComponent<Tab>();
		tab.content = content;
		tab.textNormalColor = Color.white;
		tab.textHighlightedColor = Color.yellow;
		tab.buttonNormalColor = Color.gray;
		tab.buttonHighlightedColor = Color.white;
		content.SetActive(false);
		return tab;
	}

	/// <summary>A model per VehicleType, child i being type i, as CarPreview's fallback expects.</summary>
	static T Models<T>(string name, Transform parent) where T : CarPreview
	{
		// Model i is a child named after VehicleType i, so the index, child order and enum value
		// all agree.
		T preview = Make.Obj(name, parent).AddComponent<T>();
		preview.vehicles = new GameObject[VehicleCount];
		for (int i = 0; i < VehicleCount; i++)
		{
			preview.vehicles[i] = Make.Obj(((VehicleType)i).ToString(), preview.transform);
			// Only the first model (index 0) starts active.
			preview.vehicles[i].SetActive(i == 0);
		}
		return preview;
	}

	static MapPin Pin(Transform parent, AreaType type)
	{
		Button b = Make.Button(type.ToString(), parent);
		MapPin pin = b.gameObject.AddComponent<MapPin>();
		// The pin's Area takes its display name from ZoneNames by enum value, and its screenshot
		// sprite is named "Screenshot" followed by the type name.
		pin.area = new Area { Name = ZoneNames[(int)type], type = type, ScreenShot = Make.Sprite("Screenshot" + type) };
		pin.imgPin = b.image;
		pin.txtName = Make.Text("txtName", b.transform, pin.area.Name);
		// The text colours start from the default ColorBlock, while the four pin sprites are set
		// one by one below.
		pin.textColors = ColorBlock.defaultColorBlock;
		pin.normalSprite = Make.Sprite("PinNormal");
		pin.highlightedSprite = Make.Sprite("PinHighlighted");
		pin.pressedSprite = Make.Sprite("PinPressed");
		pin.disabledSprite = Make.Sprite("PinDisabled");
		pin.halo = Make.Image("Halo", b.transform).gameObject;
		return pin;
	}

	static void Key(Transform parent, VehicleType type)
	{
		// The key button is named and labelled with the vehicle type's name, and gets Shadow and
		// Outline effects.
		GameObject go = Make.Button(type.ToString(), parent, type.ToString()).gameObject;
		go.AddComponent<Shadow>();
		go.AddComponent<Outline>();
		VehicleKey key = go.AddComponent<VehicleKey>();
		// The bool passed to Vehicle is false only for VehicleType.Car and true for every other
		// type.
		key.vehicle = new Vehicle(type, type != VehicleType.Car);
		key.normalSprite = Make.Sprite("KeyNormal");
		key.highlightedSprite = Make.Sprite("KeyHighlighted");
		key.pressedSprite = Make.Sprite("KeyPressed");
		key.disabledSprite = Make.Sprite("KeyDisabled");
	}

	static UpgradableStat Stat(Transform parent, string stat)
	{
		// The panel name is "pnlUpgrade" followed by the stat word, for example "pnlUpgradePower".
		// Its price text and currency icon are children of its upgrade button.
		UpgradableStat panel = Make.Add<UpgradableStat>("pnlUpgrade" + stat, parent);
		Make.Text("txtName", panel.transform, stat);
		panel.txtLevel = Make.Text("txtLevel", panel.transform);
		panel.btnUpgrade = Make.Button("btnUpgrade", panel.transform);
		panel.txtPrice = Make.Text("txtPrice", panel.btnUpgrade.transform);
		panel.imgCurrency = Make.Image("imgCurrency", panel.btnUpgrade.transform);
		return panel;
	}

	static Slider VolumeSlider(string name, Transform parent, string label, bool isMusic)
	{
		Slider slider = Make.Add<Slider>(name, parent);
		// The preview AudioSource holds a clip named after the label, for example "MusicPreview",
		// and playOnAwake is off, so it does not play when the slider loads.
		AudioSource preview = slider.gameObject.AddComponent<AudioSource>();
		preview.clip = Make.Clip(label + "Preview", 2f);
		preview.playOnAwake = false;
		slider.gameObject.AddComponent<SliderVolumePreview>().isMusic = isMusic;
		// The range is 0 to 1 and the value starts at 1.
		slider.minValue = 0f;
		slider.maxValue = 1f;
		slider.value = 1f;
		Make.Text("txtLabel", slider.transform, label);
		return slider;
	}

	static void Purchasable(Transform parent, string name, PurchasableItem item)
	{
		Purchasable p = Make.Add<Purchasable>(name, parent);
		p.purchasableItem = item;
		// The currency icon sits inside the bottom box image, and the gained-amount text sits
		// inside the top box image.
		p.imgCurrency = Make.Image("imgCurrency", Make.Image("imgBottomBox", p.transform).transform);
		p.txtCurrencyGained = Make.Text("txtCurrencyGained", Make.Image("imgTopBox", p.transform).transform);
		p.btnBuy = Make.TextButton("btnBuy", p.transform, "Buy");
		// The cast needs TextButton's target graphic to be a Text; any other graphic would throw
		// InvalidCastException here.
		p.txtPrice = (Text)p.btnBuy.targetGraphic;
	}
}
