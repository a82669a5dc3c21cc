/*
 * Sends custom events through Unity Analytics. This component reports game start and quit from its
 * own lifecycle. The static E_ methods copy a plain data object's fields into a key/value
 * dictionary. The data classes only carry values; each method decides which fields are sent and
 * under which keys.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

/// <summary>
/// Vehicle values recorded when a play session starts, sent by E_PlayStart.
/// </summary>
public class PlayStartData
{
    public string Zone;
    public int Vehicle_Type;
    public int Vehicle_Power;
    public int Vehicle_Handling;
    public int Vehicle_Mass;
    public int Vehicle_Fuel;
    public int Vehicle_Weapon;
}

/// <summary>
/// Session summary for E_PlayEnd; it carries the same vehicle fields as PlayStartData beside the
/// results.
/// </summary>
public class PlayEndData
{
    public string Zone;
    public string Reason;
    public int MissionsCompleted;
    public int ZombiesKilled;
    public int CoinsEarned;
    public int DollarsEarned;
    public int TotalTimePlayed;
    public int Vehicle_Type;
    public int Vehicle_Power;
    public int Vehicle_Handling;
    public int Vehicle_Mass;
    public int Vehicle_Fuel;
    public int Vehicle_Weapon;
}

/// <summary>
/// All three values are strings, so callers format numbers before sending.
/// </summary>
public class UpgradeData
{
    public string Vehicle_Type;
    public string Parameter;
    public string NewValue;
}

public class IAPData
{
    public string ItemBought;
    public int Amount;
}

public class IAPFailedData
{
    public string ItemBought;
    public string FailedReason;
    public int Amount;
}

public class UnityAnalyticsManager:MonoBehaviour
{
    /// <summary>
    /// Each instance of this component sends one "Started" event when it wakes.
    /// </summary>
    void Awake()
    {
        E_GameStarted();
    }
    void OnApplicationQuit()
    {
        E_GameQuit();
    }

    /// <summary>
    /// Start and quit share the event name "Game" and differ only by key, each with the value 1.
    /// </summary>
    public static void E_GameStarted()
    {
        Analytics.CustomEvent("Game", new Dictionary<string, object>{     
            {"Started", 1}
        });
    }
    public static void E_GameQuit()
    {
        Analytics.CustomEvent("Game", new Dictionary<string, object> {
            { "Quit", 1}
        });
    }

    public static void E_PlayStart(PlayStartData data)
    {
        Analytics.CustomEvent("PlayStart", new Dictionary<string, object>{
            { "Zone", data.Zone },                    //here send which level player chooses
            { "Vehicle_Type", data.Vehicle_Type },
            { "Vehicle_Power", data.Vehicle_Power },
            { "Vehicle_Handling", data.Vehicle_Handling },
            { "Vehicle_Mass", data.Vehicle_Mass },
            { "Vehicle_Fuel", data.Vehicle_Fuel },
            { "Vehicle_Weapon", data.Vehicle_Weapon },
        });
    }

    /// <summary>
    /// Sends the same vehicle keys as E_PlayStart, adding the session results and Reason, under the
    /// event name "PlayEnd".
    /// </summary>
    public static void E_PlayEnd(PlayEndData data)
    {
        Analytics.CustomEvent("PlayEnd", new Dictionary<string, object>{
            { "Zone", data.Zone },
            { "MissionsCompleted", data.MissionsCompleted },
            { "ZombiesKilled", data.ZombiesKilled },
            { "CoinsEarned", data.CoinsEarned },
            { "DollarsEarned", data.DollarsEarned },
            { "TotalTimePlayed", data.TotalTimePlayed },
            { "Reason", data.Reason },
            { "Vehicle_Type", data.Vehicle_Type },
            { "Vehicle_Power", data.Vehicle_Power },
            { "Vehicle_Handling", data.Vehicle_Handling },
            { "Vehicle_Mass", data.Vehicle_Mass },
            { "Vehicle_Fuel", data.Vehicle_Fuel },
            { "Vehicle_Weapon", data.Vehicle_Weapon },
        });
    }

    public static void E_Upgrade(UpgradeData data)
    {
        Analytics.CustomEvent("Upgrade", new Dictionary<string, object>{
            { "Vehicle_Type", data.Vehicle_Type },
            { "Parameter", data.Parameter },
            { "NewValue", data.NewValue },
        });
    }

    public static void E_IAP(IAPData data)
    {
        Analytics.CustomEvent("IAP", new Dictionary<string, object> {
            { "ItemBought", data.ItemBought },
            { "Amount", data.Amount },
        });
    }

    /// <summary>
    /// The failure reason goes out under the key "Reason", not under the field name FailedReason.
    /// </summary>
    public static void E_IAPFailed(IAPFailedData data)
    {
        Analytics.CustomEvent("IAPFailed", new Dictionary<string, object> {
            { "Reason", data.FailedReason },
            { "ItemBought", data.ItemBought },
            { "Amount", data.Amount },
        });
    }
}
