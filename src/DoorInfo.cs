using UnityEngine;

/// <summary>
/// A garage door and its open and closed poses, set in the inspector.
/// </summary>
[System.Serializable]
public class DoorInfo
{
    public Transform garageDoorObject;
    public Transform doorPosOpen;
    public Transform doorPosClosed;
}
