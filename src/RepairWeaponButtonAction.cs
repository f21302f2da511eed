using UnityEngine;

/// <summary>
/// We perform additional actions when pressing the Repair button.
/// </summary>
public class RepairWeaponButtonAction : WeaponButtonAction {

    /// <summary>
    /// The length of the cooldown period in seconds.
    /// </summary>
    float repairCooldownPeriod = 30.0f;

    void Start() {
    }

    /// <summary>
    /// Stock is not taken on click; PowerupActive handles the kits.
    /// </summary>
    public override bool ConsumeImmediately { get { return false; } }

    public override bool IsDisabled { get { return false; } }

    public void OnEnable() {
    }

    public override void Run() {
        PowerupActive.ActivateButton(InventoryManager.ComsumableType.RepairKits);
        // Hides every toolbox, unlike the nuke action.
        Hud.instance.HideAllToolboxes();
    }
}
