using UnityEngine;

/// <summary>
/// The weapon loadout dialog; the tutorial shows its drag hint.
/// </summary>
public class WeaponSelectDialog : MonoBehaviour
{
    public static WeaponSelectDialog Instance;

    public GameObject dragHint;

    /// <summary>
    /// Starts hidden; it is shown when the player chooses.
    /// </summary>
    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    public void TutorialDrag()
    {
        dragHint.SetActive(true);
    }
}
