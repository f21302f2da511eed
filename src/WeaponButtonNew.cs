/*
 * Keeps a weapon store button's count label, lock and gem icons and new banner in step with
 * inventory and saved flags. Start finds the label, registers for inventory updates and looks up
 * the weapon's upgrade record that UpdateLock reads, so UpdateLock must not run before Start.
 */
using UnityEngine;

public class WeaponButtonNew : InventoryListener {
	public GrenadeManager.GrenadeType grenadeType;
	public InventoryManager.ComsumableType consumableType;

	public UILabel numLeftLabel;
  public System.Action onInventoryUpdate;
  public UISprite lockSprite;
	public UISprite gemSprite;
    public UISprite newSprite;
	private GrenadeUpgrade grenadeDetails;

    void Start() {
		numLeftLabel = GetComponentInChildren<UILabel>();
        if(numLeftLabel && grenadeType == GrenadeManager.GrenadeType.Basketball) {
            // The Basketball shows a tilde instead of a count, here and on every inventory update.
            numLeftLabel.text = "~";
        }
        if (consumableType != InventoryManager.ComsumableType.None) {
            UpdateInventory(InventoryManager.instance.GetItemCount(consumableType)); ;
            InventoryManager.instance.RegisterInventoryListener(consumableType, this);
        }
		// Find grenade info and see if it's level 0 and locked, if so, update button texture to show lock icon
		grenadeDetails = GrenadeUpgradeManager.instance.GetGrenadeUpgrade(grenadeType);
		UpdateLock();
        UpdateNewBanner();
    }

    public void UpdateNewBanner() {
        // Only the key's presence matters: once the weapon has been seen in the store, the banner
        // is hidden.
        if(newSprite != null && KeychainPrefs.HasKey("SeenInStore" + grenadeType.ToString())) {
            newSprite.enabled = false;
        }
    }

    public void UpdateLock() {
		if(lockSprite != null && KeychainPrefs.HasKey("Unlock" + grenadeDetails.grenadeType.ToString())) {
			lockSprite.enabled = false;
			gemSprite.enabled = false;
		}
    }

    public override void UpdateInventory(int count) {
        if (numLeftLabel && grenadeType == GrenadeManager.GrenadeType.Basketball) {
			numLeftLabel.text = "~";
        }else if (numLeftLabel) {
            numLeftLabel.text = count.ToString();
        }
      // Listeners run after the label has been set.
      if (onInventoryUpdate != null) {
        onInventoryUpdate();
      }
    }

	public void WeaponClicked(){
    }

    void OnDestroy() {
        InventoryManager.instance.UnregisterInventoryListener(consumableType, this);
    }
}
