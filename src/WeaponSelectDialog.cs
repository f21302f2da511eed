using UnityEngine;

/// <summary>
/// The weapon loadout dialog; the tutorial shows its drag hint.
/// </summary>
public class WeaponSelectDialog : MonoBehaviour
{
    public static WeaponSelectDialog Instance;

    public GameObject dragHint;

    void Awake()
    {
        Instance = this;
    }

    public void TutorialDrag()
    {
        dragHint.SetActive(true);
    }
}
