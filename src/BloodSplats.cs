/*
 * Shows blood splat images and a short full-screen flash whenever the static Splat action is
 * invoked. Start creates a fixed pool of maxSplats Images under this transform and assigns Splat,
 * so Splat is unassigned until Start has run. Each call restarts the screen flash and reuses the
 * next pool slot in round-robin order. A coroutine gives that slot a random sprite, size and
 * position, then fades it out over fadeDuration.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BloodSplats : MonoBehaviour
{
    public static UnityAction Splat;

    public CanvasGroup screenEffect;
    public Sprite[] sprites;
    public GameObject prefab;
    public int maxSplats = 10;

    [Space(10)]
    public float minSize = 50;
    public float maxSize = 200;
    public float fadeDuration = 1;

    UnityEngine.UI.Image[] splatters;
    int currentIndex = 0;

    private System.Collections.IEnumerator showScreenEffect;
    private System.Collections.IEnumerator[] showSplatEffect;

    void Start()
    {
        splatters = new UnityEngine.UI.Image[maxSplats];
        for (int i = 0; i < maxSplats; i++)
        {
            var image = Instantiate(prefab).GetComponent<UnityEngine.UI.Image>();
            image.rectTransform.SetParent(transform, false);
			splatters[i] = image;
            // Pooled splats stay hidden at zero alpha until a call reuses them.
            image.canvasRenderer.SetAlpha(0);
            image.gameObject.SetActive(false);
        }

        // Splat is static, so the instance whose Start ran last receives every call.
        Splat = ShowEffects;

        screenEffect.gameObject.SetActive(false);

        showScreenEffect = ShowScreenEffectCoroutine();
        showSplatEffect = new System.Collections.IEnumerator[maxSplats];
        for (int i = 0; i < maxSplats; i++)
        {
            showSplatEffect[i] = ShowSplatCoroutine();
        }
    }

    void ShowEffects()
    {
        if (!isActiveAndEnabled) return;

        ShowSplat();

        // The previous flash is stopped before restarting so two coroutines never fight over the
        // CanvasGroup alpha.
        StopCoroutine(showScreenEffect);
        showScreenEffect = ShowScreenEffectCoroutine();
        StartCoroutine(showScreenEffect);
    }

    void ShowSplat()
    {
        if (!isActiveAndEnabled) return;

        // Restarting this slot's coroutine cancels the pending deactivate from its previous use,
        // which would otherwise hide the new splat early.
        StopCoroutine(showSplatEffect[currentIndex]);
        showSplatEffect[currentIndex] = ShowSplatCoroutine();
        StartCoroutine(showSplatEffect[currentIndex]);
    }

    System.Collections.IEnumerator ShowScreenEffectCoroutine()
    {
        screenEffect.gameObject.SetActive(true);

        float elapsed = 0;
        while (elapsed < 1.0f)
        {
            // A factor of 5 fades the flash from alpha 0.5 to 0 in about 0.2 seconds of scaled
            // time.
            elapsed += 5 * Time.deltaTime;
            screenEffect.alpha = Mathf.Lerp(0.5f, 0, elapsed);
            yield return null;
        }

        screenEffect.gameObject.SetActive(false);
    }

    System.Collections.IEnumerator ShowSplatCoroutine()
    {
        // StartCoroutine runs the body up to the first yield right away, so currentIndex here is
        // still the slot that ShowSplat just restarted.
        var splat = splatters[currentIndex];

        splat.gameObject.SetActive(true);
        splat.sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];
        splat.rectTransform.sizeDelta = UnityEngine.Random.Range(minSize, maxSize) * Vector2.one;
        // The position is random within the screen size minus the splat size. For example, a width
        // of 1080 and a size of 200 gives x between 0 and 880.
        splat.rectTransform.anchoredPosition = new Vector2(Random.Range(0, Screen.width - splat.rectTransform.sizeDelta.x),
            Random.Range(0, Screen.height - splat.rectTransform.sizeDelta.y));

        splat.canvasRenderer.SetAlpha(1);
        splat.CrossFadeAlpha(0, fadeDuration, false);

        // The index advances only after setup, so the next call uses the next slot and wraps to 0
        // after the last one.
        currentIndex++;
        if (splatters.Length <= currentIndex) currentIndex = 0;

        yield return new WaitForSeconds(fadeDuration);

        splat.gameObject.SetActive(false);
    }
}
