/*
 * Slides a UI panel between a hidden position one panel-height above y 0 and y 0 itself, using
 * unscaled time so it also runs while paused. Show and Hide each cancel any slide still running
 * before they start their own.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class Banner : MonoBehaviour
{
	private RectTransform cachedRectTransform;
    private Vector2 top;
    private Vector2 bottom;
	public float timeDown = 1f;
	public float timeUp = 1f;
	
	public virtual void Awake()
	{
		cachedRectTransform = GetComponent<RectTransform>();
		// Both end points are captured once here, so later changes to x or height don't move them.
		top = new Vector2(cachedRectTransform.anchoredPosition.x, cachedRectTransform.rect.height);
		bottom = new Vector2(cachedRectTransform.anchoredPosition.x, 0);
	}
	
    public void Show()
    {
        StopAllCoroutines();
        StartCoroutine(LerpPosition(top, bottom, timeDown));
    }

    public void Hide()
	{
        StopAllCoroutines();
        StartCoroutine(LerpPosition(bottom, top, timeUp));
    }

	public void HideInstantly()
	{
		cachedRectTransform.anchoredPosition = top;
	}

	protected IEnumerator LerpPosition(Vector2 startPosition, Vector2 endPosition, float duration, float delay = 0, UnityAction beforeStart = null)
	{
		if(0 < delay)
		{
			yield return Extensions.WaitForRealSeconds(delay);
		}

		if(beforeStart != null)
		{
			beforeStart();
		}

		float elapsed = 0.0f;
		while (elapsed < 1.0f)
		{
			// Progress is a fraction of duration. The last step can pass 1, which Lerp clamps, so
			// the panel lands exactly on endPosition.
			elapsed += Time.unscaledDeltaTime / duration;
			cachedRectTransform.anchoredPosition = Vector2.Lerp(startPosition, endPosition, elapsed);
			yield return null;
		}
	}
}
