using UnityEngine;

/// <summary>
/// The poses one door moves between in one direction.
/// </summary>
public class DoorRuntimeInfo
{
    public Vector3 startPos;
    public Vector3 endPos;
    public Quaternion startRot;
    public Quaternion endRot;
}
