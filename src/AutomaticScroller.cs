/*
 * Scrolls the ScrollRect on this object from top to bottom in a loop. It uses unscaled time, so it
 * keeps moving while the game is paused. In touch mode a drag stops it until the object is enabled
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class AutomaticScroller : MonoBehaviour, IBeginDragHandler
{
	[HideInInspector]
	public UnityAction ScrollContent;

	private ScrollRect scrollRect;
	private float t;
	private bool manualScrolling;
	public bool manualScrollingOnTouch = true;
	public float speed = 0.5f;

	private void Start()
	{
		scrollRect = GetComponent<ScrollRect>();

		if(manualScrollingOnTouch)
		{
			// The mode is chosen once in Start, so changing manualScrollingOnTouch later has no
			// effect.
			ScrollContent = ManualScrolling;
		}
		else
		{
			ScrollContent = AutomaticScrolling;
		}
	}

	public void OnEnable()
	{
		t = 0.0f;
		manualScrolling = false;
	}
	private void Update()
	{
		ScrollContent();
	}

	private void AutomaticScrolling()
	{
			t += Time.unscaledDeltaTime;
			// Repeat wraps t*speed into [0,1). With speed 0.5 the content moves from top (1) to
			// bottom over 2 seconds, then jumps back to the top.
			scrollRect.verticalNormalizedPosition = 1.0f - Mathf.Clamp01 (Mathf.Repeat (t * speed, 1.0f));
	}

	private void ManualScrolling()
	{
		if(!manualScrolling)
		{
			AutomaticScrolling();
		}
	}

	#region Events

	/// <summary>
	/// Disables automatic scrolling when user starts dragging the content.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnBeginDrag(PointerEventData eventData)
	{
		manualScrolling = true;
	}

	#endregion
}
