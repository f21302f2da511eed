using UnityEngine;

/// <summary>
/// The round saved to resume later; it is dropped when a round ends.
/// </summary>
public class SaveGame : MonoBehaviour
{
    public static SaveGame instance;

    void Awake()
    {
        instance = this;
    }

    public void DelSavedGame()
    {
        KeychainPrefs.SetString("SavedGame", string.Empty);
    }
}
