using UnityEngine;

/// <summary>
/// We perform additional actions when pressing the Nuke button.
/// </summary>
public class NukeWeaponButtonAction : WeaponButtonAction {

    /// <summary>
    /// The length of the cooldown period in seconds.
    /// </summary>
    float nukeCooldownPeriod = 30.0f;

    void Start() {
    }

    /// <summary>
    /// Stock is not taken on click; PowerupActive handles the nuke.
    /// </summary>
    public override bool ConsumeImmediately { get { return false; } }

    public override bool IsDisabled { get { return false; } }

    public void OnEnable() {
    }

    /// <summary>
    /// Hides only the right toolbox, unlike the repair action.
    /// </summary>
    public override void Run() {
        PowerupActive.ActivateButton(InventoryManager.ComsumableType.Nukes);
        Hud.instance.HideRightToolBox(true);
    }
}
