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
            MeshFilter t1;
            t1 = GetComponent<MeshFilter>();
            if (t1 != null) {
                Destroy(t1);
            }
        }

        if (removeMeshRenderer)
        {
            MeshRenderer t2;
            t2 = GetComponent<MeshRenderer>();
            if (t2 != null) {
                Destroy(t2);
            }
        }

        Destroy(this);
    }
}
