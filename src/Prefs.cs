/*
 * Exposes saved player values as typed static properties over PlayerPrefs, each returning a
 * default while its key is unset. Several are read-only here. The colour and item properties
 * append CurrentTruck to their key, so setting CurrentTruck changes which truck's values they
 * read.
 */
using UnityEngine;

/// <summary>
/// The player's saved state, kept in PlayerPrefs under the property names.
/// </summary>
public static class Prefs
{
    public static float Audio
    {
        get { return PlayerPrefs.GetFloat("Audio", 1f); }
    }

    public static string CurrentTruck
    {
        // Renault is the default, and the only truck GetTruckBought treats as owned without a key.
        get { return PlayerPrefs.GetString("CurrentTruck", "Renault"); }
        set { PlayerPrefs.SetString("CurrentTruck", value); }
    }

    public static string Player
    {
        get { return PlayerPrefs.GetString("Player", "Guest"); }
        set { PlayerPrefs.SetString("Player", value); }
    }

    public static float Money
    {
        get { return PlayerPrefs.GetFloat("Money", 0f); }
        set { PlayerPrefs.SetFloat("Money", value); }
    }

    public static float MoneySpent
    {
        get { return PlayerPrefs.GetFloat("MoneySpent", 0f); }
        set { PlayerPrefs.SetFloat("MoneySpent", value); }
    }

    public static int Level
    {
        get { return PlayerPrefs.GetInt("Level", 1); }
    }

    public static float Fuel
    {
        // Fuel defaults to 1, matching the full gauge the Main scene builds.
        get { return PlayerPrefs.GetFloat("Fuel", 1f); }
        set { PlayerPrefs.SetFloat("Fuel", value); }
    }

    public static float TruckDamage
    {
        get { return PlayerPrefs.GetFloat("TruckDamage", 0f); }
    }

    public static string Gear
    {
        get { return PlayerPrefs.GetString("Gear", "Auto"); }
    }

    // Stored as 0/1.
    public static bool IsTrailerContacted
    {
        // Any stored value other than 1 reads as false.
        get { return PlayerPrefs.GetInt("IsTrailerContacted", 0) == 1; }
    }

    public static string DisplayColor
    {
        get { return PlayerPrefs.GetString("DisplayColor", "Grey"); }
    }

    public static string DisPlayTruck
    {
        get { return PlayerPrefs.GetString("DisPlayTruck", "Renault"); }
        set { PlayerPrefs.SetString("DisPlayTruck", value); }
    }

    // JobID 0 and an empty name mean no job.
    public static Job Job
    {
        // Each read builds a fresh Job from JobID and JobName; there is no setter, so changing the
        // returned object stores nothing.
        get { return new Job { JobID = PlayerPrefs.GetInt("JobID", 0), Name = PlayerPrefs.GetString("JobName", "") }; }
    }

    /// <summary>
    /// Renault, the truck a new player starts in, counts as bought until its key is set.
    /// </summary>
    public static bool GetTruckBought(string name)
    {
        // For example, Daf with no key reads 0, so false; Renault reads 1 until SetTruckReviveEnd
        // writes 0.
        return PlayerPrefs.GetInt("Bought" + name, name == "Renault" ? 1 : 0) == 1;
    }

    public static void SetTruckBought(string name)
    {
        PlayerPrefs.SetInt("Bought" + name, 1);
    }

    // Takes the trial truck back.
    public static void SetTruckReviveEnd(string name)
    {
        // Writes 0 rather than deleting the key, so Renault too reads as not bought afterwards.
        PlayerPrefs.SetInt("Bought" + name, 0);
    }

    public static string TruckTopColor
    {
        // The key is this fixed prefix plus CurrentTruck; unset colours read Grey.
        get { return PlayerPrefs.GetString("sdm33433clrmrikelm" + CurrentTruck, "Grey"); }
    }

    public static string TruckBottomColor
    {
        get { return PlayerPrefs.GetString("sdm33433clrmrikelbm" + CurrentTruck, "Grey"); }
    }

    // Item ids of the current truck; 0 means none.
    public static int TruckTopItem
    {
        get { return PlayerPrefs.GetInt("TruckTopItem" + CurrentTruck, 0); }
    }

    public static int TruckMiddleItem
    {
        get { return PlayerPrefs.GetInt("TruckMiddleItem" + CurrentTruck, 0); }
    }

    public static int TruckBottomItem
    {
        get { return PlayerPrefs.GetInt("TruckBottomItem" + CurrentTruck, 0); }
    }
}
