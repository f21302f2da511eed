/// <summary>
/// Allows the player to use OilBarrels by clicking on the, um, OilBarrel button.
/// </summary>
public class OilBarrelButtonAction : WeaponButtonAction {

    /// <summary>
    /// Stock is not taken on click.
    /// </summary>
    public override bool ConsumeImmediately { get { return false; } }

    public override void Run() {
        // Guards against reactivating a barrel that is already active.
        if (OilBarrel.instance.IsActive() == false) {
            OilBarrel.instance.Activate();
        }
        Hud.instance.HideRightToolBox(true);
    }
}
