/*
 * Mission that moves a single trigger object through an ordered list of waypoint transforms. Each
 * time the trigger is reached, an objective is counted, the current point leaves the mini-map, and
 * the trigger moves to the next point, which is added with the checkpoint marker. The trigger is
 * also given the point after that, or null at the last one.
 */
using UnityEngine;

public class FollowWaypoints : InstantDelete
{
    public Transform[] waypoints;
    public TrackWaypoint waypoint;
    public int currentWaypoint;

    public GameObject checkpointMarker;

    public void NextWaypoint()
    {
        GameManager.Instance.miniMap.RemoveTarget(waypoints[currentWaypoint]);

        currentWaypoint++;
        // After the last waypoint, currentWaypoint equals waypoints.Length and nothing more is
        // placed.
        if (currentWaypoint < waypoints.Length)
        {
            SetWaypoint();
        }
    }

    void SetWaypoint()
    {
        waypoint.transform.position = waypoints[currentWaypoint].position;
        GameManager.Instance.miniMap.AddTarget(waypoints[currentWaypoint], true, checkpointMarker);

        if (currentWaypoint + 1 < waypoints.Length)
            waypoint.Show(waypoints[currentWaypoint + 1]);
        else
            waypoint.Show(null);
    }

    public override void IncrementObjective()
    {
        if (bMissionOver) return;

        NextWaypoint();
        base.IncrementObjective();
    }

    public override void SetUp(MissionData data, Transform areaLocation)
    {
        base.SetUp(data, areaLocation);

        // The cast requires a Transform array. currentWaypoint is not reset here, so the route
        // starts from whatever value the field holds.
        waypoints = (Transform[])data.m_extraObjects;
        checkpointMarker = data.m_MissionMarkersPrefab;

        waypoint.gameObject.SetActive(true);

        waypoint.OnReached += IncrementObjective;

        SetWaypoint();
    }

    protected override void OnMissionCleanUp()
    {
        if (waypoint.gameObject != null)
        {
            Destroy(waypoint.gameObject);
        }
    }
}
