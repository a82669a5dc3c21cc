/*
 * Runs the zone map page. Initialise links every MapPin under it back to this menu and prepares
 * the banner. Open shows the page and has each pin check its selection. SelectZone marks the
 * chosen pin as selected and shows its Area in the banner.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ZonesMenu : MonoBehaviour, IMenuPage 
{
    public MapPin[] pins;
    public ZonesBanner banner;

    [SpaceAttribute(10)]
    public Button btnNext;
    public UnityAction OnNextPressed;
    public UnityAction<AreaType> OnZoneChanged;

    IMenuPage previous;

    public void Initialise()
    {
        if (btnNext == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'btnHome' unassigned.", gameObject.name);
            btnNext = transform.Find("imgButtonOverlay/btnZonesNext").GetComponent<Button>();
        }
        if (banner == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'banner' unassigned.", gameObject.name);
            banner = transform.Find("Banner").GetComponent<ZonesBanner>();
        }

        // Inactive children are included, so pins hidden at start still get the back-reference.
        pins = GetComponentsInChildren<MapPin>(true);

        for(int i = 0; i < pins.Length; i++)
        {
            pins[i].zonesMenu = this;
        }

        banner.Initialise();

        // The button returns to the page stored by Open, so Open must run before the button is
        // pressed.
        btnNext.onClick.AddListener(() => { if (MenuUI.OpenPage != null) MenuUI.OpenPage(previous, this); });
    }
    
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape invokes OnNextPressed, not the button listener above, so it does nothing
            // unless other code sets that action.
            if (OnNextPressed != null)
                OnNextPressed();
        }
    }

    public void Open(IMenuPage previous)
    {
        this.previous = previous;
        gameObject.SetActive(true);
        banner.Show();
        for (int i = 0; i < pins.Length; i++)
            pins[i].CheckSelected();
    }

    public void SelectZone(MapPin selectedZone)
    {
        // Every pin is deselected before the chosen one is selected.
        for (int i = 0; i < pins.Length; i++)
            pins[i].Deselect();

        selectedZone.Select();
        banner.UpdateInfo(selectedZone.area);
    }
    
}
