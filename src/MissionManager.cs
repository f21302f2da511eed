/*
 * Keeps running totals of distance travelled and items collected and bought. The totals are loaded
 * from KeychainPrefs when the component wakes and written back only by SaveActiveMissionsProgress.
 * The Singleton getter creates an object that survives scene loads on first access.
 */
using UnityEngine;

/// <summary>
/// Receives the round's mission events (distance travelled, items collected and bought) and keeps
/// their totals; created on first use and kept across scenes.
/// </summary>
public class MissionManager : MonoBehaviour
{
    private static MissionManager instance;

    private int travelled;
    private int itemsCollected;
    private int itemsBought;

    public static MissionManager Singleton
    {
        get
        {
            if (instance == null)
            {
                // AddComponent runs Awake at once, which sets instance and loads the saved totals
                // before the getter returns.
                GameObject go = new GameObject("MissionManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<MissionManager>();
            }
            return instance;
        }
    }

    void Awake()
    {
        // Any MissionManager that wakes takes over instance and reloads the totals from storage.
        instance = this;
        travelled = KeychainPrefs.GetInt("Mission.Travelled", 0);
        itemsCollected = KeychainPrefs.GetInt("Mission.ItemsCollected", 0);
        itemsBought = KeychainPrefs.GetInt("Mission.ItemsBought", 0);
    }

    void OnTravelled(int distance)
    {
        travelled += distance;
    }

    void OnItemCollect(ItemCollectMission.ItemCollect collect)
    {
        // Only Amount is summed; the item type is ignored.
        itemsCollected += collect.Amount;
    }

    void OnItemBought(ItemBoughtMission.ItemBought bought)
    {
        itemsBought += bought.Amount;
    }

    public void SaveActiveMissionsProgress()
    {
        // Totals gained since Awake exist only in memory until this runs, and it does not call
        // Save itself.
        KeychainPrefs.SetInt("Mission.Travelled", travelled);
        KeychainPrefs.SetInt("Mission.ItemsCollected", itemsCollected);
        KeychainPrefs.SetInt("Mission.ItemsBought", itemsBought);
    }
}
