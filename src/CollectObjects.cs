/*
 * Mission that places a collectible at each location listed in the mission data. Reaching one
 * counts toward the objective, and each is added to the mini-map with the mission marker. Cleanup
 * destroys any collectible objects still present.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectObjects : InstantDelete
{
    public GameObject collectiblePrefab;

    public List<CollectibleWaypoint> waypointsList;

    public override void SetUp(MissionData data, Transform areaLocation)
    {
        base.SetUp(data, areaLocation);
        
        waypointsList = new List<CollectibleWaypoint>();

        // The cast requires m_extraObjects to hold a Transform array; any other type throws
        // InvalidCastException.
        Transform[] possibleLocations = (Transform[])data.m_extraObjects;
        for (int i = 0; i < possibleLocations.Length; i++)
        {
            var _obj = Instantiate(collectiblePrefab, possibleLocations[i].position, Quaternion.identity);

            CollectibleWaypoint _collectible = _obj.GetComponent<CollectibleWaypoint>();
            // m_extraObject, read as a CollectibleType, selects which look every collectible of
            // this mission shows.
            _collectible.Show((CollectibleType)data.m_extraObject);
            _collectible.OnReached += IncrementObjective;

            waypointsList.Add(_collectible);

            GameManager.Instance.miniMap.AddTarget(_obj.transform, true, data.m_MissionMarkersPrefab);
        }
    }

    protected override void OnMissionCleanUp()
    {
        for (int i = 0; i < waypointsList.Count; i++)
        {
            // Destroyed objects compare equal to null under Unity's overload, so entries already
            // gone are skipped rather than destroyed twice.
            if (waypointsList[i] != null &&
                waypointsList[i].gameObject != null)
                Destroy(waypointsList[i].gameObject);
        }
    }
}
