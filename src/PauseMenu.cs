/*
 * Fills in the pause page's three buttons so callers can wire them once Initialise has run. Any
 * button the inspector left empty is looked up by a fixed child path under this object, with a
 * warning naming the object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's pause page; InGameUI wires its buttons after Initialise.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    public Button btnPlay;
    public Button btnHome;
    public Button btnSettings;

    public void Initialise()
    {
        if (btnPlay == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'btnPlay' unassigned.", gameObject.name);
            // Find gives null when the path is missing, and GetComponent on that null then throws.
            btnPlay = transform.Find("Buttons/btnPausePlay").GetComponent<Button>();
        }
        if (btnHome == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'btnHome' unassigned.", gameObject.name);
            btnHome = transform.Find("Buttons/btnPauseHome").GetComponent<Button>();
        }
        if (btnSettings == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'btnSettings' unassigned.", gameObject.name);
            btnSettings = transform.Find("Buttons/btnPauseSettings").GetComponent<Button>();
        }
    }
}
