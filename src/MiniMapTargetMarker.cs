/*
 * Switches a minimap marker between three display states by toggling its two referenced objects:
 * arrow only, target pointer only, or neither.
 */
using UnityEngine;

public class MiniMapTargetMarker : MonoBehaviour
{
   
    public GameObject arrowPointer;
    public GameObject targetPointer;

    public void EnableArrowPointerOnly()
    {
        arrowPointer.SetActive(true);
        targetPointer.SetActive(false);
    }

    public void EnableTargetPointerOnly()
    {
        arrowPointer.SetActive(false);
        targetPointer.SetActive(true);
    }

    public void DisableAllMarkers()
    {
        arrowPointer.SetActive(false);
        targetPointer.SetActive(false);
    }
}
