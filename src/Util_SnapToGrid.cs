using UnityEngine;

// Snap to Grid script
[ExecuteInEditMode]
public class Util_SnapToGrid : MonoBehaviour  {

    public float _gridSize = 5;

    void Awake()
    {
        SnapToGrid();
    }

    void Update()
    {
    }

    void SnapToGrid()
    {

        if (_gridSize <= 0) //Prevent divisions by zero
            return;

        // snap position
        Vector3 pos = transform.localPosition;
        // Rounds to the nearest grid line, so with grid 5 a position of 7.4 becomes 5 and 7.6
        // becomes 10.
        float posX = Mathf.Round(pos.x / _gridSize) * _gridSize;
        float posZ = Mathf.Round(pos.z / _gridSize) * _gridSize;
        // Height is left as placed; only the horizontal plane snaps.
        float posY = pos.y;

        pos = new Vector3(posX, posY, posZ);
        transform.localPosition = pos;

        // snap rotation
        Vector3 newRot = new Vector3(Mathf.Round(transform.eulerAngles.x), Mathf.Round(transform.eulerAngles.y), Mathf.Round(transform.eulerAngles.z));
        transform.eulerAngles = newRot;

        if (Application.isPlaying == true)
        {
            Destroy(this); //If the game is running we dont want it to snap thePosition
        }
    }
}
