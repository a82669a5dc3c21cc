/*
 * Builds the next mission for the current scene and hands it over when the player starts it. Awake
 * gathers the scene's areas, route points and item positions, picks the zone's mission table by
 * scene name, and hooks the static events. Zombie kills trigger preparation, but they count only
 * while no mission is current or pending. The zone supplies MissionData, CreateMission adds the
 * matching Mission component to this object and fills in its targets, and the result waits in the
 * static NextMission. StartNextMission then calls SetUp on it and clears it. Statics hold the
 * current mission and zone so that other classes can reach them.
 */
using System;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds a prepared mission between OnPrepareNextMission and OnStartNextMission: the component
/// (added but not yet set up), its filled-in data, and its area. The area stays null for route and
/// item missions, which set none.
/// </summary>
public class NextMission {
    public Mission mission;
    public MissionData missionData;
    public Transform spawnArea;
}

/// <summary>
/// Controls the missions.
/// Handles the next mission to prepare and 
/// Grabs prefabs needed to instantiate to the custom mission generation.
/// 
/// Each scene will require a different mission controller.
/// </summary>
public class MissionController : MonoBehaviour {

    // we have two prefabs here because the object the point is attached to 
    // needs the person to work.
    public GameObject m_prefabPersonAdult; 
    public GameObject m_prefabPersonChild;

    public GameObject m_prefabWaypoint; // instead of finding it in lots of mission classes
    public GameObject m_prefabCollectible; // this too
    public GameObject m_prefabStartMarker; // reference for missions that use this

    [Header("Mission Markers")]
    public GameObject m_prefabFindItemMarker; 
    public GameObject m_prefabClearAreaMarker;
    public GameObject m_prefabSavePeopleMarker;
    public GameObject m_prefabCheckpointMarker;

    [Header("Misc")]
    public Material[] m_matFemale; // the different female people

	/// <summary>
	/// Static entry points that other classes invoke. Awake attaches this controller's handlers.
	/// IncrementObjective is instead replaced outright with the current mission's method in
	/// OnStartNextMission.
	/// </summary>
	public static UnityAction PrepareNextMission;
	public static UnityAction StartNextMission;
    public static UnityAction ResetMissions;
	public static UnityAction IncrementObjective;

	public static Mission m_currentMission;

	static NextMission m_nextMission;

	GameObject[] m_ClearAreas;

	GameObject[] m_SavePeopleAreas;
	Transform[] m_SavePeopleSpawn;

    /// <summary>
    /// One list per child of the Routes object, each holding that route's points in child order.
    /// </summary>
    List<List<Transform>> m_WaypointsPositions = new List<List<Transform>>();

    /// <summary>
    /// Item spawn points from the Easy, Medium and Hard children of PackagesPositions; the item
    /// missions draw their targets from these pools.
    /// </summary>
    List<Transform> m_positionsEasy;
    List<Transform> m_positionsMedium;
    List<Transform> m_positionsHard;

    public static ZoneMissions m_ZoneMissions;

	/// <summary>
	/// Kills counted toward preparing the next mission. The count resets to 0 whenever a mission is
	/// current or pending, and again when the threshold is reached.
	/// </summary>
	int m_nZombieKilled = 0;
	int m_nZombieCountNeeded = 10;

    void Awake() {
        // Static fields keep their values across scene loads, so they are cleared before the new
        // scene's data is gathered.
        m_currentMission = null;
        m_nextMission = null;
        m_ZoneMissions = null;

        InitialiseSpawnPoints();
        InitialiseWayPointList();
        InitialisePacketList();
        InitialiseMissions();

        PrepareNextMission += OnPrepareNextMission;
        StartNextMission += OnStartNextMission;
        ResetMissions += OnResetMissions;
        ZombieSpawner.ZombieKilled += OnZombieKilled;
    }

