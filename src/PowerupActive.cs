/*
 * Keeps a static list of every live power-up button so that any caller can match their visibility
 * to inventory counts. Awake registers a button and sets its visibility, and OnDestroy removes it.
 * A click spends one unit and applies the effect for its type, then re-checks that type so the
 * button hides once the count reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A power-up button (nuke, repair kit) shown while the player holds one; a tap spends one and
/// sets it off.
/// </summary>
public class PowerupActive : MonoBehaviour
{
    private static List<PowerupActive> buttons = new List<PowerupActive>();

    public InventoryManager.ComsumableType type;

    /// <summary>
    /// Registers, and shows only while the player holds one.
    /// </summary>
    void Awake()
    {
        buttons.Add(this);
        // Uses the inspector-set type, so the inventory must answer counts by Awake.
        ActivateButton(type);
    }

    void OnDestroy()
    {
        // Keeps destroyed buttons out of the static list, which outlives scenes.
        buttons.Remove(this);
    }

    public static void ActivateButton(InventoryManager.ComsumableType type)
    {
        foreach (PowerupActive button in buttons)
        {
            if (button.type == type)
            {
                // A button is visible only while the count is above zero; this updates every
                // button of the type, not just one.
                button.gameObject.SetActive(InventoryManager.GetConsumableCount(type) > 0);
            }
        }
    }

    public static void Refresh()
    {
        // Does the same as ActivateAvailButtons.
        ActivateAvailButtons();
    }

    public static void ActivateAvailButtons()
    {
        foreach (PowerupActive button in buttons)
        {
            ActivateButton(button.type);
        }
    }

    void OnClick()
    {
        // Ignores a tap that arrives after the count has run out, so the count is not pushed below
        // zero.
        if (InventoryManager.GetConsumableCount(type) <= 0)
        {
            return;
        }
        InventoryManager.instance.AddItemCount(type, -1, InventoryManager.TransactionType.EarnedLevel);
        if (type == InventoryManager.ComsumableType.RepairKits)
        {
            Truck.instance.HealToMax();
        }
        else if (type == InventoryManager.ComsumableType.Nukes)
        {
            foreach (EnemyCharacter enemy in EnemyManager.instance.GetComponentsInChildren<EnemyCharacter>())
            {
                // Reaches only active enemies under the enemy manager, since
                // GetComponentsInChildren skips inactive ones by default.
                enemy.Kill(GrenadeManager.GrenadeType.Nuke, true);
            }
        }
        ActivateButton(type);
    }
}
