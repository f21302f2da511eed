/*
 * On click, buys the store item keyed "Repair" and heals the truck to full, but only when CanBuy
 * allows it.
 */
using UnityEngine;

public class RepairButton : MonoBehaviour {

    private int REPAIR_VALUE = 40;

    public void OnClick() {
        ConsumableItem product = GetProduct();
        if (CanBuy(product)) {
            StoreManager.instance.purchaseItem(product, InventoryManager.PurchaseType.InGameCurrency);
            Truck.instance.HealToMax();
            Hud.instance.HideAllToolboxes();
        }
    }

    private ConsumableItem GetProduct () {
        
        System.Collections.Generic.List<StoreItem> items = StoreManager.instance.GetStoreItems();
        foreach(StoreItem i in items) {
            if(i.productKey == "Repair") {
                return i as ConsumableItem;
            }
        }
        return null;
    }

    /// <summary>
    /// Items not priced in in-game currency always pass. Otherwise the count of currencyUsed must
    /// be at least GetCurrentPrice, so 120 against a price of 150 does nothing.
    /// </summary>
    private bool CanBuy(ConsumableItem item) {
        if(!item.usesInGameCurrency) 
            return true;

        InventoryManager.ComsumableType type = item.currencyUsed;
        int currency = InventoryManager.instance.GetItemCount(type);

        return currency >= item.GetCurrentPrice();
    }
}
