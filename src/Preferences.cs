using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs so it lasts: the selected level and the highest
/// unlocked one, both from 1.
/// </summary>
public class Preferences
{
    public static readonly Preferences Instance = new Preferences();

    public int Level
    {
        get { return PlayerPrefs.GetInt("Level", 1); }
        set { PlayerPrefs.SetInt("Level", value); }
    }

    public int LevelUnlock
    {
        get { return PlayerPrefs.GetInt("LevelUnlock", 1); }
        set { PlayerPrefs.SetInt("LevelUnlock", value); }
    }
}
