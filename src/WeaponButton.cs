/*
 * Drives a weapon button in the HUD. A click either runs the weapon or, when the player holds none
 * of its consumable, opens the buy slide-out. An optional WeaponButtonAction on the same object
 * replaces the default grenade switch and can block clicks or skip the count check. The button
 * listens to InventoryManager for its consumable type, so the count label stays current.
 */
using UnityEngine;
using System.Collections;

public class WeaponButton : InventoryListener {
    public GrenadeManager.GrenadeType grenadeType;
    public InventoryManager.ComsumableType consumableType;
    public bool disableAutoEquip = false;

    public UILabel numLeftLabel;
    public BuyWeaponPanel buySlideOut;
    private WeaponButtonAction customAction;

    public ThrobSprite throbbingIcon;

    public void OnClick() {
        if (customAction != null && customAction.IsDisabled) {
            return;
        }

        // A click ends any throb in progress, which can leave the button mid-scale.
        StopCoroutine("ThrobRoutine");

        if (CanActivate())
            Activate();
        else
            ShowBuySlideOut();
    }

    private void Awake() {
        customAction = GetComponent<WeaponButtonAction>();
    }

    void Start() {
        if (consumableType != InventoryManager.ComsumableType.None) {
            UpdateInventory(InventoryManager.instance.GetItemCount(consumableType)); ;
            InventoryManager.instance.RegisterInventoryListener(consumableType, this);
        }
    }

    void OnDestroy() {
        InventoryManager.instance.UnregisterInventoryListener(consumableType, this);
    }

    public override void UpdateInventory(int count) {
        try {
            // Resets the scale so a throb cut short does not leave the button enlarged.
            transform.localScale = Vector3.one;
            if (numLeftLabel) {
                numLeftLabel.text = count.ToString();
            }
        } catch (System.Exception) {
        }
    }

    public void OnBuyClicked() {
        ShowBuySlideOut();
    }
    
    public void Throb() {
        StartCoroutine("ThrobRoutine");
    }
    
    /// <summary>
    /// Runs six one-second phases that alternate between growing toward 1.3 and shrinking back to
    /// 1; a phase that starts above 1 shrinks, otherwise it grows. The Lerp factor is the seconds
    /// elapsed and starts from the current scale each frame, so the motion eases out.
    /// </summary>
    private IEnumerator ThrobRoutine() {
        var myTransform = transform;

        for (int i = 0; i < 6; i++) {
            var startTime = Time.time;
            var target = Vector3.one * 1.3f;
            if (myTransform.localScale.x > 1) {
                target = Vector3.one;
            }
            while (Time.time < startTime + 1) {
                myTransform.localScale = Vector3.Lerp(myTransform.localScale, target, Time.time - startTime);
                yield return new WaitForEndOfFrame();
            }
        }

        myTransform.localScale = Vector3.one;
    }

    /// <summary>
    /// Example: with an action whose RequiresCurrency is false, the button activates even at a
    /// count of zero.
    /// </summary>
    private bool CanActivate() {
        if (consumableType == InventoryManager.ComsumableType.None) {
            return true;
        } else if (customAction != null && customAction.RequiresCurrency == false) {
            return true;
        }
        return InventoryManager.instance.GetItemCount(consumableType) > 0;
    }

    private void Activate() {
        if (customAction != null) {
            // One item is taken here only when the action both needs currency and consumes at
            // once. The Flame Bale, Nuke, Oil Barrel and Repair actions return false for
            // ConsumeImmediately, so none of them deduct here.
            if (customAction.RequiresCurrency && customAction.ConsumeImmediately) {
                InventoryManager.instance.AddItemCount(consumableType, -1, InventoryManager.TransactionType.EarnedLevel);
            }
            customAction.Run();
        } else {
            GrenadeManager.instance.SwitchWeapon(grenadeType);
            Hud.instance.HideAllToolboxes();
        }
    }

    private bool CanBuyItem(ConsumableItem item) {
        if (item.usesInGameCurrency == false)
            return true;

        var currencyUsed = item.currencyUsed;
        // We have to get the new amount since GetConsumableItemCount() uses GetItemCount() which only looks at cached value from platform.
        var amount = InventoryManager.instance.GetItemCount(currencyUsed);
        return amount >= item.GetCurrentPrice();
    }

    private void ShowBuySlideOut() {
        // The slide-out opens only while the game is paused (timeScale 0). After a purchase it
        // activates the weapon unless disableAutoEquip is set.
        if (Time.timeScale == 0)
            buySlideOut.Show(grenadeType, consumableType, transform.localPosition.y, delegate() {
                if (!disableAutoEquip)
                    Activate();
            });
    }
}
