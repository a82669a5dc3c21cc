/*
 * Menu variant of the car preview that spins around the world up axis, returns to its starting
 * rotation each time it is enabled, and tints the shown car's material when the car is locked.
 */
using UnityEngine;

public class UICarPreview : CarPreview
{
    public Material[] carMaterials;
    public Color lockedColor;

    private Quaternion defaultRotation;
    public float rotationSpeed = 4;

    protected override void Awake()
    {
        base.Awake();

        // Captured once after base.Awake; OnEnable restores it.
        defaultRotation = transform.rotation;
    }

    public void OnEnable()
    {
        transform.rotation = defaultRotation;
    }

    void Update()
    {
        // rotationSpeed is in degrees per second, so the default of 4 takes 90 seconds per turn.
        transform.Rotate(Vector3.up * Time.deltaTime * rotationSpeed, Space.World);
    }

    /// <summary>
    /// Through a CarPreview-typed reference the base Show runs instead, and the material color is
    /// left as is.
    /// </summary>
    public void Show(VehicleType car, bool isLocked = false)
    {
        base.Show(car);

        // carMaterials is indexed by the enum value; changing a shared material's color affects
        // every renderer using it.
        if (isLocked) 
            carMaterials[(int)car].color = lockedColor;
        else
            carMaterials[(int)car].color = Color.white;
    }
}
