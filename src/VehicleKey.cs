/*
 * Shows one vehicle in the vehicle picker and reacts to hover, selection and clicks. Its lock
 * state and selected flag come from ProgressData through UpdateKeyFromDatabase, and
 * UpdateVehicleState turns the lock state into a silhouette look. A click stores the vehicle as
 * the chosen one only when it is unlocked, then tells keysMenu through OnVehicleChanged either
 * way. Selecting a locked key plays a shake coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class VehicleKey : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler
{
    [HeaderAttribute("Vehicle info")]
    public Vehicle vehicle;
    Button button;
    Image image;
    Shadow shadow;
    Outline outline;
    [HideInInspector]
    public KeysMenu keysMenu;

    [SpaceAttribute(10)]
    public Sprite normalSprite;
    public Sprite highlightedSprite;
    public Sprite pressedSprite;
    public Sprite disabledSprite;

    public bool isSelected;
    bool isInitialized;
	
	void Awake () 
    {
        shadow = GetComponent<Shadow>();
        outline = GetComponent<Outline>();
        button = GetComponent<Button>();
        // The button's target graphic must be an Image, or this cast throws.
        image = (Image)button.targetGraphic;
        button.onClick.AddListener(SaveSelection);
        // Overwriting the hover sprite with the normal one means hovering shows no visible change.
        highlightedSprite = normalSprite;
        UpdateVehicleState();
        // This is set only after the first refresh. Before it, UpdateKeyFromDatabase skips the
        // visual refresh, because the component references are not cached yet.
        isInitialized = true;
	}
    

    public void UpdateKeyFromDatabase()
    {
        Vehicle updatedVehicle;
        if (ProgressData.data.vehicles.TryGetValue(vehicle.type, out updatedVehicle))
            vehicle = updatedVehicle;

        // Debug builds keep the lock value already on the vehicle; other builds take it from the
        // progress data.
        if (!Debug.isDebugBuild)
            vehicle.IsLocked = ProgressData.data.IsVehicleLocked(vehicle.type);

        isSelected = vehicle.type == ProgressData.data.selectedVehicle;
        if (isInitialized)
            UpdateVehicleState();
    }

    void UpdateVehicleState()
    {
        shadow.enabled = !vehicle.IsLocked;
        outline.enabled = vehicle.IsLocked;
        // Locked keys show black with an outline and no shadow; unlocked keys show white with a
        // shadow.
        button.image.color = vehicle.IsLocked ? Color.black : Color.white;
    }

    public void SaveSelection()
    {
        if (!vehicle.IsLocked)
        {
            ProgressData.data.selectedVehicle = vehicle.type;
            Debug.Log("Saved to: " + ProgressData.data.selectedVehicle);
        }

        UpdateVehicleState();

        // The menu is told even about a locked vehicle, so it can react to a click that saved
        // nothing.
        if (keysMenu.OnVehicleChanged != null)
            keysMenu.OnVehicleChanged(vehicle);
    }

    public void SelectPreviouslySelected()
    {
        if (vehicle.type == ProgressData.data.selectedVehicle)
        {
            // Clearing the selection first makes the EventSystem treat this as a new selection, so
            // OnSelect runs even if this key was already selected.
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    #region Hover & Selected

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!isSelected)
            image.sprite = highlightedSprite;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!isSelected)
            image.sprite = normalSprite;
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (vehicle.IsLocked)
        {
            outline.enabled = true;
            StopAllCoroutines();
            StartCoroutine(PlayAnimation(2, 12f));
        }
    }

    public void Select()
    {
        isSelected = true;
        image.sprite = pressedSprite;
    }

    public void Deselect()
    {
        isSelected = false;
        image.sprite = normalSprite;
        outline.enabled = false;
    }

    /// <summary>
    /// With 2 shakes at 12 degrees, the key tilts to 12, -12, 6 and -6 degrees, then back to
    /// upright. Each leg takes about 0.1 seconds at speed 10, and the rotation is set in world
    /// space, not relative to the parent.
    /// </summary>
    public IEnumerator PlayAnimation(int shakes, float angle)
    {
        RectTransform rect = GetComponent<RectTransform>();
        float speed = 10f;
        float elapsed = 0f;
        Quaternion startRotation, targetRotation;
        for (int i = 0; i < shakes; i++)
        {
            startRotation = rect.rotation;
            targetRotation = Quaternion.Euler(0, 0, angle);
            elapsed = 0f;
            while (elapsed < 1)
            {
                elapsed += Time.deltaTime * speed;
                rect.rotation = Quaternion.Lerp(startRotation, targetRotation, elapsed);
                yield return null;
            }

            startRotation = rect.rotation;
            targetRotation = Quaternion.Euler(0, 0, -angle);
            elapsed = 0f;

            while (elapsed < 1)
            {
                elapsed += Time.deltaTime * speed;
                rect.rotation = Quaternion.Lerp(startRotation, targetRotation, elapsed);
                yield return null;
            }

            angle /= 2;
        }
        elapsed = 0f;
        while (elapsed < 1)
        {
            elapsed += Time.deltaTime * speed;
            // Lerping from the current rotation each frame makes the return ease out instead of
            // moving at a steady rate.
            rect.rotation = Quaternion.Lerp(rect.rotation, Quaternion.identity, elapsed);
            yield return null;
        }
    }

    #endregion
}
