/*
 * Defines the data a mission runs on and the lifecycle shared by mission components. SetUp copies
 * the MissionData, shows the area and map marker, resets the progress text and starts a countdown
 * in one-second steps. IncrementObjective counts progress until the target is met. Completion and
 * failure are guarded by bMissionOver so that only the first one counts. Either runs
 * MissionFinished to hide the area, stop the timer and clear the controller's current mission,
 * then raises MissionSuccess with the outcome and coin reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;

/// <summary>
/// One entry of a zone's mission table. MissionController fills in the marker prefab and extra
/// objects by type before SetUp copies it.
/// </summary>
public class MissionData {
	public int m_nMissionTime; // the time given for the objective
	public int m_nObjectivesToComplete;
	public int m_nCoins; // Coins to receive after completion
	public MISSION_TYPE m_MissionType; // the type of mission
    public GameObject m_MissionMarkersPrefab; // object to display on map display for the objective
    public object m_extraObject; // extra parameters that each class needs are stored here

    /// <summary>
    /// Route and item missions store target transforms here. SavePeople stores its prefab, spawn
    /// point and material.
    /// </summary>
    public object[] m_extraObjects;
   
    public MissionData(int nObjectivesToComplete, int nMissionTime, int nCoins, MISSION_TYPE MissionType)
	{
		m_nCoins = nCoins;
		m_nMissionTime = nMissionTime;
		m_MissionType = MissionType;
		m_nObjectivesToComplete = nObjectivesToComplete;
	}

	/// <summary>
	/// Copies field by field. The extra-objects array is the same array rather than a new one, so
	/// the copy and the table entry share it.
	/// </summary>
	public MissionData(MissionData data)
	{
		m_nCoins = data.m_nCoins;
		m_extraObject = data.m_extraObject;
        m_MissionType = data.m_MissionType;
        m_extraObjects = data.m_extraObjects;
        m_nMissionTime = data.m_nMissionTime;
        m_MissionMarkersPrefab = data.m_MissionMarkersPrefab;
		m_nObjectivesToComplete = data.m_nObjectivesToComplete;
	}
}

public abstract class Mission : MonoBehaviour {

    public MissionData m_data;

    /// <summary>
    /// Raised once per finished mission with the success flag and coin reward. ZoneMissions
    /// subscribes to it to count successes.
    /// </summary>
    public static UnityAction<bool, int> MissionSuccess;
    public static UnityAction MissionCleanUp;    

	protected Mission()
	{ }

	public int m_nObjectivesCompleted;

	public ZombieSpawner m_ZombieSpawner;

	public Transform m_trAreaLocation;

	public bool bMissionOver;

    protected abstract void OnMissionCleanUp();

    public virtual void SetUp(MissionData data, Transform areaLocation)
	{
		m_nObjectivesCompleted = 0;
		bMissionOver = false;
		m_data = new MissionData(data);

        // This is assignment rather than +=, so only the most recently set-up mission's cleanup
        // stays attached.
        MissionCleanUp = OnMissionCleanUp;

        if (areaLocation != null) {
			m_trAreaLocation = areaLocation;
			m_trAreaLocation.gameObject.SetActive(true);
            if (m_data.m_MissionMarkersPrefab != null) {
                GameManager.Instance.miniMap.AddTarget(areaLocation, true, m_data.m_MissionMarkersPrefab);
            }
		}

		InGameUI.OnMissionUpdate(m_data.m_MissionType, string.Format("{0}/{1}", 0, m_data.m_nObjectivesToComplete));
        InGameUI.OnMiniMapFlash();

        m_ZombieSpawner = FindObjectOfType<ZombieSpawner>();

        StartCoroutine(MissionTimer());
    }

    public virtual IEnumerator MissionTimer() {
        float fTime = 0;
        // Counts up one step per second while showing the time left. With 85 seconds, the first
        // update shows 1:25 and the last shows 0:01. The cast binds before the division, so
        // minutes and seconds come from truncated whole seconds.
        while (fTime < m_data.m_nMissionTime) {

            float fRemainingTime = m_data.m_nMissionTime - fTime;
            int nMins = (int)fRemainingTime / 60;
            int nSecs = (int) fRemainingTime % 60;

            InGameUI.OnTimeUpdate(nMins, nSecs);

            fTime++;
            yield return new WaitForSeconds(1);
        }

        // If the player has died, running out of time does not fail the mission.
        if(GameManager.Instance.isPlayerDead)
            yield break;
        
        MissionFailed();
    }

    public virtual void IncrementObjective()
    {
		if(bMissionOver)
			return;

		// Missions must not continue while the player is dead.
		if(GameManager.Instance.isPlayerDead)
			return;

		m_nObjectivesCompleted++;        
        InGameUI.OnMissionUpdate(m_data.m_MissionType, string.Format("{0}/{1}", m_nObjectivesCompleted, m_data.m_nObjectivesToComplete));

        // Uses >= so reaching the target completes the mission. After that, the bMissionOver guard
        // stops further counting.
        if(m_nObjectivesCompleted >= m_data.m_nObjectivesToComplete) {
            MissionComplete();
        }
	}

    public virtual void MissionComplete() {
		if(bMissionOver)
			return;

		// The flag is set first so that any re-entry during MissionFinished or the event returns
		// at once.
		bMissionOver = true;
		MissionFinished();

		if(MissionSuccess != null)
			MissionSuccess(true, m_data.m_nCoins);
	}

    public virtual void MissionFailed() {
		if(bMissionOver)
			return;

		bMissionOver = true;
		MissionFinished();

		// Coins are passed on failure too; OnMissionsCompleted ignores failures.
		if(MissionSuccess != null)
			MissionSuccess(false, m_data.m_nCoins);
	}

    public virtual void MissionFinished() {
		if(m_trAreaLocation != null)
			m_trAreaLocation.gameObject.SetActive(false);

		// Stops the timer coroutine so it cannot later fail a mission that has already ended.
		StopAllCoroutines();
		m_trAreaLocation = null;       
        GameManager.Instance.miniMap.RemoveAllTargets();
        InGameUI.OnMissionUpdate(MISSION_TYPE.NONE, string.Empty);
		// Clearing the controller's current mission lets zombie kills count toward the next
		// mission again.
		MissionController.m_currentMission = null;
    }
}
