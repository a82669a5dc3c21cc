/*
 * Binds a set of menu buttons that each play the shared click sound and then open a fixed
 * store-page URL. The buttons respond only after Initialise has run. Initialise looks up any
 * unassigned button by child name and adds one listener to each button.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreGames : MonoBehaviour
{
	[Space(10)]
	public Button btnBungeeMummyReborn;
	public Button btnBungeeMummyChallenges;
    public Button btnWhackAGeemie;
    public Button btnNeonGliders;

	public void Initialise()
	{
		// Each fallback logs a warning before looking the button up under its child name.
		if(btnBungeeMummyReborn == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnBungeeMummyReborn' unassigned.", gameObject.name); btnBungeeMummyReborn = transform.Find("btnGetBMR").GetComponent<Button>(); }
		if(btnBungeeMummyChallenges == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnBungeeMummyChallenges' unassigned.", gameObject.name); btnBungeeMummyChallenges = transform.Find("btnGetBMC").GetComponent<Button>(); }
        if(btnWhackAGeemie == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnWhackAGeemie' unassigned.", gameObject.name); btnWhackAGeemie = transform.Find("btnGetWAG").GetComponent<Button>(); }
        if(btnNeonGliders == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnNeonGliders' unassigned.", gameObject.name); btnNeonGliders = transform.Find("btnGetNG").GetComponent<Button>(); }
        
        btnBungeeMummyReborn.onClick.AddListener(OnBMRebornPressed);
		btnBungeeMummyChallenges.onClick.AddListener(OnBMChallengesPressed);
        btnWhackAGeemie.onClick.AddListener(OnWhackAGeemiePressed);
        btnNeonGliders.onClick.AddListener(OnNeonGlidersPressed);
	}

	void OnBMRebornPressed()
	{
        // Every handler plays the click sound first and then opens its page; the sound is checked
        // for null because MenuUI assigns it only in its Start.
        if(MenuUI.PlayButtonClickSFX != null)
        {
		    MenuUI.PlayButtonClickSFX();
        }

		Application.OpenURL("market://details?id=com.dalsalix.bungeemummy");
	}
	
	void OnBMChallengesPressed()
	{
        if (MenuUI.PlayButtonClickSFX != null)
        {
            MenuUI.PlayButtonClickSFX();
        }

        Application.OpenURL("market://details?id=com.dalsalix.bungeemummychallenges");
	}

    void OnWhackAGeemiePressed()
    {
        if (MenuUI.PlayButtonClickSFX != null)
        {
            MenuUI.PlayButtonClickSFX();
        }

        Application.OpenURL("market://details?id=com.dalsalix.whackageemie");
    }

    void OnNeonGlidersPressed()
    {
        if (MenuUI.PlayButtonClickSFX != null)
        {
            MenuUI.PlayButtonClickSFX();
        }

        Application.OpenURL("market://details?id=com.dalsalix.neongliders");
    }
}
