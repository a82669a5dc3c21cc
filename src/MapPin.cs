/*
 * Drives one area pin on the zone map. It works out from saved progress whether its area is
 * locked, and when clicked it stores that area as the selected one. It also swaps sprite, halo and
 * label colour as the pin is hovered, selected or deselected. ZonesMenu coordinates the pins
 * through OnSelect, Select, Deselect and CheckSelected, and each pin in turn uses the menu's
 * OnZoneChanged and btnNext.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MapPin : MonoBehaviour, IEventSystemHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler
{
	[Header("Area info")]
	public Area area;

    [Header("Selection")]
	public Text txtName;
	[Space(10)]
	public ColorBlock textColors;
	[Space(10)]
	public Image imgPin;
	[Space(10)]
	public Sprite normalSprite;
	public Sprite highlightedSprite;
	public Sprite pressedSprite;
	public Sprite disabledSprite;
    [Space(10)]
    public GameObject halo;


    [HideInInspector]
	public Button button;
	public bool isSelected;
	[HideInInspector]
	public ZonesMenu zonesMenu;

	bool isInitialized;

	// Use this for initialization
	public void Awake ()
	{
		// Uses the inspector sprites, because UpdateAreaButton below has not yet swapped them.
		DoStateTransition(ButtonState.Normal, true);
        button = GetComponent<Button>();
        button.onClick.AddListener(SaveSelection);
        isInitialized = true;
        UpdateAreaButton();
	}

    public void UpdateAreaButton()
    {
        // Both conditions must hold. With 500 needed and a record of 300 the area stays locked,
        // but a record of 600 unlocks it whatever IsAreaLocked says.
        area.IsLocked = ProgressData.data.IsAreaLocked(area.type) && (Global.GetZombiesNeeded(area.type) > ProgressData.data.zombiesKilledRecord);
        isSelected = area.type == ProgressData.data.selectedArea;
        
        // Before Awake only the flags change; the sprite swap waits for the call at the end of
        // Awake.
        if(isInitialized)
        {
            UpdateAreaState();
        }
    }

    void UpdateAreaState()
    {
        if(area.IsLocked)
        {
            // A locked pin then looks the same however it is hovered or pressed.
            normalSprite = disabledSprite;
            highlightedSprite = disabledSprite;
            pressedSprite = disabledSprite;
        }
        else
        {
            normalSprite = pressedSprite;
        }

        if(area.IsLocked)
        {
            txtName.text = "???";
        }
    }

    void SaveSelection()
    {
        // Clicks on a locked pin change nothing and raise no event.
        if(!area.IsLocked)
        {
            ProgressData.data.selectedArea = area.type;
            if(zonesMenu.OnZoneChanged != null)
            {
                zonesMenu.OnZoneChanged.Invoke(ProgressData.data.selectedArea);
            }
        }
    }

	public void CheckSelected()
	{
		if(area.type == ProgressData.data.selectedArea)
		{
			isSelected = true;
			// Clearing first makes the EventSystem treat this as a new selection, so OnSelect and
			// ZonesMenu.SelectZone run even if the pin was already selected.
			EventSystem.current.SetSelectedGameObject(null);
			EventSystem.current.SetSelectedGameObject(gameObject);
			DoStateTransition(ButtonState.Pressed, true);
		}
		else
		{
			isSelected = false;
			DoStateTransition(ButtonState.Normal, true);
		}
	}

	public void OnSelect(BaseEventData eventData)
	{
		zonesMenu.SelectZone(this);
	}

	public void Select()
	{
		DoStateTransition(ButtonState.Pressed, true);
		isSelected = true;
        zonesMenu.btnNext.interactable = !area.IsLocked;
	}

	public void Deselect()
	{
		DoStateTransition(ButtonState.Normal, false);
		isSelected = false;
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		// A selected pin keeps its pressed look while hovered.
		if(!isSelected)
		{
			DoStateTransition(ButtonState.Highlighted, false);
		}
	}
	
	public void OnPointerExit(PointerEventData eventData)
	{
		if(!isSelected)
		{
			DoStateTransition(ButtonState.Normal, false);
		}
	}
	
	void DoStateTransition(ButtonState state, bool instant)
	{
		Color color;
		
		switch(state)
		{
		case ButtonState.Normal:
			color = textColors.normalColor;
			imgPin.sprite = normalSprite;
			halo.SetActive(false);

            // A locked area's name shows only while the pin is highlighted or pressed; otherwise
            // it reads "???".
            if(area.IsLocked) { txtName.text = "???"; }
			break;
		case ButtonState.Highlighted:
			color = textColors.highlightedColor;
			imgPin.sprite = highlightedSprite;

            if(area.IsLocked ) { txtName.text = area.Name; }
            break;
		case ButtonState.Pressed:
			color = textColors.pressedColor;
			imgPin.sprite = pressedSprite;
			halo.SetActive(true);

            if(area.IsLocked) { txtName.text = area.Name; }
            break;
		case ButtonState.Disabled:
			color = textColors.disabledColor;
			imgPin.sprite = disabledSprite;
			halo.SetActive(false);

            if(area.IsLocked) { txtName.text = "???"; }
            break;
		default:
			color = Color.black;
			break;
		}
		
		// Instant transitions fade over zero seconds.
		if (gameObject.activeInHierarchy)
			txtName.CrossFadeColor(color * textColors.colorMultiplier, (instant ? 0.0f : textColors.fadeDuration), true, true);
	}
}
