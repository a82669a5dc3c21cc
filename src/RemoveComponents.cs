/*
 * On Awake, removes the MeshFilter and MeshRenderer if their flags are set, then removes this
 * script itself.
 */
using UnityEngine.Events;
using UnityEngine;

public class RemoveComponents : MonoBehaviour
{
    public bool removeMeshFilter = true;
    public bool removeMeshRenderer = true;

    void Awake()
    {
        if (removeMeshFilter)
        {
            MeshFilter meshFilter;
            meshFilter = GetComponent<MeshFilter>();
            if (meshFilter != null) {
                Destroy(meshFilter);
            }
        }

        if (removeMeshRenderer)
        {
            MeshRenderer meshRenderer;
            meshRenderer = GetComponent<MeshRenderer>();
            if (meshRenderer != null) {
                Destroy(meshRenderer);
            }
        }

        // After its one pass at Awake the script has nothing left to do, so it removes itself as
        // well.
        Destroy(this);
    }
}