    void OnDestroy() {
        // The events are static and outlive the level, so this controller's handlers leave with it.
        PrepareNextMission -= OnPrepareNextMission;
        StartNextMission -= OnStartNextMission;
        ResetMissions -= OnResetMissions;
        ZombieSpawner.ZombieKilled -= OnZombieKilled;
        if (m_ZoneMissions != null)
            Mission.MissionSuccess -= m_ZoneMissions.OnMissionsCompleted;
    }

    void OnResetMissions() {
        m_nextMission = null;
        m_currentMission = null;   
    }

	void OnZombieKilled()
	{
        // Nothing counts while a mission is running or waiting to start. MissionFinished nulls
        // m_currentMission, so counting resumes from 0 after each mission.
        if(m_currentMission != null || m_nextMission != null) {
            m_nZombieKilled = 0;
            return;
        }

		m_nZombieKilled++;

		// The threshold follows the zone's difficulty and is re-read on every kill: 10 by default,
		// 15 on medium, 20 on hard. With the zone on medium, the 15th counted kill resets the
		// count and prepares a mission.
		switch(m_ZoneMissions.m_CurrentDifficulty)
		{
			case DIFFCULTY.MEDIUM:
			m_nZombieCountNeeded = 15;
			break;

			case DIFFCULTY.HARD:
			m_nZombieCountNeeded = 20;
			break;

			default:
			m_nZombieCountNeeded = 10;
			break;
		}
        
		if(m_nZombieKilled == m_nZombieCountNeeded)
		{
			m_nZombieKilled = 0;
			OnPrepareNextMission();
		}
	}

	void OnPrepareNextMission()
	{
		m_nextMission = new NextMission();
		// GetNextMission also advances the zone's difficulty. It returns null for the completed
		// difficulty; then nothing is prepared and no banner is shown.
		m_nextMission.missionData = m_ZoneMissions.GetNextMission();

        if(m_nextMission.missionData == null) {
            m_nextMission = null;
            return;
        }

		// MissionData is a class, so the marker prefab and extra objects written by CreateMission
		// land on the zone's own table entry; SetUp copies it later. spawnArea is set through ref
		// only by the area-based types.
		m_nextMission.mission = CreateMission(ref m_nextMission.missionData, ref m_nextMission.spawnArea);

        MissionBanner.DisplayBanner();
	}

	void OnStartNextMission()
	{
        if(m_nextMission == null)
            return;

		// The mission's IncrementObjective replaces whatever the static delegate held, so
		// objective events reach only this mission. SetUp then copies the data and starts the
		// timer.
		m_currentMission = m_nextMission.mission;
		IncrementObjective = m_currentMission.IncrementObjective;
		m_currentMission.SetUp(m_nextMission.missionData, m_nextMission.spawnArea);
		// With the pending mission cleared, further start calls return early until another mission
		// is prepared.
		m_nextMission = null;
	}

    Mission CreateMission(ref MissionData currentData, ref Transform SpawnArea)
	{
        // Any type without a case returns null and adds no component.
        switch (currentData.m_MissionType) {
            case MISSION_TYPE.CLEARAREA:
            return ClearAreaMission(ref currentData, ref SpawnArea);

            case MISSION_TYPE.SAVEPEOPLE:
            return SavePeopleMission(ref currentData, ref SpawnArea);

            case MISSION_TYPE.FOLLOWWAYPOINTS:
            return FollowWayPointsMission(ref currentData, ref SpawnArea);

            case MISSION_TYPE.FINDITEMS:
            return FindItemsMission(ref currentData, ref SpawnArea);

            case MISSION_TYPE.FINDSPECIALITEM:
            return FindSpecialItemMission(ref currentData, ref SpawnArea);
        }

		return null;
	}


    Mission ClearAreaMission(ref MissionData currentData, ref Transform SpawnArea) {
		// Random.Range with int bounds excludes the upper bound, so every index of the array can
		// be picked. The area stays inactive until Mission.SetUp activates it.
		int nArea = UnityEngine.Random.Range(0, m_ClearAreas.Length); 
		SpawnArea = m_ClearAreas[nArea].transform;
        currentData.m_MissionMarkersPrefab = m_prefabClearAreaMarker;
		return gameObject.AddComponent<ClearArea>();
	}

