using UnityEngine;

/// <summary>
/// Game statistics events, written to the log.
/// </summary>
public static class StatsTracking
{
    public static void logEvent(string eventName, string parameter, string value)
    {
        UtilScript.Log("Stats: " + eventName + " " + parameter + "=" + value);
    }

    /// <summary>
    /// Purchases are recorded in KeychainPrefs, which the caller saves next; nothing is pending here.
    /// </summary>
    public static void CommitLogTransaction()
    {
    }
}
