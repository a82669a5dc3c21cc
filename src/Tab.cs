/*
 * Runs a single tab button: it caches its text, image and button, changes colours and shows or
 * hides its content panel on Select and Deselect, and passes EventSystem selection on to the
 * owning page through OnSelected. SetNavigation sets explicit navigation and links down to the
 * tab's first control.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Tab : MonoBehaviour, ISelectHandler
{
    public GameObject content;
    public Color textNormalColor;
    public Color textHighlightedColor;
    public Color buttonNormalColor;
    public Color buttonHighlightedColor;
    private Text text;
    private Image image;
    private Button button;
    public UnityAction<Tab> OnSelected;

    public Selectable firstSelected;

    private void Awake()
    {
        text = GetComponentInChildren<Text>();
        button = GetComponent<Button>();
        image = GetComponent<Image>();
    }

    public void SetNavigation(Navigation newNavigation)
    {
        // Explicit mode makes Unity use only the links given here, and not its automatic
        // navigation.
        newNavigation.mode = Navigation.Mode.Explicit;
        if (firstSelected)
        {
            newNavigation.selectOnDown = firstSelected;
        }
        button.navigation = newNavigation;
    }

    /// <summary>
    /// Called by the EventSystem for both pointer and keyboard selection, so both go through the
    /// owner's SwitchTab.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        if (OnSelected != null)
        {
            OnSelected(this);
        }
    }

    public void Select()
    {
        text.color = textHighlightedColor;
        image.color = buttonHighlightedColor;
        content.SetActive(true);
    }

    public void Deselect()
    {
        text.color = textNormalColor;
        image.color = buttonNormalColor;
        content.SetActive(false);
    }

    /// <summary>
    /// Hides the content whenever the tab is disabled, so a reopened page shows no stale panel
    /// until a tab is selected again.
    /// </summary>
    public void OnDisable()
    {
        content.SetActive(false);
    }

    public string GetText()
    {
        return text.text;
    }
}