    Mission SavePeopleMission(ref MissionData currentData, ref Transform SpawnArea) {
        int nArea = UnityEngine.Random.Range(0, m_SavePeopleAreas.Length);
        SpawnArea = m_SavePeopleAreas[nArea].transform;
        currentData.m_MissionMarkersPrefab = m_prefabSavePeopleMarker;

        GameObject personType = m_prefabPersonAdult;
        Material mat = null;

        // Each save-people area needs a SavePersonSelection component. MALE keeps the adult prefab
        // and no material.
        PERSONSELECTION currentPerson = m_SavePeopleAreas[nArea].GetComponent<SavePersonSelection>().personSpawn;

        switch (currentPerson) {
            case PERSONSELECTION.CHILD:
            personType = m_prefabPersonChild;
            break;

            case PERSONSELECTION.FEMALE:
            mat = m_matFemale[UnityEngine.Random.Range(0, m_matFemale.Length)];
            break;
        }

        // SavePeople.SetUp reads this layout. Index 0 is the prefab to spawn, index 1 the area's
        // spawn point, and index 2 a random female material or null.
        currentData.m_extraObjects = new object[3];
        currentData.m_extraObjects[0] = personType;
        currentData.m_extraObjects[1] = m_SavePeopleSpawn[nArea].transform;
        currentData.m_extraObjects[2] = mat;

        return gameObject.AddComponent<SavePeople>();
    }

    Mission FollowWayPointsMission(ref MissionData currentData, ref Transform SpawnArea) {
        FollowWaypoints mf = gameObject.AddComponent<FollowWaypoints>();

        // A new checkpoint object is created for each route mission and starts inactive.
        mf.waypoint = Instantiate(m_prefabWaypoint).GetComponent<TrackWaypoint>();
        mf.waypoint.gameObject.SetActive(false);
       
        List<Transform> waypointList = new List<Transform>();
        
        // One route is picked at random and its first m_nObjectivesToComplete points are used in
        // order, so the route needs at least that many children. A medium route mission, for
        // example, takes points 0 to 9.
        List<Transform> routeList = m_WaypointsPositions[UnityEngine.Random.Range(0, m_WaypointsPositions.Count)];

        for (int i = 0; i < currentData.m_nObjectivesToComplete; i++) {
            waypointList.Add(routeList[i]);
        }

        currentData.m_extraObjects = waypointList.ToArray();
        currentData.m_MissionMarkersPrefab = m_prefabCheckpointMarker;

        return mf;
    }

    Mission FindItemsMission(ref MissionData currentData, ref Transform SpawnArea) {
        CollectObjects co = gameObject.AddComponent<CollectObjects>();        
        // Item boxes come from the easy and medium pools combined, and GetWaypoints cuts that pool
        // down to the objective count.
        Transform[] wayPoints = GetWaypoints(currentData.m_nObjectivesToComplete, m_positionsEasy, m_positionsMedium);

        currentData.m_extraObject = CollectibleType.Supplybox;
        currentData.m_extraObjects = wayPoints;
        currentData.m_MissionMarkersPrefab = m_prefabFindItemMarker;

        co.collectiblePrefab = m_prefabCollectible;

        return co;
    }

    Mission FindSpecialItemMission(ref MissionData currentData, ref Transform SpawnArea) {
        CollectObjects co = gameObject.AddComponent<CollectObjects>();
        // Special items rotate through the zone's list rather than being random. With two entries,
        // the first special mission takes index 0 and the next takes index 1; the index then wraps
        // to 0.
        currentData.m_extraObject = (CollectibleType)m_ZoneMissions.m_AvailableItems[m_ZoneMissions.nCurrentItem++];

        if(m_ZoneMissions.nCurrentItem >= m_ZoneMissions.m_AvailableItems.Count)
            m_ZoneMissions.nCurrentItem = 0;

        currentData.m_extraObjects = new Transform[1];
        // The special item gets a single position, drawn from the hard pool.
        currentData.m_extraObjects[0] = GetWaypoint(m_positionsHard);

        co.collectiblePrefab = m_prefabCollectible;
        currentData.m_MissionMarkersPrefab = m_prefabFindItemMarker;

        return co;
    }

