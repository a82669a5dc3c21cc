/*
 * The main menu page. Initialise fills any unassigned button and the loading circle by child path.
 * Open shows the page, focuses the play button in the event system and, while the
 * PP_HighlightZones preference is set, pulses the zones button until it is clicked. Clicking it
 * clears the preference so later Opens skip the glow.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;

public class MainMenu : MonoBehaviour, IMenuPage {

	public Button btnPlay, btnKeys, btnZones, btnScores;
    public Button btnStore;
    public Button btnSettings;

    [Space(10)]
	public GameObject loadingCircle;

    // Use this for initialization
    public void Initialise () {
		if (btnPlay == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnPlay' unassigned.", gameObject.name);     btnPlay = transform.Find("Buttons/btnMainMenuPlay").GetComponent<Button>(); }
		if (btnKeys == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnKeys' unassigned.", gameObject.name);     btnKeys = transform.Find("Buttons/btnMainMenuKeys").GetComponent<Button>(); }
		if (btnZones == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnZones' unassigned.", gameObject.name);     btnZones = transform.Find("Buttons/btnMainMenuZones").GetComponent<Button>(); }
		if (btnScores == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnScores' unassigned.", gameObject.name);     btnScores = transform.Find("Buttons/btnMainMenuScores").GetComponent<Button>(); }
		if (btnStore == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnStore' unassigned.", gameObject.name);     btnStore = transform.Find("Buttons/btnMainMenuStore").GetComponent<Button>(); }
		if (btnSettings == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnSettings' unassigned.", gameObject.name);     btnSettings = transform.Find("btnSettings").GetComponent<Button>(); }
		if (loadingCircle == null) { Debug.LogWarningFormat("GameObject {0} has variable 'loadingCircle' unassigned.", gameObject.name);     loadingCircle = transform.Find("LoadingCircle").gameObject; }
	}

	public void Open (IMenuPage previous) {
		gameObject.SetActive(true);
		// Giving play the first selection lets keyboard or controller navigation start from it.
		EventSystem.current.SetSelectedGameObject(btnPlay.gameObject);

		// GetInt returns 0 for a missing key, so no glow starts unless the preference was stored
		// as nonzero.
		if (Convert.ToBoolean(PlayerPrefs.GetInt("PP_HighlightZones"))) {
			StartCoroutine(Glow());
			btnZones.onClick.AddListener(DisableGlow);
		}
	}
	/// <summary>
	/// Stores 0 so the glow no longer starts on Open, then removes itself from the button.
	/// </summary>
	void DisableGlow() {
		PlayerPrefs.SetInt("PP_HighlightZones", 0);
		btnZones.onClick.RemoveListener(DisableGlow);
	}

	/// <summary>
	/// Loops forever, fading the zones button's target graphic to the highlight colour and back to
	/// white over one second each, ignoring timescale. It ends only when the coroutine stops, for
	/// example on deactivation.
	/// </summary>
	public IEnumerator Glow() {
		var duration = 1f;
		Color highlightColor = new Color32(255, 105, 0, 255);
		while (true) {
			// button fade
			btnZones.targetGraphic.CrossFadeColor(highlightColor, duration, true, false);
			yield return new WaitForSeconds(duration);

			btnZones.targetGraphic.CrossFadeColor(Color.white, duration, true, false);
			yield return new WaitForSeconds(duration);	
		}
	}

}
