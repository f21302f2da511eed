using UnityEngine;

/// <summary>
/// Extensibility mechanism for customizing the behavior of the Weapon
/// button with respect to activation, consumption, and disable state.
/// </summary>
public abstract class WeaponButtonAction : MonoBehaviour {

    /// <summary>
    /// Run this WeaponButtonAction.
    /// </summary>
    public abstract void Run();

    /// <summary>
    /// Whether this WeaponButtonAction requires consuming currency.
    /// </summary>
    public virtual bool RequiresCurrency { get { return true; } }

    /// <summary>
    /// Whether this WeaponButtonAction requires consuming inventory.
    /// </summary>
    public virtual bool ConsumeImmediately { get { return true; } }

    /// <summary>
    /// An extra state property useful for temporarily disabling a WeaponButtonAction (e.g. for cooldowns, length checks, etc.).
    /// </summary>
    public virtual bool IsDisabled { get { return false; } }
}
