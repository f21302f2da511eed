/*
 * Debug control that, after a yes/no confirmation, runs one purchase of the ResetCoinsDEBUG store
 * item priced at the current coin count, then resets the inventory of every consumable type.
 */
using UnityEngine;

public class ResetCoinsButton : MonoBehaviour {

    private const string RESET_COINS_PRODUCT_KEY = "ResetCoinsDEBUG";


    void OnClick() {
        Dialog.Instance.ShowYesNo("Reset Coins?", "Do you wish to reset your coins and inventory?", "Yes", "No", delegate() { ResetCoins();}, delegate() { }, true);
    }

    private void ResetCoins() {
        int originalCoins = InventoryManager.instance.GetItemCount((InventoryManager.ComsumableType)InventoryManager.CurrencyType.Coins);        

        //Buy a no restrictions coin boost
        StoreItem coinBuffer = GetProduct();
        // The item's regularPrice is set to the current coin count only for this one purchase and
        // is restored right after, so the stored price is unchanged afterwards.
        int originalPrice = coinBuffer.regularPrice;
        coinBuffer.regularPrice = originalCoins;
        StoreManager.instance.purchaseItem(coinBuffer, InventoryManager.PurchaseType.InGameCurrency);
        coinBuffer.regularPrice = originalPrice;

        // Enum.GetValues yields every ComsumableType value, so each one is reset and logged.
        System.Array currencies = System.Enum.GetValues(typeof(InventoryManager.ComsumableType));
        foreach (InventoryManager.ComsumableType value in currencies ) {
            InventoryManager.instance.ResetInventory(value);
            Debug.Log("Resetting consumable: " + value.ToString());
        }

    }

    private StoreItem GetProduct () {
        System.Collections.Generic.List<StoreItem> items = StoreManager.instance.GetStoreItems();
        foreach(StoreItem i in items) {
            if(i.productKey == RESET_COINS_PRODUCT_KEY) {
                return i;
            }
        }
        return null;
    }
}
