using System.Collections;
using UnityEngine;

/// <summary>
/// HUD prompt showing a weapon that was just found; a tap equips it.
/// </summary>
public class WeaponPreviewButton : MonoBehaviour
{
    public UISprite icon;
    public UILabel label;

    private GrenadeManager.GrenadeType weapon;

    /// <summary>
    /// Shows the weapon until it is tapped.
    /// </summary>
    public void ActivateAndLeaveUp(GrenadeManager.GrenadeType type, bool isSuperWeapon, bool levelUp)
    {
        StopCoroutine("HideAfter");
        weapon = type;
        icon.spriteName = SpriteNameHelper.GetSpriteName((int)type);
        label.text = levelUp ? "LEVEL UP!" : "NEW!";
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the weapon for the given seconds.
    /// </summary>
    public void ActivateForEquip(GrenadeManager.GrenadeType type, bool isSuperWeapon, bool levelUp, float seconds)
    {
        ActivateAndLeaveUp(type, isSuperWeapon, levelUp);
        StartCoroutine("HideAfter", seconds);
    }

    public void SetForEquip()
    {
        label.text = "EQUIP";
    }

    IEnumerator HideAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        gameObject.SetActive(false);
    }

    void OnClick()
    {
        GrenadeManager.instance.SwitchWeapon(weapon);
        gameObject.SetActive(false);
    }
}
