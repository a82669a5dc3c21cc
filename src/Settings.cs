/*
 * Runs the settings menu page: it finds missing child references, sets up the sound, how-to-play
 * and more-games tabs, and saves volumes to PlayerPrefs when the close button is pressed. Open
 * fades the background in, shows the banners and selects the first tab. Becoming active starts a
 * coroutine that keeps the tab content hidden until the banners have had time to move. Tabs report
 * their own selection back through SwitchTab, which is wired in Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Settings : MonoBehaviour, IMenuPage
{
    public const string PP_MusicVolume = "PP_MusicVolume";
    public const string PP_SFXVolume = "PP_SFXVolume";

    public Button btnClose;
    public UnityAction OnClose;
    public Banner[] banners;

    Image background;

    [Space(10)]
    public GameObject content;
    [Header("Tab controllers")]
    public Sounds soundsTab;
    public HowToPlay howToPlayTab;
    public MoreGames moreGamesTab;
    [Space(10)]
    public Tab[] tabs;

    public void Initialise()
    {
        if (btnClose == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'btnClose' unassigned.", gameObject.name);
            btnClose = transform.Find("btnClose").GetComponent<Button>();
        }
        if (soundsTab == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'soundsTab' unassigned.", gameObject.name);
            soundsTab = transform.Find("Content/SoundsTab").GetComponent<Sounds>();
        }
        soundsTab.Initialise();

        if (howToPlayTab == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'howToPlayTab' unassigned.", gameObject.name);
            howToPlayTab = transform.Find("Content/HowToPlayTab").GetComponent<HowToPlay>();
        }
        howToPlayTab.Initialise();

        btnClose.onClick.AddListener(delegate ()
        {
            // This listener is added before the OnClose listener, so the volumes are saved before
            // the page closes.
            PlayerPrefs.SetFloat(PP_MusicVolume, MusicManager.Instance.musicVolume);
            PlayerPrefs.SetFloat(PP_SFXVolume, AudioListener.volume);
        });

        if (moreGamesTab == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'moreGamesTab' unassigned.", gameObject.name);
            moreGamesTab = transform.Find("Content/MoreGamesTab").GetComponent<MoreGames>();
        }
        moreGamesTab.Initialise();

        background = GetComponent<Image>();
        for (int i = 0; i < banners.Length; i++)
        {
            banners[i].Awake();
        }

        if (tabs == null || tabs.Length == 0)
        {
            tabs = GetComponentsInChildren<Tab>();
        }
        // Passes the value OnClose has right now, so it must be assigned before Initialise;
        // assigning it later does not change what the button calls.
        btnClose.onClick.AddListener(OnClose);
    }

    private void Start()
    {
        // Links neighbouring tabs for left and right navigation. With three tabs, tab 0 goes right
        // to 1, tab 1 goes left to 0 and right to 2, and tab 2 goes left to 1.
        for (int i = 0; i < tabs.Length; ++i)
        {
            tabs[i].OnSelected += SwitchTab;

            var newNavigation = new Navigation();
            if (0 <= i - 1)
            {
                newNavigation.selectOnLeft = tabs[i - 1].GetComponent<Selectable>();
            }
            if (i + 1 < tabs.Length)
            {
                newNavigation.selectOnRight = tabs[i + 1].GetComponent<Selectable>();
            }
            tabs[i].SetNavigation(newNavigation);
        }
    }

    private void OnEnable()
    {
        // Runs on every activation, including the one triggered inside Open.
        StartCoroutine(ShowContent());
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (OnClose != null)
            {
                OnClose();
            }
        }
    }

    IEnumerator ShowContent()
    {
        content.SetActive(false);
        // Needs at least one banner. A timeDown of 0.25 gives a wait of 0.5 seconds.
        yield return Extensions.WaitForRealSeconds(banners[0].timeDown * 2f);
        content.SetActive(true);
        SelectFirstTab();
    }

    public void Open(IMenuPage previous)
    {
        for (int i = 0; i < banners.Length; ++i)
        {
            banners[i].HideInstantly();
        }
        gameObject.SetActive(true);
        // Starts from fully transparent and reaches full opacity over 0.3 seconds; the true
        // argument makes the fade ignore Time.timeScale.
        background.canvasRenderer.SetAlpha(0);
        background.CrossFadeAlpha(1, 0.3f, true);
        StartCoroutine(ShowBanners());

        // Selecting the tab through the EventSystem calls Tab.OnSelect, which in turn calls
        // SwitchTab through the handler added in Start.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(tabs[0].gameObject);
    }

    public IEnumerator ShowBanners()
    {
        int i = 0;
        // All banners are shown in the first step, before the coroutine ends, so StartCoroutine
        // finishes this whole loop before it returns.
        while (i < banners.Length)
        {
            banners[i].Show();
            ++i;
        }
        yield break;
    }

    void SelectFirstTab()
    {
        DeselectAllTabs();
        tabs[0].Select();
    }

    public void SwitchTab(Tab selectedTab)
    {
        DeselectAllTabs();
        selectedTab.Select();

        if (MenuUI.PlayButtonClickSFX != null)
        {
            MenuUI.PlayButtonClickSFX();
        }
    }

    private void DeselectAllTabs()
    {
        for (int i = 0; i < tabs.Length; ++i)
        {
            tabs[i].Deselect();
        }
    }
}
