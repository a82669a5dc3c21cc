/*
 * Holds the player's progress in the static data object and keeps it in step with PlayFab user
 * data. Awake loads the local save. After PlayFab login, the server keys are read and compared by
 * LastUpdate: newer server data replaces vehicles, merges area locks and can raise the kill
 * record. FinishSyncUpdate then refreshes the menu pins, saves with a new timestamp and reports
 * through FinishSync. SetDirty is the save path: it stamps the time, writes locally and, unless
 * told to stay local, uploads every key.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Internal;

using System;

using UnityEngine.SceneManagement;


public class ProgressData : MonoBehaviour {
    public static Dictionary<VehicleType, VehicleUpgrades> vehicleUpgrades;
    public static Dictionary<VehicleType, VehicleData> vehicleData;
    public static Action UpdateItems;
    //Make sure the Progress data is loaded before any other elements
    public static Action<bool> FinishSync;

    private MenuUI menuUI;

    /// <summary>
    /// Shared progress, replaced whole when a different PlayFab user signs in.
    /// </summary>
    public static Data data = new Data();
    /// <summary>
    /// Set after the local load; until then SetDirty returns without saving.
    /// </summary>
    public static bool isInitialised = false;

    public static float lastTimeInterstitialWasShown;

    void Awake()
    {
        PF_Helpers.OnPlayFabAuthSuccess += OnPlayFabAuthSucess;
        UpdateItems += OnUpdateItems;

        SaveHelpers.Load(ref data);

        foreach (var _kvp in data.vehicles)
            _kvp.Value.LoadData();

        isInitialised = true;
    }

    void OnDestroy()
    {
        // The events are static and outlive the menu, so the handlers leave with this object.
        PF_Helpers.OnPlayFabAuthSuccess -= OnPlayFabAuthSucess;
        UpdateItems -= OnUpdateItems;
    }

    void Start()
    {
        // Starts 100000 seconds before now, as if the last interstitial was shown long ago.
        lastTimeInterstitialWasShown = Time.time - 100000;

        // Runs the scene handler for the scene this object starts in; the handler ignores its
        // argument.
        OnLevelWasLoaded(-1);
    }

    private void LoadHighScores()
    {
        for (int _i = 0; _i < data.areaHighScore.Length; _i++)
        {
            // The index travels as custom data and is read back in the callback, because a
            // for-loop variable captured by the delegate is shared and would hold its final value.
            Leaderboard_Helpers.GetUserScoreHighestScore(data.areaHighScore[_i], Global.GetHighScoreName((AreaType)_i), delegate (int score, bool bLocal, object customData) { data.areaHighScore[(int)customData] = score; }, _i);
        }
    }

    void OnLevelWasLoaded(int level)
    {
        if (SceneManager.GetActiveScene().name != "Menu")
        {
            // Assigning null drops every FinishSync listener, not only this object's.
            FinishSync = null;
            return;
        }

        menuUI = FindObjectOfType<MenuUI>();
        OnUpdateItems();
    }

    public void OnPlayFabAuthSucess()
    {
        Debug.Log("Loading Data from server");
        List<string> keys = new List<string>();
        keys.Add("ZombiesKilled");
        keys.Add("LastUpdate");
        keys.Add("ShowADS");

        for (int _i = 0; _i < data.vehicles.Count; _i++)
        {
            // Key names come from enum names by index. For example, index 0 gives "Vehicle_" plus
            // the first VehicleType name.
            string _car = Enum.GetName(typeof(VehicleType), _i);
            keys.Add("Vehicle_" + _car);
        }
        for (int _i = 0; _i < data.areaLocked.Length; _i++)
        {
            string _area = Enum.GetName(typeof(AreaType), _i);
            keys.Add("Area_" + _area);
        }

        // A save owned by another PlayFab user is discarded before the server read.
        if (data.PlayFabID != PF_Helpers.PlayFabUserID)
        {
            //Data from another player
            data = new Data();
        }

        data.PlayFabID = PF_Helpers.PlayFabUserID;

        PF_Helpers.GetUserData(keys, PF_Helpers.PlayFabUserID,
        delegate (Dictionary<string, UserDataRecord> result, object custom)
        {
            if (Debug.isDebugBuild) Debug.Log("Value: " + result.Count);

            // ShowADS is taken from the server whatever the timestamps say.
            if (result.ContainsKey("ShowADS")) data.showAds = result["ShowADS"].Value == "1";

            // With no LastUpdate on the server, the local save is stamped and force-uploaded.
            if (!result.ContainsKey("LastUpdate"))
            {
                FinishSyncUpdate(true, false, true);
                return;
            }

            long lastUpdate = Convert.ToInt64(result["LastUpdate"].Value);

            if (data.PlayFabID == PF_Helpers.PlayFabUserID)
            {
                // Equal timestamps mean both sides hold the same save; it is restamped and
                // uploaded through the non-forced path.
                if (lastUpdate == data.lastUpdate)
                {
                    FinishSyncUpdate(true);
                    return;
                }
            }

            // Local data is newer, so it is stamped and force-uploaded over the server copy.
            if (lastUpdate < data.lastUpdate)
            {
                FinishSyncUpdate(true, false, true);
                return;
            }

            // The server is newer here: vehicles are replaced by the server copies and area locks
            // are merged.
            UpdateVehicles(ref data.vehicles, result);
            UpdateUnlocked(ref data.areaLocked, "Area_", typeof(AreaType), result);

            if (result.ContainsKey("ZombiesKilled") &&
                !PF_Helpers.IsRecordNull(result["ZombiesKilled"]))
            {
                int _killed = Convert.ToInt32(result["ZombiesKilled"].Value);
                // The kill record only rises; a lower server value keeps the local one.
                if (_killed > data.zombiesKilledRecord)
                    data.zombiesKilledRecord = _killed;
                Debug.Log("Progress Data New: " + data.zombiesKilledRecord);
            }

            FinishSyncUpdate(true);
        }, delegate ()
        {
            Debug.Log("Failed OnPlayFabAuthSucess()");
            Debug.Log("Failed to load data from the database");
            // On failure nothing is saved or pushed (a copy stamped now would count as newer than
            // the server's progress), and listeners learn the sync did not succeed.
            FinishSyncUpdate(false);
        }, null);
        LoadHighScores();
    }

    void UpdateUnlocked(ref bool[] unlockables, string rPrefix, Type type, Dictionary<string, UserDataRecord> result)
    {
        for (int _i = 0; _i < unlockables.Length; _i++)
        {
            var _name = rPrefix + Enum.GetName(type, _i);

            unlockables[_i] = IsUnlocked(unlockables[_i], _name, result);

            if (Debug.isDebugBuild)
                Debug.Log(_name + ": " + unlockables[_i]);
        }
    }

    void UpdateVehicles(ref Dictionary<VehicleType, Vehicle> vehicles, Dictionary<string, UserDataRecord> result)
    {
        for (int _i = 0; _i < vehicles.Count; _i++)
        {
            var _name = "Vehicle_" + vehicles[(VehicleType)_i].type.ToString();
            UserDataRecord _rec;
            if (result.TryGetValue(_name, out _rec))
            {
                // Only vehicles whose key exists on the server are replaced; the parsed value goes
                // through the Vehicle copy constructor.
                vehicles[(VehicleType)_i] = new Vehicle(JsonUtility.FromJson<Vehicle>(_rec.Value));
            }
        }
    }

    /// <summary>
    /// Merge rule: an area stays locked only while both sides have it locked (true locally, "1" on
    /// the server), so an unlock on either side wins. A missing key keeps the local value.
    /// </summary>
    bool IsUnlocked(bool bCurrentState, string rName, Dictionary<string, UserDataRecord> result)
    {
        UserDataRecord _rec;
        if (!result.TryGetValue(rName, out _rec))
            return bCurrentState;

        // Local true with server "1" stays locked. Local true with server "0" unlocks. Local false
        // stays unlocked whatever the server holds.
        bool bLocked = false;
        if (bCurrentState == true
            && result[rName].Value == "1")
            bLocked = true;

        return bLocked;
    }

    void FinishSyncUpdate(bool bSuccess, bool bLocalOnly = false, bool bForceOnline = false)
    {
        // UI refresh comes first, then the timestamped save after a successful read, and only then
        // are listeners told.
        UpdateItems();
        if (bSuccess) SetDirty(bLocalOnly, bForceOnline);

        if (FinishSync != null) FinishSync(bSuccess);
    }

    public void OnUpdateItems()
    {
        // menuUI is assigned only when the Menu scene is active, so this needs that scene loaded.
        for (int _i = 0; _i < menuUI.zonesMenu.pins.Length; _i++)
        {
            menuUI.zonesMenu.pins[_i].UpdateAreaButton();
        }
    }

    public static void SetDirty(bool bLocalOnly = false, bool bForceOnline = false)
    {
        if (!isInitialised) return;

        // The timestamp is written before both saves, so the local file and the server record
        // carry the same LastUpdate.
        data.lastUpdate = PF_Helpers.GetUnixTimeNow();
        SaveHelpers.Save(data);

        if (bLocalOnly) return;

        // Without a login the upload is skipped and a login starts; the next successful login
        // compares timestamps and, with local data newer, force-uploads it.
        if (!PF_Helpers.IsClientLoggedIn())
        {
            PF_Helpers.LoginPlayFab();
            return;
        }

        Debug.Log("Saving data");
        //Save to playfab
        Dictionary<string, string> serverData = new Dictionary<string, string>();

        AddVehicles(data.vehicles, serverData);
        AddItems(data.areaLocked, "Area_", typeof(AreaType), serverData);

        serverData.Add("ZombiesKilled", data.zombiesKilledRecord + "");
        serverData.Add("LastUpdate", data.lastUpdate + "");
        serverData.Add("ShowADS", data.showAds ? "1" : "0");

        // bForceOnline chooses UpdateUserData instead of UpdateUserDataIfNewer.
        if (!bForceOnline)
            PF_Helpers.UpdateUserDataIfNewer(serverData);
        else
            PF_Helpers.UpdateUserData(serverData);
    }

    public static void AddItems(bool[] unlockables, string rPrefix, Type type, Dictionary<string, string> serverData)
    {
        for (int _i = 0; _i < unlockables.Length; _i++)
        {
            var _name = rPrefix + Enum.GetName(type, _i);
            // "1" means locked, matching how IsUnlocked reads the server value.
            serverData.Add(_name, unlockables[_i] ? "1" : "0");
        }
    }

    public static void AddVehicles(Dictionary<VehicleType, Vehicle> vehicles, Dictionary<string, string> serverData)
    {
        // Requires every VehicleType from 0 to Count-1 to be a key; a gap throws
        // KeyNotFoundException.
        for (int _i = 0; _i < vehicles.Count; _i++)
        {
            var _name = "Vehicle_" + vehicles[(VehicleType)_i].type.ToString();
            serverData.Add(_name, JsonUtility.ToJson(vehicles[(VehicleType)_i]));
        }
    }

    public static void UpdateHighscore(int Score, string statisticName, string extraStatistic, string selectedCar)
    {
        // Keeps the best score per selected area and submits that best, not necessarily the score
        // just passed in.
        if(data.areaHighScore[(int)data.selectedArea] < Score)
            data.areaHighScore[(int)data.selectedArea] = Score;

        Leaderboard_Helpers.SaveHighscore(data.areaHighScore[(int)data.selectedArea],
            statisticName, extraStatistic, selectedCar);
    }
}
