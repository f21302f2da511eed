using System;
using UnityEngine;

/// <summary>
/// Slide-out offering a pack of the weapon the player has run out of; buying adds the pack and
/// then calls back the weapon button.
/// </summary>
public class BuyWeaponPanel : MonoBehaviour
{
    public UILabel priceLabel;
    public UILabel countLabel;

    private ConsumableItem offer;
    private Action onPurchased;

    public void Show(GrenadeManager.GrenadeType grenadeType, InventoryManager.ComsumableType consumableType, float y, Action onPurchase)
    {
        offer = null;
        foreach (StoreItem item in StoreManager.instance.GetStoreItems())
        {
            ConsumableItem consumable = item as ConsumableItem;
            if (consumable != null && consumable.consumableType == consumableType)
            {
                offer = consumable;
                break;
            }
        }
        if (offer == null)
        {
            return;
        }
        onPurchased = onPurchase;
        Vector3 pos = transform.localPosition;
        pos.y = y;
        transform.localPosition = pos;
        priceLabel.text = offer.GetCurrentPrice().ToString();
        countLabel.text = "x" + offer.numberOfConsumables;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Buys the offer when the currency is there; without it, shows the no-money panel.
    /// </summary>
    public void BuyClicked()
    {
        if (InventoryManager.instance.GetItemCount(offer.currencyUsed) < offer.GetCurrentPrice())
        {
            UINoMoneyPanel.Instance.Show(offer.currencyUsed == InventoryManager.ComsumableType.Bucks);
            return;
        }
        StoreManager.instance.purchaseItem(offer, InventoryManager.PurchaseType.InGameCurrency);
        gameObject.SetActive(false);
        if (onPurchased != null)
        {
            onPurchased();
        }
    }

    public void CloseClicked()
    {
        gameObject.SetActive(false);
    }
}
