/*
 * Pauses the game and introduces the HUD. After Open, a full-screen overlay fades in, then the
 * mission, minimap and timer groups fade in one after another, and finally a Play button appears.
 * Clicking the object's own Button skips straight to that finished state. Play restores time, runs
 * the callback given to Open and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

public class IngameTutorial : MonoBehaviour 
{
	public CanvasGroup mission;
	public CanvasGroup minimap;
	public CanvasGroup timer;
	public Button btnPlay;
	private Button btnSkip;
	private Image overlay;
	private UnityAction onStart;

	private void Initialise()
	{
		if(btnPlay == null)
		{
			Debug.LogWarningFormat("GameObject {0} has variable 'btnPlay' unassigned.", gameObject.name);
			// Falls back to a child named btnPlay when the field is not set in the Inspector.
			btnPlay = transform.Find("btnPlay").GetComponent<Button>();
		}

		btnPlay.gameObject.SetActive(false);

		// This object's own Button is the skip button and its own Image is the overlay.
		btnSkip = this.GetComponent<Button>();
		btnSkip.onClick.AddListener(OnSkip);

		overlay = this.GetComponent<Image>();

		btnPlay.onClick.AddListener(OnPlay);
	}

	public void OnSkip()
	{
		StopAllCoroutines();
		overlay.CrossFadeAlpha(1.0f, 0.00001f, true);
		mission.alpha = 1f;
		minimap.alpha = 1f;
		timer.alpha = 1f;
		btnPlay.gameObject.SetActive(true);
	}

	public void OnPlay()
	{
		// unpause the game!
		Time.timeScale = 1f;
		
		if(onStart != null)
		{
			onStart();
		}

		Destroy(gameObject);
	}

	public void Open(UnityAction onStart)
	{
		mission.alpha = 0f;
		minimap.alpha = 0f;
		timer.alpha = 0f;
		this.onStart = onStart;
      	Initialise();
		overlay.gameObject.SetActive(true);
        StartCoroutine(ShowTutorial());
	}

	public IEnumerator ShowTutorial()
	{
		Time.timeScale = 0.0000001f; // hacky pausing 
		var duration = 1f;
		// The overlay's alpha is forced to 0 first, so the one-second fade always starts from
		// transparent.
		overlay.CrossFadeAlpha(0.0f, 0.00001f, true);
		overlay.CrossFadeAlpha(1.0f, duration, true);
        // Every wait and fade below uses unscaled time, so they run during the pause. Together (1
        // + 1 + 2.5 + 1 + 2.5 + 1 + 1) they show Play about 10 seconds after Open.
        yield return StartCoroutine(Extensions.WaitForRealSeconds(duration));
        yield return StartCoroutine(FadeIn(duration, mission));
		yield return StartCoroutine(Extensions.WaitForRealSeconds(2.5f));
		yield return StartCoroutine(FadeIn(duration, minimap));
		yield return StartCoroutine(Extensions.WaitForRealSeconds(2.5f));
		yield return StartCoroutine(FadeIn(duration, timer));
        yield return StartCoroutine(Extensions.WaitForRealSeconds(1f));
		btnPlay.gameObject.SetActive(true);
	}

	public IEnumerator FadeIn(float duration, CanvasGroup group)
    {
        float elapsed = 0.0f;

		while (elapsed < 1.0f)
		{
            // elapsed is the fraction of duration done, and Lerp clamps the last step's overshoot
            // to full alpha.
            elapsed += Time.unscaledDeltaTime / duration;
			group.alpha = Mathf.Lerp(0f, 1f, elapsed);
			yield return null;
		}
    }
}
