/*
 * Shows mission banners. The static showText delegate scales in an objective text.
 * Mission.MissionSuccess triggers either a completion banner with coins and a sound, or a failure
 * banner that fades a black panel and runs mission cleanup while the screen is dark. Banner
 * scaling runs on unscaled time so it still plays when time is slowed, and the slow-motion helpers
 * change Time.timeScale and the physics step together.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;
using System.Collections.Generic;

public class DisplayObjective : MonoBehaviour
{
    public Text bannerText;

    public Transform missionCompleteCoinsContainer;

    public Image blackPanel;

    public AudioClip sndMissionComplete;
    public AudioClip sndMissionFailed;

    public float slowMoScale = 0.2f;

    /// <summary>
    /// Static entry point for banner text; once Start has run, it points at the latest instance's
    /// OnShowText.
    /// </summary>
    public static UnityAction<string> showText;

    void Start()
    {
        bannerText.gameObject.SetActive(false);
        missionCompleteCoinsContainer.gameObject.SetActive(false);

        Mission.MissionSuccess += MissionSuccess;

        showText = OnShowText;
    }

    void OnDestroy()
    {
        // MissionSuccess is static and outlives the level, so the handler leaves with this object.
        Mission.MissionSuccess -= MissionSuccess;
    }

    /// <summary>
    /// On success the coins also go to the in-game UI and the insanity cure; on failure only the
    /// banner runs.
    /// </summary>
    void MissionSuccess(bool bSucess, int nCoins)
    {
        if (bSucess)
        {
            StartCoroutine(ShowMissionCompleted(nCoins));
            InGameUI.UpdateCoins(nCoins);
            InsanityBar.s_instance.IncreaseCure(nCoins);
        }
        else
            StartCoroutine(ShowMissionFailedObjective());
    }

    public void OnShowText(string rText)
    {
        // Cancels any banner or time-scale coroutine still running, so the new text replaces it
        // instead of overlapping.
        StopAllCoroutines();

        // Hidden first so ShowObjective starts the scale again from 0.
        bannerText.gameObject.SetActive(false);
        bannerText.text = rText;
        StartCoroutine(ShowObjective(1.5f));
    }

    IEnumerator ShowObjective(float duration)
    {
        bannerText.gameObject.SetActive(true);
        yield return StartCoroutine(ShowText(0, 1, 0.3f));
        // WaitForSeconds counts scaled time, so the wait is scaled down to keep it near duration
        // in real seconds: at timeScale 0.2, 1.5 * 0.2 = 0.3 scaled seconds takes about 1.5 real
        // seconds.
        yield return new WaitForSeconds(duration * Time.timeScale);

        yield return StartCoroutine(ShowText(1, 0, 0.3f));
        bannerText.gameObject.SetActive(false);
    }

    IEnumerator ShowMissionCompleted(int nCoins)
    {
        bannerText.gameObject.SetActive(true);
        bannerText.text = "Mission Completed\r\n\r\nFuel Bonus";

        blackPanel.gameObject.SetActive(false);
        missionCompleteCoinsContainer.gameObject.SetActive(true);
        missionCompleteCoinsContainer.FindChild("AwardedCoinsAmount").GetComponent<Text>().text = "+" + nCoins;
        
        GetComponent<AudioSource>().clip = sndMissionComplete;
        GetComponent<AudioSource>().Play();

        // Yielding the enumerator makes this coroutine wait for the whole scale-in, two-second
        // hold and scale-out before it hides the coins.
        yield return ShowObjective(2);

        bannerText.gameObject.SetActive(false);
        missionCompleteCoinsContainer.gameObject.SetActive(false);
    }

    IEnumerator ShowMissionFailedObjective()
    {
        bannerText.gameObject.SetActive(true);
        bannerText.text = "Mission Failed";

        blackPanel.gameObject.SetActive(true);
        missionCompleteCoinsContainer.gameObject.SetActive(false);

        GetComponent<AudioSource>().clip = sndMissionFailed;
        GetComponent<AudioSource>().Play();

        yield return ShowTextWithBlackScreen(0, 1, 0.3f);

        // Cleanup runs while the panel is fully opaque, between the fade in and the fade out.
        if (Mission.MissionCleanUp != null) Mission.MissionCleanUp();

        yield return new WaitForSeconds(0.5f);
        yield return ShowTextWithBlackScreen(1, 0, 0.3f);

        bannerText.gameObject.SetActive(false);
        blackPanel.gameObject.SetActive(false);
    }

    protected IEnumerator ShowText(float start, float end, float duration)
    {
        float elapsed = 0;
        // elapsed goes from 0 to 1 and may pass 1 on the last frame; Mathf.Lerp clamps t, so the
        // final scale is exactly end. At 60 fps with duration 0.3 each frame adds about 0.056, so
        // about 18 frames.
        while (elapsed < 1)
        {
            elapsed += Time.unscaledDeltaTime / duration;
            bannerText.rectTransform.localScale = Vector3.one * Mathf.Lerp(start, end, elapsed);
            yield return null;
        }
    }

    protected IEnumerator ShowTextWithBlackScreen(float start, float end, float duration)
    {
        float elapsed = 0;
        float time = 0;

        Color col = blackPanel.color;

        while (elapsed < 1)
        {
            elapsed += Time.unscaledDeltaTime / duration;
            // Alpha advances with scaled time while scale and the loop end follow unscaled time.
            // At timeScale 1 they move together, and with slowed time the alpha lags behind.
            time += Time.deltaTime / duration;
            bannerText.rectTransform.localScale = Vector3.one * Mathf.Lerp(start, end, elapsed);
            col.a = Mathf.Lerp(start, end, time);
            blackPanel.color = col;
            yield return null;
        }
    }

    /// <summary>
    /// Eases timeScale down to slowMoScale over 0.7 real seconds, holds for about duration real
    /// seconds, then returns to 1 over 0.15 seconds.
    /// </summary>
    IEnumerator SlowMotion(float duration, float delay = 0)
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay * Time.timeScale);

        yield return StartCoroutine(LerpTimeScale(1, slowMoScale, 0.7f));
        yield return new WaitForSeconds(duration * Time.timeScale);

        yield return StartCoroutine(LerpTimeScale(slowMoScale, 1, 0.15f));
    }

    protected IEnumerator LerpTimeScale(float start, float end, float duration)
    {
        float elapsed = 0;
        while (elapsed < 1)
        {
            elapsed += Time.unscaledDeltaTime / duration;
            Time.timeScale = Mathf.Lerp(start, end, elapsed);
            // The physics step is scaled with timeScale, so fixed updates per real second stay the
            // same: 0.02 is Unity's default step, and at timeScale 0.2 it becomes 0.004.
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
            yield return null;
        }
    }
}
