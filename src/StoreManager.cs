using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store: its products as StoreItemLoader loaded them, and purchases paid in in-game currency.
/// </summary>
public class StoreManager : Singleton<StoreManager>
{
    public enum EquipType
    {
        Truck
    }

    public static StoreManager instance
    {
        get { return GetInstance; }
    }

    void Awake()
    {
        SingletonFailure();
    }

    public List<StoreItem> GetStoreItems()
    {
        return StoreItemLoader.instance.GetStoreItems();
    }

    public Dictionary<string, StoreItem> GetProductList()
    {
        Dictionary<string, StoreItem> products = new Dictionary<string, StoreItem>();
        foreach (StoreItem item in GetStoreItems())
        {
            products[item.productKey] = item;
        }
        return products;
    }

    /// <summary>
    /// Spends the price in the item's currency, then records the purchase in the inventory.
    /// </summary>
    public void purchaseItem(StoreItem item, InventoryManager.PurchaseType purchaseType)
    {
        ConsumableItem consumable = item as ConsumableItem;
        if (consumable != null && consumable.usesInGameCurrency)
        {
            InventoryManager.instance.AddItemCount(consumable.currencyUsed, -consumable.GetCurrentPrice(), InventoryManager.TransactionType.Spent);
        }
        InventoryManager.instance.PurchaseItem(item, purchaseType);
    }
}
