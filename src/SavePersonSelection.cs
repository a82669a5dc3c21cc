using UnityEngine;

/// <summary>
/// MALE is the default and uses the adult prefab with its own material.
/// </summary>
public enum PERSONSELECTION {
    MALE,
    FEMALE,
    CHILD
};

/// <summary>
/// Attached to the area a person spawns in that is different from the standard 
/// adult male.
/// </summary>
public class SavePersonSelection : MonoBehaviour {
    public PERSONSELECTION personSpawn;
}
