/// <summary>
/// Perform additional actions when pressing the Flame Bale button.
/// </summary>
public class FlameBaleButtonAction : WeaponButtonAction {

    /// <summary>
    /// Stock is not taken on click; the weapon switch handles it.
    /// </summary>
    public override bool ConsumeImmediately { get { return false; } }

    public override void Run() {
        GrenadeManager.instance.SwitchWeapon(GrenadeManager.GrenadeType.FlameBale);   
        Hud.instance.HideRightToolBox(true);
    }
}
