using UnityEngine;

/// <summary>
/// The power-up dialog; while it is open the game stays paused.
/// </summary>
public class PowerSelectDialog : MonoBehaviour
{
    public static PowerSelectDialog Instance;

    /// <summary>
    /// Starts hidden; it is shown when the player chooses.
    /// </summary>
    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }
}
