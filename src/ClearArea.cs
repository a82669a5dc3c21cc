/*
 * Mission that spawns a group of mission zombies at the area on setup and removes them on cleanup,
 * both sized by the objective count.
 */
using UnityEngine;

public class ClearArea : InstantDelete
{
    public override void SetUp(MissionData data, Transform areaLocation)
    {
        base.SetUp(data, areaLocation);

        m_ZombieSpawner.MissionZombiesSpawn(areaLocation, m_data.m_nObjectivesToComplete);
    }

    protected override void OnMissionCleanUp()
    {
        m_ZombieSpawner.RemoveMissionZombies(m_data.m_nObjectivesToComplete);
    }
}
