using UnityEngine;

/// <summary>
/// The power-up dialog; while it is open the game stays paused.
/// </summary>
public class PowerSelectDialog : MonoBehaviour
{
    public static PowerSelectDialog Instance;

    void Awake()
    {
        Instance = this;
    }
}
