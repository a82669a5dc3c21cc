/*
 * Drives the menu backdrop. Choosing an unlocked vehicle shows that model in every preview.
 * Choosing a zone deactivates every top-level child of the root and enables that zone's scene
 * object.
 */
using UnityEngine;

[System.Serializable]
public class SceneSettings
{
    public string name;
    public float start;
    public float end;
    public Color color;
    public GameObject scene;
}

public class MenuSceneController : MonoBehaviour
{
    public MenuUI menu;
    public SceneSettings[] zones;

    public CarPreview[] carPreview;

    void Awake()
    {
        menu.keysMenu.OnVehicleChanged += ChangeCar;

        menu.zonesMenu.OnZoneChanged += ChangeZone;
    }

    void Start()
    {
        RenderSettings.fog = false;
    }
    
    public void ChangeCar(Vehicle vehicle)
    {
        // A locked vehicle leaves the current previews unchanged.
        if (vehicle.IsLocked) return;

        for(int i = 0; i < carPreview.Length; i++)
        {
            carPreview[i].Show(vehicle.type);
        }
    }

    public void ChangeZone(AreaType area)
    {
        // zones is indexed by AreaType's integer value, so its order must follow the enum.
        SceneSettings zone = zones[(int)area];

        // This also deactivates the branch holding this controller if it sits under the same root;
        // only zone.scene is turned back on.
        foreach (Transform t in transform.root)
        {
            t.gameObject.SetActive(false);
        }

        zone.scene.SetActive(true);
    }
}
