/*
 * Holds the per-scene mission tables and the difficulty progression that picks from them. Each
 * zone subclass adds only its two special-item entries, which FindSpecialItemMission casts to
 * CollectibleType. The base class builds easy, medium and hard lists of five MissionData each and
 * subscribes to Mission.MissionSuccess to count successes. GetNextMission picks from the current
 * difficulty's list, then may step the difficulty up based on that count.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;

public class CityMissions : ZoneMissions
{
	public CityMissions()
	{
        m_AvailableItems.Add(1);
        m_AvailableItems.Add(2);
    }
}

public class FarmMissions : ZoneMissions
{
	public FarmMissions()
	{
        m_AvailableItems.Add(6);
        m_AvailableItems.Add(5);
    }
}

public class ShipyardMissions : ZoneMissions
{
	public ShipyardMissions()
	{
        m_AvailableItems.Add(4);
        m_AvailableItems.Add(3);

    }
}


public class SuburbMissions : ZoneMissions
{
	public SuburbMissions()
	{
        m_AvailableItems.Add(8);
        m_AvailableItems.Add(7);
    }
}

/// <summary>
/// Contains a list of missions for each level and randmly picks one from the 
/// list.
/// </summary>
public abstract class ZoneMissions
{
	/// <summary>
	/// Counts successful missions only; failures leave it unchanged.
	/// </summary>
	public int m_nMissionCompleted { get; protected set; }

	/// <summary>
	/// Index of the last mission picked. It is shared by all three lists, so the repeat check
	/// compares indices across difficulties.
	/// </summary>
	int m_nCurrentMission;
    /// <summary>
    /// Next index into m_AvailableItems for special-item missions. MissionController advances it
    /// and wraps it to 0.
    /// </summary>
    public int nCurrentItem = 0;

	public DIFFCULTY m_CurrentDifficulty;
	protected DIFFCULTY m_nextDiffculty;

	protected List<MissionData> m_missionsEasy = new List<MissionData>();
	protected List<MissionData> m_missionsMedium = new List<MissionData>();
	protected List<MissionData> m_missionsHard = new List<MissionData>();

    public List<int> m_AvailableItems = new List<int>();

    int coinRewardsEasy = 20;
    int coinRewardsMedium = 50;
    int coinRewardsHard = 100;

    public ZoneMissions()
	{
        m_nMissionCompleted = 0;
		InitializeMissions();
		m_CurrentDifficulty = DIFFCULTY.EASY;
		// The mission controller that holds this zone removes the handler when it is destroyed.
		Mission.MissionSuccess += OnMissionsCompleted;
	}

	public void InitializeMissions()
	{
        // Arguments are objectives, time in seconds, coins and type. The first easy entry needs 5
        // objectives within 40 seconds and pays 20 coins. Special-item entries always need a
        // single objective.
        m_missionsEasy.Add(new MissionData(5, 40, coinRewardsEasy, MISSION_TYPE.CLEARAREA));
        m_missionsEasy.Add(new MissionData(3, 25, coinRewardsEasy, MISSION_TYPE.FINDITEMS));
		m_missionsEasy.Add(new MissionData(5, 30, coinRewardsEasy, MISSION_TYPE.SAVEPEOPLE));
        m_missionsEasy.Add(new MissionData(5, 25, coinRewardsEasy, MISSION_TYPE.FOLLOWWAYPOINTS));
        m_missionsEasy.Add(new MissionData(1, 25, coinRewardsEasy, MISSION_TYPE.FINDSPECIALITEM));

        m_missionsMedium.Add(new MissionData(10, 30, coinRewardsMedium, MISSION_TYPE.CLEARAREA));
        m_missionsMedium.Add(new MissionData(5, 30, coinRewardsMedium, MISSION_TYPE.FINDITEMS));
        m_missionsMedium.Add(new MissionData(10, 25, coinRewardsMedium, MISSION_TYPE.SAVEPEOPLE));
        m_missionsMedium.Add(new MissionData(10, 35, coinRewardsMedium, MISSION_TYPE.FOLLOWWAYPOINTS));
        m_missionsMedium.Add(new MissionData(1, 20, coinRewardsMedium, MISSION_TYPE.FINDSPECIALITEM));

        m_missionsHard.Add(new MissionData(20, 30, coinRewardsHard, MISSION_TYPE.CLEARAREA));
        m_missionsHard.Add(new MissionData(7, 30, coinRewardsHard, MISSION_TYPE.FINDITEMS));
        m_missionsHard.Add(new MissionData(20, 25, coinRewardsHard, MISSION_TYPE.SAVEPEOPLE));
        m_missionsHard.Add(new MissionData(15, 40, coinRewardsHard, MISSION_TYPE.FOLLOWWAYPOINTS));
        m_missionsHard.Add(new MissionData(1, 15, coinRewardsHard, MISSION_TYPE.FINDSPECIALITEM));       
       
    }

  
   	public MissionData GetNextMission()
	{
        MissionData currentData = null;

		switch(m_CurrentDifficulty)
		{
			case DIFFCULTY.EASY:
			currentData = GetNextMission(m_missionsEasy);
			break;

			case DIFFCULTY.MEDIUM:
			currentData = GetNextMission(m_missionsMedium);
			break;

			case DIFFCULTY.HARD:
			currentData = GetNextMission(m_missionsHard);
			break;

			case DIFFCULTY.COMPLETED:
			break;
		}

		// Difficulty is updated after the pick, so a change applies from the next call onward.
		// With COMPLETED, no list is used and null is returned.
		UpdateDifficulty();

		if(m_nextDiffculty != m_CurrentDifficulty)
			m_CurrentDifficulty = m_nextDiffculty;

		return currentData;
	}

	private void UpdateDifficulty()
	{
		if(m_CurrentDifficulty == DIFFCULTY.HARD)
			return;

		// just so that we count from 0
		int nMissionPos = m_nMissionCompleted + 1;
		// If the current difficulty casts to 0 and four missions have succeeded, nMissionPos is 5,
		// divMissions is 1.0 and nDiff is 1, so the next difficulty is one step up. With three
		// successes, 0.8 truncates to 0 and nothing changes. HARD returns early, so difficulty
		// never climbs past it here.
		float divMissions = nMissionPos / 5f;
		int nCurrDiff = (int) m_CurrentDifficulty;
		int nDiff = (int) (divMissions - nCurrDiff);

		if(nDiff != 1)
			return;

		m_nextDiffculty = m_CurrentDifficulty + 1;
	}


	MissionData GetNextMission(List<MissionData> missionList)
	{
		int nPickMission = 0;
		// we want to randomise the missions a little but also keep variety
		// we try to get a new mission as long as the value generated is the
		// same as the last one and try 5 times.
		for (int count = 0; count < 5; count++)
		{
			// Up to five draws try to avoid repeating the last index. A one-entry list always
			// returns its only mission.
			nPickMission = UnityEngine.Random.Range(0, missionList.Count);

			if(nPickMission != m_nCurrentMission)
				break;
		}

		m_nCurrentMission = nPickMission;
		return missionList[nPickMission];
	}

    /// <summary>
    /// MissionSuccess handler. Only successes advance the count that UpdateDifficulty reads.
    /// </summary>
    public void OnMissionsCompleted(bool bSucess, int nCoins) {
        if (bSucess == false)
            return;

        m_nMissionCompleted++;
    }
}
