/*
 * Shows a pair of line graphics around whichever button is selected: on select both lines are
 * moved under this button, keeping their local layout, and switched on; deselect hides them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MenuButton : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public RectTransform lineTop;
    public RectTransform lineBottom;

    public void OnSelect(BaseEventData eventData)
    {
        lineTop.SetParent(transform, false);
        lineBottom.SetParent(transform, false);

        lineTop.gameObject.SetActive(true);
        lineBottom.gameObject.SetActive(true);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        lineTop.gameObject.SetActive(false);
        lineBottom.gameObject.SetActive(false);
    }

}
