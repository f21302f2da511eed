using UnityEngine;

/// <summary>
/// Draws the eye to the weapon buttons of a power-up that was just picked up.
/// </summary>
public class PowerupManager : MonoBehaviour
{
    public static PowerupManager instance;

    public WeaponButton[] weaponButtons;

    void Awake()
    {
        instance = this;
    }

    public void Throb(InventoryManager.ComsumableType type)
    {
        foreach (WeaponButton button in weaponButtons)
        {
            if (button.consumableType == type)
            {
                button.Throb();
            }
        }
    }
}