    void InitialisePacketList() {
        // packages positions
        GameObject parent = GameObject.Find("PackagesPositions");

        m_positionsEasy = new List<Transform>();
        m_positionsMedium = new List<Transform>();
        m_positionsHard = new List<Transform>();

        foreach (Transform child in parent.transform.Find("Easy")) {
            m_positionsEasy.Add(child);
        }

        foreach (Transform child in parent.transform.Find("Medium")) {
            m_positionsMedium.Add(child);
        }

        foreach (Transform child in parent.transform.Find("Hard")) {
            m_positionsHard.Add(child);
        }
    }

    void InitialiseSpawnPoints() {
        // FindGameObjectsWithTag returns only active objects, so the areas are collected here and
        // then hidden until a mission activates one.
        m_ClearAreas = GameObject.FindGameObjectsWithTag("SpawnArea");
        for (int i = 0; i < m_ClearAreas.Length; i++) {
            m_ClearAreas[i].SetActive(false);
        }

        m_SavePeopleAreas = GameObject.FindGameObjectsWithTag("SavePeopleArea");
        m_SavePeopleSpawn = new Transform[m_SavePeopleAreas.Length];
        for (int i = 0; i < m_SavePeopleAreas.Length; i++) {
            m_SavePeopleAreas[i].SetActive(false);
            // Each save-people area's first child is its person spawn point. Both arrays share the
            // same index, which SavePeopleMission relies on.
            m_SavePeopleSpawn[i] = m_SavePeopleAreas[i].transform.GetChild(0).transform;
        }
    }

    void InitialiseWayPointList() {
        //Waypoints 

        GameObject parent = GameObject.Find("Routes");

        // Each child of Routes is one route. The new list is added before being filled, so list
        // index i matches child index i.
        for (int i = 0; i < parent.transform.childCount; i++) {

            Transform Route = parent.transform.GetChild(i);
            m_WaypointsPositions.Add(new List<Transform>());

            for (int j = 0; j < Route.childCount; j++) {
                m_WaypointsPositions[i].Add(Route.GetChild(j).transform);
            }
        }
    }

    void InitialiseMissions() {
        //Missions

        string currentSceneName = SceneManager.GetActiveScene().name.ToLower();

        // The scene name is lowercased before matching, so only these four scenes get a mission
        // table.
        switch (currentSceneName) {
            case "city":
            m_ZoneMissions = new CityMissions();
            break;

            case "suburb":
            m_ZoneMissions = new SuburbMissions();
            break;

            case "shipyard":
            m_ZoneMissions = new ShipyardMissions();
            break;

            case "farm":
            m_ZoneMissions = new FarmMissions();
            break;
        }
    }

    /// <summary>
    /// Merges all the given pools and returns one entry at random, so the pools together must not
    /// be empty.
    /// </summary>
    public Transform GetWaypoint(params List<Transform>[] sample) {
        List<Transform> points = new List<Transform>();

        for (int i = 0; i < sample.Length; i++) {
            points.AddRange(sample[i]);
        }

        return points[UnityEngine.Random.Range(0, points.Count)];
    }


    public Transform[] GetWaypoints(int number, params List<Transform>[] sample) {
        List<Transform> points = new List<Transform>();

        for (int i = 0; i < sample.Length; i++) {
            points.AddRange(sample[i]);
        }

        // Random entries are dropped until exactly number remain: with 12 candidates and number 3,
        // nine removals leave 3. If number is at least the pool size, every candidate is kept.
        while (number < points.Count) {
            points.RemoveAt(UnityEngine.Random.Range(0, points.Count));
        }
        
        points.Shuffle();
        return points.ToArray();
    }

    /// <summary>
    /// Lets other classes read the pending mission's data, or null when none is prepared.
    /// </summary>
    public static MissionData GetNextMissionData() {
        if(m_nextMission == null)
            return null;

		return m_nextMission.missionData;
	}

}
