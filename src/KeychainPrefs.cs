using UnityEngine;

/// <summary>
/// Stores the game's counts and flags. Each value lives in PlayerPrefs under the same key, so a key
/// written here can also be read through PlayerPrefs; Save and ExitBatchMode write them to disk.
/// </summary>
public static class KeychainPrefs
{
    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Ends a run of writes; everything written so far is persisted.
    /// </summary>
    public static void ExitBatchMode()
    {
        PlayerPrefs.Save();
    }
}
