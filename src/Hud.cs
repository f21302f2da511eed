/*
 * Drives the round's HUD from calls made elsewhere. Other code reaches it through the static
 * instance set in Awake and pushes health ratios, crate pick-ups, game-over results and XP, which
 * it passes on to the NGUI widgets wired in the inspector. Start registers the coins label with
 * the inventory so that coin changes update it, so InventoryManager.instance must exist by then.
 */
using UnityEngine;

/// <summary>
/// The round's HUD: health bar, toolboxes with weapon prompts, crate pick-ups and end-of-round text.
/// </summary>
public class Hud : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last Hud to wake is the one used; UpdateHealth checks it for null.
    /// </summary>
    public static Hud instance;

    public Camera hudCamera;
    public GameObject rubyWidget;
    public UILabel coinsLabel;
    public GameObject rightToolbox;
    public GameObject leftToolbox;
    public WeaponPreviewButton previewButtonRight;
    public WeaponPreviewButton previewButtonLeft;
    public CrateItemPopup crateItemPopup;
    public UISlider healthBar;
    public UILabel gameOverLabel;
    public UILabel xpLabel;

    [HideInInspector]
    public GameObject rightToolboxOverride;
    [HideInInspector]
    public GameObject leftToolboxOverride;

    private int xpWon;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        InventoryManager.instance.RegisterConsumableText(InventoryManager.ComsumableType.Coins, coinsLabel);
    }

    /// <summary>
    /// Static, so callers need no Hud reference; before any Hud wakes the call does nothing. ratio
    /// is the slider's fill from 0 to 1.
    /// </summary>
    public static void UpdateHealth(float ratio)
    {
        if (instance != null)
        {
            instance.healthBar.sliderValue = ratio;
        }
    }

    /// <summary>
    /// Without a 3D weapon for the drop, the item flies to the HUD as a sprite.
    /// </summary>
    public void SetCrateSprite(GrenadeManager.GrenadeType weapon, bool isSuperWeapon, Vector3 worldPos, int countToAdd, InventoryManager.ComsumableType consumable, bool rightSide)
    {
        GameObject target = rightSide ? rightToolbox : leftToolbox;
        // worldPos is passed as both the start and the second position argument; the sprite ends
        // at the chosen toolbox's position.
        crateItemPopup.MoveCrateSprite(weapon, countToAdd, worldPos, worldPos, target.transform.position, rightSide, consumable);
    }

    public void HideRightToolBox(bool hide)
    {
        rightToolbox.SetActive(!hide);
    }

    public void HideAllToolboxes()
    {
        rightToolbox.SetActive(false);
        leftToolbox.SetActive(false);
    }

    public void ShowGameOverText(bool won)
    {
        // Picks the won or lost text for the label.
        gameOverLabel.text = won ? "挑战成功！" : "挑战失败！";
        gameOverLabel.gameObject.SetActive(true);
    }

    public void ShowXPCountWon(int count)
    {
        // Adds up across calls, so 5 then 10 shows "+15 XP"; nothing in this class lowers xpWon.
        xpWon += count;
        xpLabel.text = "+" + xpWon + " XP";
    }
}
