using UnityEngine;

/// <summary>
/// Holds the weapon ready to throw; it is put away when the round ends.
/// </summary>
public class LaunchBombs : MonoBehaviour
{
    public static LaunchBombs instance;

    public GameObject weaponInHand;

    void Awake()
    {
        instance = this;
    }

    public void RemoveWeapon()
    {
        weaponInHand.SetActive(false);
    }
}
