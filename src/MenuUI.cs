/*
 * Wires the menu scene by finding each page and hooking its buttons and close events to the shared
 * OpenPage action. OnOpenPage handles that action: it deactivates every child of the hierarchy
 * root and then opens the requested page. A PlayerPrefs flag recording whether Play was ever
 * pressed picks the route: first-time players go zones, keys, then play, while returning players
 * go back to the main menu. Main menu buttons stay hidden behind a loading circle until a server
 * sync finishes or authentication fails. Either outcome ends in ShowButtons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class MenuUI : MonoBehaviour
{
	/// <summary>
	/// PP_HasPlayed holds 0 or 1 and is read back through Convert.ToBoolean.
	/// </summary>
	const string PP_SelectedScene = "PP_Scene";
	const string PP_SelectedVehicle = "PP_Vehicle";
	const string PP_HasPlayed = "PP_Played";

	//Menus
	public MainMenu mainMenu;
	public ZonesMenu zonesMenu;
	public KeysMenu keysMenu;
	public SceneLoader sceneLoader;
	public Settings settingsMenu;
	public Store storeMenu;
	public LeaderBoardUINew leaderboardUI;

	//Global controls
	[Space(10)]
	AudioSource buttonClickSFX;
    /// <summary>
    /// Static so other components can play the click sound; it stays null until Start assigns it.
    /// </summary>
    public static UnityAction PlayButtonClickSFX;
    /// <summary>
    /// Invoked with the page to open and the page it was opened from; OnOpenPage is added as its
    /// handler at the end of Start.
    /// </summary>
    public static UnityAction<IMenuPage, IMenuPage> OpenPage;
    public AudioClip buttonClickClip;
    public AudioClip vehicleIgnitionClip;
    public const string PP_HighlightZones = "PP_HighlightZones";


    [Space(10)]
    public Message messageBox;
    public static Message Message;


    /// <summary>
    /// Static, so it outlives a reload of the menu scene; a reloaded menu then shows its buttons in
    /// Awake without waiting for another sync.
    /// </summary>
    private static bool Initialized = false;
    // The buttons get their listeners from the first ShowButtons only; a later call (a new sync)
    // just hides or shows them.
    bool bListenersAdded = false;

    public static bool GoToGarage = false;

    void Awake()
    {
        // Static delegates survive scene reloads, so they are cleared here to drop handlers bound
        // to the previous scene's objects.
        PlayButtonClickSFX = null;
        OpenPage = null;

        messageBox.Initialise();
        messageBox.gameObject.SetActive(false);
        Message = messageBox;

        if (Initialized)
        {
            // Passes true for hasPlayed, so the navigation buttons are shown too.
            ShowButtons(true, true);
        }
        else
        {
            ProgressData.FinishSync += OnFinishSyncing;
            SocialClass_Helpers.OnAuthenticatedFailed += OnAuthFailed;
            PF_Helpers.OnPlayFabAuthFailed += OnAuthFailed;

        }
    }

	// Use this for initialization
	public void Start ()
	{
		Time.timeScale = 1.0f;
		// GetInt returns 0 for a missing key, so a first launch reads false.
		bool hasPlayed = System.Convert.ToBoolean(PlayerPrefs.GetInt(PP_HasPlayed));
		
		//Initialise sound
		if(!hasPlayed)
		{
			// Default volumes are written only on first launch and are read back further down in
			// Start.
			PlayerPrefs.SetFloat("PP_MusicVolume", 0.75f);
			PlayerPrefs.SetFloat("PP_SFXVolume", 1.0f);
		}

		//Main menu
		if(mainMenu == null) { Debug.LogWarningFormat("GameObject {0} has variable 'mainMenu' unassigned.", gameObject.name); mainMenu = transform.Find("MainMenu").GetComponent<MainMenu>(); }

		mainMenu.Initialise();

		// These lambdas read OpenPage when clicked, so they reach the handler that is added at the
		// end of Start.
		mainMenu.btnSettings.onClick.AddListener(() => {
				OpenPage(settingsMenu, mainMenu);
			});

		//Zone menu
		if(zonesMenu == null) { Debug.LogWarningFormat("GameObject {0} has variable 'zonesMenu' unassigned.", gameObject.name); zonesMenu = transform.Find("Zones").GetComponent<ZonesMenu>(); }

		zonesMenu.Initialise();
		zonesMenu.enabled = hasPlayed;

        if(zonesMenu.OnZoneChanged != null)
        {
            zonesMenu.OnZoneChanged.Invoke(ProgressData.data.selectedArea);
        }

		// Returning players go from zones back to the main menu via "Done"; first-time players
		// continue to the keys page via "Next".
		if(hasPlayed)
		{
			zonesMenu.OnNextPressed = () => {
                OpenPage(mainMenu, null);
			};
            (zonesMenu.btnNext.targetGraphic as Text).text = "Done";
		}
		else
		{
			zonesMenu.OnNextPressed = () => {
                OpenPage(keysMenu, zonesMenu);
			};
            (zonesMenu.btnNext.targetGraphic as Text).text = "Next";
        }

        //Garage menu
        if (keysMenu == null) { Debug.LogWarningFormat("GameObject {0} has variable 'keysMenu' unassigned.", gameObject.name); keysMenu = transform.Find("Keys").GetComponent<KeysMenu>(); }

        keysMenu.Initialise();
        
		if(keysMenu.OnVehicleChanged != null)
		{
			keysMenu.OnVehicleChanged.Invoke(ProgressData.data.GetSelectedVehicle());
		}

		if(hasPlayed)
		{
			keysMenu.OnClose += () => {
                OpenPage(mainMenu, null);
			};
		}
		else
		{
			keysMenu.OnClose += () => {
				OpenPage(zonesMenu, keysMenu);
			};
		}

		keysMenu.SetHasPlayed(hasPlayed);

		keysMenu.btnStore.onClick.AddListener(() => {
			OpenPage(storeMenu, keysMenu);
		});

		keysMenu.btnZones.onClick.AddListener(() => {
            OpenPage(zonesMenu, keysMenu);
		});

		keysMenu.btnHome.onClick.AddListener(() => {
			OpenPage(mainMenu, null);
		});

		keysMenu.btnPlay.onClick.AddListener(OnPlayPressed);

		keysMenu.getMoreFunds.btnStore.onClick.AddListener(() => {
			OpenPage(storeMenu, keysMenu);
		});

        //Scene loader
        if (sceneLoader == null) { Debug.LogWarningFormat("GameObject {0} has variable 'sceneLoader' unassigned.", gameObject.name); sceneLoader = transform.Find("SceneLoader").GetComponent<SceneLoader>(); }

		sceneLoader.Initialise();

        // First-time players get one extra press that shows the tutorial controls; returning
        // players activate the loaded scene directly.
        if (hasPlayed)
        {
            sceneLoader.btnPlay.onClick.AddListener(sceneLoader.OnPlayPressed);
        }
        else
        {
            sceneLoader.btnPlay.onClick.AddListener(sceneLoader.SwitchTutorial);
        }


		//Settings
		if(settingsMenu == null) { Debug.LogWarningFormat("GameObject {0} has variable 'settingsMenu' unassigned.", gameObject.name); settingsMenu = transform.Find("Settings").GetComponent<Settings>(); }

		settingsMenu.OnClose += () => {
			OpenPage(mainMenu, null);
		};

		settingsMenu.Initialise();


		//Common sounds
		buttonClickSFX = GetComponent<AudioSource>();
		buttonClickSFX.ignoreListenerPause = true;
		buttonClickSFX.clip = buttonClickClip;
		
		PlayButtonClickSFX = PlayButtonSFX;

		MusicManager.Instance.musicVolume = PlayerPrefs.GetFloat("PP_MusicVolume");
		AudioListener.volume = PlayerPrefs.GetFloat("PP_SFXVolume");

        Debug.LogFormat("Selected zone: {0}, Selected vehicle: {1}", ProgressData.data.selectedArea, ProgressData.data.selectedVehicle);

        #region Store
        if(storeMenu == null) { Debug.LogWarningFormat("GameObject {0} has variable 'storeMenu' unassigned.", gameObject.name); storeMenu = transform.Find("Store").GetComponent<Store>(); }

        IAPController iAPController = GetComponent<IAPController>();
        if(iAPController == null)
        {
            // Adds the controller when the object lacks one, so Init has a component to run on.
            iAPController = gameObject.AddComponent<IAPController>();
        }

        iAPController.Init();
		storeMenu.Initialise(iAPController);
		storeMenu.OnClose += () => {
			OpenPage(mainMenu, null);
		};
        #endregion Store


        #region LeaderBoard
        if (leaderboardUI == null) { Debug.LogWarningFormat("GameObject {0} has variable 'leaderboardUI' unassigned.", gameObject.name); leaderboardUI = transform.Find("Rank").GetComponent<LeaderBoardUINew>(); }

        leaderboardUI.OnClose += () => {
            OpenPage(mainMenu, null);
        };

        leaderboardUI.Initialise();

        #endregion LeaderBoard

        #region Message Box
        if (messageBox == null) { Debug.LogWarningFormat("GameObject {0} has variable 'messageBox' unassigned.", gameObject.name); messageBox = transform.Find("Message").GetComponent<Message>(); }

        messageBox.Initialise();

        #endregion Message Box

        // Opens the keys page directly rather than through OpenPage, so no other page is closed
        // first and no click sound plays.
        if(GoToGarage)
        {
            keysMenu.Open(mainMenu);
        }

        OpenPage += OnOpenPage;
    }

    void Update()
   {
       if(Input.GetKeyDown(KeyCode.Escape))
       {
       }
   }

	void ShowButtons(bool hasPlayed, bool bShow)
	{
        Initialized = true;
		// StartSyncing passes (true, false), which shows the loading circle and hides every
		// button, Play included. After a sync, a first-time player passes (false, true) and sees
		// only Play.
		bool bEnableButtons = hasPlayed && bShow;
		bool bAddListeners = !bListenersAdded;
		bListenersAdded = true;

		mainMenu.loadingCircle.SetActive(!bShow);

		mainMenu.btnZones.gameObject.SetActive(bEnableButtons);
		if (bAddListeners) mainMenu.btnZones.onClick.AddListener(() => {
            OpenPage(zonesMenu, mainMenu);
		});

		mainMenu.btnKeys.gameObject.SetActive(bEnableButtons);
		if (bAddListeners) mainMenu.btnKeys.onClick.AddListener(() => {
            OpenPage(keysMenu, mainMenu);
		});

		mainMenu.btnScores.gameObject.SetActive(bEnableButtons);
		if (bAddListeners) mainMenu.btnScores.onClick.AddListener(() => {
            OpenPage(leaderboardUI, mainMenu);
		});

		
		mainMenu.btnPlay.gameObject.SetActive(bShow);
        // The Play listener is chosen by the hasPlayed value of the first call only.
        if (bAddListeners && hasPlayed)
        {
            mainMenu.btnPlay.onClick.AddListener(OnPlayPressed);
        }
        else if (bAddListeners)
        {
            mainMenu.btnPlay.onClick.AddListener(() => {
                OpenPage(zonesMenu, keysMenu);
            });
        }


        mainMenu.btnStore.gameObject.SetActive(bEnableButtons);
		if (bAddListeners) mainMenu.btnStore.onClick.AddListener(() => {
            OpenPage(storeMenu, mainMenu);
		});
	}

    public void OnOpenPage(IMenuPage page, IMenuPage previous)
    {
        // Closing first leaves the newly opened page as the only active child of the root.
        CloseAll();

        page.Open(previous);

        if(PlayButtonClickSFX != null)
        {
            PlayButtonClickSFX();
        }
    }

    void OnPlayPressed()
    {
		// CloseAll must come before loading, because Load reactivates the scene loader.
		CloseAll();

		ProgressData.SetDirty(true, false);

        // From the next launch on, Start treats the player as returning.
        PlayerPrefs.SetInt(PP_HasPlayed, 1);

        Vehicle vehicle = ProgressData.data.vehicles[ProgressData.data.selectedVehicle];
        UnityAnalyticsManager.E_PlayStart(new PlayStartData
        {
            Zone = System.Enum.GetName(typeof(AreaType), ProgressData.data.selectedArea),
            Vehicle_Fuel = vehicle.fuel,
            Vehicle_Handling = vehicle.handling,
            Vehicle_Mass = vehicle.weight,
            Vehicle_Power = vehicle.power,
            Vehicle_Type = (int)vehicle.type,
            Vehicle_Weapon = vehicle.weapon
        });

        sceneLoader.LoadSelectedLevel();

        // Swapping the clip before playing makes this press sound like the ignition, and the
        // source keeps that clip afterwards.
        buttonClickSFX.clip = vehicleIgnitionClip;

        if(PlayButtonClickSFX != null)
        {
		    PlayButtonClickSFX();
        }
	}

	public void CloseAll()
	{
		// Deactivates every direct child of the hierarchy root, whichever page it belongs to.
		foreach (Transform item in transform.root)
		{
			item.gameObject.SetActive(false);
		}
	}

	static void ClearSelection()
	{
		EventSystem.current.SetSelectedGameObject(null);
	}

	public void PlayButtonSFX()
	{
		if(buttonClickSFX != null && buttonClickSFX.clip != null)
		{
			buttonClickSFX.Play();
		}
	}

    void OnFinishSyncing(bool bSuccess)
    {
        if(!bSuccess)
        {
            Message.ShowMessage("Failed to get data from the server.");
        }

        // All three handlers are removed here and in OnAuthFailed, so only the first outcome shows
        // a message and reveals the buttons.
        ProgressData.FinishSync -= OnFinishSyncing;
        SocialClass_Helpers.OnAuthenticatedFailed -= OnAuthFailed;
        PF_Helpers.OnPlayFabAuthFailed -= OnAuthFailed;

        ShowButtons(System.Convert.ToBoolean(PlayerPrefs.GetInt(PP_HasPlayed)), true);
    }

    void OnAuthFailed()
    {
        // The message appears only when the device reports some network reachability.
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            Message.ShowMessage("Failed to authenticate with the server.");
        }

        ProgressData.FinishSync -= OnFinishSyncing;
        SocialClass_Helpers.OnAuthenticatedFailed -= OnAuthFailed;
        PF_Helpers.OnPlayFabAuthFailed -= OnAuthFailed;

        ShowButtons(System.Convert.ToBoolean(PlayerPrefs.GetInt(PP_HasPlayed)), true);
    }

    public void StartSyncing()
    {
        ProgressData.FinishSync += OnFinishSyncing;
        SocialClass_Helpers.OnAuthenticatedFailed += OnAuthFailed;
        PF_Helpers.OnPlayFabAuthFailed += OnAuthFailed;
        // Shows the loading circle and hides all buttons until OnFinishSyncing or OnAuthFailed
        // runs.
        ShowButtons(true, false);
    }
}
