/*
 * Drives the in-game HUD: pause and settings buttons, the mission objective icon and text, the
 * countdown timer, the money counters, the zombie kill counter and the minimap glow. Awake fills
 * any unassigned inspector references by child path, wires the buttons, and subscribes handlers to
 * static events that OnDestroy later removes. Other code pushes updates through the static
 * delegates here (UpdateCoins, UpdateZollars, OnMissionUpdate, OnTimeUpdate, OnMiniMapFlash) and
 * through Mission, ZombieSpawner and MissionBanner events. Money changes are written to
 * ProgressData first, and coroutines then count the displayed number toward the saved value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

public class InGameUI : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key set to 1 once the mission tutorial has been opened; a missing key reads as
    /// 0, meaning not shown.
    /// </summary>
    public const string PP_MissionTutorialShown = "PP_MissionTutorialShown";

    public Button btnPause;
    public Image imgObjective;
    public Text txtObjective;
    public Text txtTime;
    public Text txtDollars;
    public Text txtCoins;
    public Text txtZombiesKilled;
    public Image imgZombiesKilled;
    public Animator miniMapOuterGlow;
    public GameObject settingsPrefab;

    GameObject settingsWindow;

    [Space(10)]
    public PauseMenu pauseMenu;
    public Message messageBox;

    [Space(10)]
    public Sprite checkpoint;
    public Sprite collect;
    public Sprite kill;
    public Sprite save;

    /// <summary>
    /// Static, so any script can invoke them without a reference; invoking one while no handler is
    /// subscribed throws, because the delegate is null.
    /// </summary>
    public static UnityAction<int> UpdateCoins = null;
    public static UnityAction<int> UpdateZollars = null;
    public static UnityAction<MISSION_TYPE, string> OnMissionUpdate = null;
    public static UnityAction<int, int> OnTimeUpdate = null;
    public static UnityAction OnMiniMapFlash = null;

    MISSION_TYPE currentMissionType = MISSION_TYPE.NONE;
    Animator animZombieCounterText;
    Animator animZombieCounterImage;
    Animator animTxtDollars;
    Animator animTxtCoins;
    Animator animTxtTime;

    /// <summary>
    /// Number of UpdateZollarsText coroutines still running, so the dollar animator gets one Start
    /// and one Stop even when counts overlap.
    /// </summary>
    int counterUpdateZollarsText = 0;

    IEnumerator blinkingLights = null;
    UnityAction showTutorial = null;


    void Awake()
    {
        // Pause Menu
        if (pauseMenu == null)
        {
            // A missing reference is logged and then found by a fixed child path; if that child or
            // component is absent, the chained GetComponent call throws, so hierarchy names must
            // match these strings.
            Debug.LogWarningFormat("GameObject {0} has variable 'pauseMenu' unassigned.", gameObject.name);
            pauseMenu = transform.Find("Pause").GetComponent<PauseMenu>();
        }

        pauseMenu.Initialise();

        if (pauseMenu.btnPlay)
        {
            pauseMenu.btnPlay.onClick.AddListener(() =>
            {
                pauseMenu.gameObject.SetActive(false);
                // Resume restores normal time and shows the car controls that the pause button
                // hid.
                Time.timeScale = 1;

                GameManager.Instance.carControls.SetActive(true);
            });
        }

        if (pauseMenu.btnHome)
        {
            pauseMenu.btnHome.onClick.AddListener(() =>
            {
                // Moving the dialog to the last sibling draws it above the rest of this canvas.
                messageBox.transform.SetAsLastSibling();
                messageBox.ShowDialog("Return to main menu?", () =>
                {
                    messageBox.txtMessage.text = "Loading...";
                    messageBox.txtMessage.alignment = TextAnchor.MiddleCenter;
                    messageBox.HideButtons();
                    messageBox.ShowLoadingBar();
                    if (MusicManager.Instance != null)
                    {
                        MusicManager.Instance.Stop(0.5f);
                    }
                    UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
                }, false, null, true);
            });
        }

        if (pauseMenu.btnSettings)
        {
            pauseMenu.btnSettings.onClick.AddListener(OpenSettings);
        }

        // Pause
        if (btnPause == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'btnPause' unassigned.", gameObject.name);
            btnPause = transform.Find("btnPause").GetComponent<Button>();
        }

        if (pauseMenu != null && btnPause != null)
        {
            btnPause.onClick.AddListener(() =>
            {
                pauseMenu.gameObject.SetActive(true);
                // Game time is scaled to almost nothing rather than zero; coroutines here that
                // wait with WaitForSeconds use scaled time, so they barely advance while paused.
                Time.timeScale = 0.0000001f;

                GameManager.Instance.carControls.SetActive(false);
            });
        }

        // Objective
        if (imgObjective == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'imgObjective' unassigned.", gameObject.name);
            imgObjective = transform.Find("Money/Objective/imgObjective").GetComponent<Image>();
        }

        if (txtObjective == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'txtObjective' unassigned.", gameObject.name);
            txtObjective = transform.Find("Money/Objective/txtObjective").GetComponent<Text>();
        }


        if (txtDollars == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'txtDollars' unassigned.", gameObject.name);
            txtDollars = transform.Find("Money/Dollars/txtDollars").GetComponent<Text>();
        }
        if (txtDollars)
        {
            // The counting coroutines parse this text as their start value, so it must hold a
            // plain integer.
            txtDollars.text = ProgressData.data.dollars.ToString();
        }

        if (txtCoins == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'txtCoins' unassigned.", gameObject.name);
            txtCoins = transform.Find("Money/Coins/txtCoins").GetComponent<Text>();
        }
        if (txtCoins)
        {
            txtCoins.text = ProgressData.data.coins.ToString();
        }

        Mission.MissionSuccess += OnMissionSuccess;
        OnMissionUpdate += OnMissionUpdated;
        OnTimeUpdate += OnTimeUpdated;
        // With currentMissionType already NONE the icon branch is skipped, so this call only
        // clears the objective text.
        OnMissionUpdated(MISSION_TYPE.NONE, string.Empty);

        if (messageBox == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'messageBox' unassigned.", gameObject.name);
            messageBox = transform.Find("Message").GetComponent<Message>();
        }
        messageBox.Initialise();

        // The tutorial is prepared only when the key is unset; the closure captures the HUD pieces
        // it will rearrange.
        bool missionTutorialShown = System.Convert.ToBoolean(PlayerPrefs.GetInt(PP_MissionTutorialShown));
        if (!missionTutorialShown)
        {
            var missionBanner = GetComponentInChildren<MissionBanner>();
            var ingameTutorial = transform.Find("Overlay").GetComponent<IngameTutorial>();
            var minimap = transform.Find("Minimap");
            var money = transform.Find("Money");
            var objective = money.Find("Objective");

            showTutorial = () =>
            {
                // Checked again because DisplayBanner can fire many times; setting the key below
                // limits the tutorial to a single run.
                bool alreadyShown = System.Convert.ToBoolean(PlayerPrefs.GetInt(PP_MissionTutorialShown));

                if (!alreadyShown)
                {
                    // The canvas is raised and the highlighted pieces are moved after the tutorial
                    // overlay in sibling order, so they draw above it.
                    GetComponent<Canvas>().sortingOrder = 5;

                    // The mission button is silenced during the tutorial; the close callback
                    // re-adds only OnMissionClick, so any other listeners on it are not restored.
                    missionBanner.m_btnMission.onClick.RemoveAllListeners();

                    PlayerPrefs.SetInt(PP_MissionTutorialShown, 1);

                    ingameTutorial.transform.SetAsLastSibling();
                    missionBanner.transform.SetAsLastSibling();
                    minimap.SetAsLastSibling();
                    miniMapOuterGlow.transform.SetAsLastSibling();
                    money.SetAsLastSibling();
                    objective.gameObject.SetActive(true);
                    ingameTutorial.Open(() =>
                    {
                        GetComponent<Canvas>().sortingOrder = 0;

                        objective.gameObject.SetActive(false);

                        missionBanner.m_btnMission.onClick.AddListener(missionBanner.OnMissionClick);
                    });
                }
            };
            MissionBanner.DisplayBanner += showTutorial;
        }

        //LevelProgress
        animZombieCounterText = txtZombiesKilled.GetComponent<Animator>();
        animZombieCounterImage = imgZombiesKilled.GetComponent<Animator>();
        animTxtDollars = txtDollars.GetComponent<Animator>();
        animTxtCoins = txtCoins.GetComponent<Animator>();
        animTxtTime = txtTime.GetComponent<Animator>();

        // Each subscription here is paired with a removal in OnDestroy.
        ZombieSpawner.ZombieKilled += OnZombieKilled;
        UpdateCoins += OnUpdateCoins;
        UpdateZollars += OnUpdateZollars;
        OnMiniMapFlash += MiniMapFlash;

        // The glow stays hidden until CoroutineMiniMapFlash shows it briefly.
        miniMapOuterGlow.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        // The events are static and outlive the level, so this screen's handlers leave with it.
        Mission.MissionSuccess -= OnMissionSuccess;
        OnMissionUpdate -= OnMissionUpdated;
        OnTimeUpdate -= OnTimeUpdated;
        MissionBanner.DisplayBanner -= showTutorial;
        ZombieSpawner.ZombieKilled -= OnZombieKilled;
        UpdateCoins -= OnUpdateCoins;
        UpdateZollars -= OnUpdateZollars;
        OnMiniMapFlash -= MiniMapFlash;
    }

    void OpenSettings()
    {
        // Each call creates a new window; CloseSettings destroys the instance held in
        // settingsWindow.
        settingsWindow = Instantiate(settingsPrefab);
        Settings settingsScript = settingsWindow.GetComponentInChildren<Settings>(true);
        settingsScript.OnClose += CloseSettings;
        settingsScript.Initialise();
        settingsScript.Open(null);
    }

    void CloseSettings()
    {
        if (settingsWindow != null)
        {
            Destroy(settingsWindow);
        }
    }

    void OnMissionUpdated(MISSION_TYPE missionType, string text)
    {
        if (imgObjective != null)
        {
            // The icon changes only on a type change; leaving NONE re-shows the objective panel
            // that entering NONE hid. Example: NONE to CLEARAREA sets the kill sprite and
            // activates the panel.
            if (currentMissionType != missionType)
            {
                switch (missionType)
                {
                    case MISSION_TYPE.SAVEPEOPLE:
                        imgObjective.sprite = save;
                        break;
                    case MISSION_TYPE.FINDITEMS:
                        imgObjective.sprite = collect;
                        break;
                    case MISSION_TYPE.FOLLOWWAYPOINTS:
                        imgObjective.sprite = checkpoint;
                        break;
                    case MISSION_TYPE.CLEARAREA:
                        imgObjective.sprite = kill;
                        break;
                    case MISSION_TYPE.FINDSPECIALITEM:
                        imgObjective.sprite = collect;
                        break;
                    case MISSION_TYPE.NONE:
                        imgObjective.transform.parent.gameObject.SetActive(false);
                        break;
                }

                if (currentMissionType == MISSION_TYPE.NONE && missionType != MISSION_TYPE.NONE)
                {
                    imgObjective.transform.parent.gameObject.SetActive(true);
                }

                currentMissionType = missionType;
            }
        }

        if (txtObjective != null)
        {
            txtObjective.text = text;
        }
    }

    public void OnTimeUpdated(int min, int sec)
    {
        if (txtTime != null)
        {
            // Seconds are zero-padded, so 1 minute 5 seconds shows as "1:05".
            txtTime.text = min.ToString() + ":" + sec.ToString("00");

            // From 0:05 down the timer starts blinking; the stored enumerator stops later updates
            // from starting a second coroutine.
            if (min == 0 && sec <= 5)
            {
                if (blinkingLights == null)
                {
                    blinkingLights = BlinkTimer();
                    StartCoroutine(blinkingLights);
                }
            }
        }
    }

    /// <summary>
    /// Alternates red and white every 0.2 seconds with no exit condition; it runs until
    /// OnMissionSuccess stops it.
    /// </summary>
    public IEnumerator BlinkTimer()
    {
        animTxtTime.SetTrigger("Start");
        while (true)
        {
            txtTime.color = Color.red;
            yield return new WaitForSeconds(0.2f);
            txtTime.color = Color.white;
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Stops the blinking and resets the timer's colour and animation whatever the success flag is.
    /// </summary>
    public void OnMissionSuccess(bool bSucess, int nCoins)
    {
        if (blinkingLights != null)
        {
            txtTime.color = Color.white;
            animTxtTime.SetTrigger("Stop");
            StopCoroutine(blinkingLights);
            blinkingLights = null;
        }
    }

    void OnZombieKilled()
    {
        txtZombiesKilled.text = GameManager.Instance.zombieSpawner.zombiesKilled.ToString();
        animZombieCounterText.SetTrigger("Pulsate");

        // Each kill rotates the icon a further 70 degrees around Z.
        imgZombiesKilled.rectTransform.eulerAngles += new Vector3(0f, 0f, 70f);
        animZombieCounterImage.SetTrigger("Pulsate");

        // Invokes every UpdateZollars subscriber; this instance's OnUpdateZollars adds 10 to the
        // saved dollars and animates the text.
        UpdateZollars(10);
    }

    public IEnumerator UpdateZollarsText(int nIncreaseBy)
    {
        float fTime = 0;
        // Starting from the displayed text lets a new count continue from wherever a running one
        // has reached.
        int start = System.Convert.ToInt32(txtDollars.text);
        int end = ProgressData.data.dollars;

        counterUpdateZollarsText += 1;

        if(counterUpdateZollarsText == 1)
        {
            animTxtDollars.SetTrigger("Start");
        }
        while (fTime < 1.0f)
        {
            // fTime reaches 1 after about half a second. Example: start 100, end 110, fTime 0.5
            // shows 105; the int cast truncates, so the final loop pass shows 110 only once fTime
            // reaches at least 1.
            fTime += Time.deltaTime * 2f;
            txtDollars.text = ((int)Mathf.Lerp(start, end, fTime)).ToString();
            yield return null;
        }

        counterUpdateZollarsText -= 1;
        if (counterUpdateZollarsText == 0)
        {

            animTxtDollars.SetTrigger("Stop");
        }
    }

    void OnUpdateZollars(int nCoins)
    {
        // The saved total changes at once; only the display is animated.
        ProgressData.data.dollars += nCoins;
        StartCoroutine(UpdateZollarsText(nCoins));
    }

    void OnUpdateCoins(int nCoins)
    {
        ProgressData.data.coins += nCoins;
        StartCoroutine(UpdateCoinsText(nCoins));
    }

    public IEnumerator UpdateCoinsText(int nIncreaseBy)
    {
        float fTime = 0;
        int start = System.Convert.ToInt32(txtCoins.text);
        int end = ProgressData.data.coins;

        // Unlike the dollar count there is no running counter, so overlapping coin animations each
        // send Start and Stop.
        animTxtCoins.SetTrigger("Start");

        while (fTime < 1.0f)
        {
            // Dividing by 2 makes the coin count take about two seconds, four times longer than
            // the dollar count.
            fTime += Time.deltaTime / 2f;
            txtCoins.text = ((int)Mathf.Lerp(start, end, fTime)).ToString();
            yield return null;
        }

        animTxtCoins.SetTrigger("Stop");
        
    }

    public void MiniMapFlash()
    {
        StartCoroutine(CoroutineMiniMapFlash());
    }

    IEnumerator CoroutineMiniMapFlash()
    {
        // The glow object is activated before the trigger is set, since a disabled Animator does
        // not play.
        miniMapOuterGlow.gameObject.SetActive(true);
        miniMapOuterGlow.SetTrigger("Flash");
        yield return new WaitForSeconds(1);
        miniMapOuterGlow.gameObject.SetActive(false);
    }

    void Update()
    {
        // The Space key triggers the same flash that OnMiniMapFlash invokes.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            MiniMapFlash();
        }
    }
}
