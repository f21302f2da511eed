using UnityEngine;

/// <summary>
/// Totals over every round played, kept in KeychainPrefs.
/// </summary>
public class LifetimeStatsTracker : MonoBehaviour
{
    public static LifetimeStatsTracker instance;

    void Awake()
    {
        instance = this;
    }

    public int GetGamesPlayed()
    {
        return KeychainPrefs.GetInt("Lifetime.GamesPlayed", 0);
    }

    public void IncrementGamesPlayed()
    {
        KeychainPrefs.SetInt("Lifetime.GamesPlayed", GetGamesPlayed() + 1);
    }

    public void IncrementEarnedRubies(int count)
    {
        KeychainPrefs.SetInt("Lifetime.EarnedRubies", KeychainPrefs.GetInt("Lifetime.EarnedRubies", 0) + count);
    }

    /// <summary>
    /// A one-time event is logged only the first time.
    /// </summary>
    public void LogLifetimeEvent(string eventName, bool once)
    {
        string key = "Lifetime.Event." + eventName;
        if (once && KeychainPrefs.HasKey(key))
        {
            return;
        }
        KeychainPrefs.SetInt(key, KeychainPrefs.GetInt(key, 0) + 1);
        StatsTracking.logEvent(eventName, "Lifetime", eventName);
    }
}
