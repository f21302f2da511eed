using UnityEngine;

/// <summary>
/// Keeps the pooled drop items; a collected item pays out and goes back to the pool.
/// </summary>
public class CoinManager : MonoBehaviour
{
    public enum DropItemType
    {
        Coin,
        Ruby
    }

    public static CoinManager instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The pooled items wait, hidden, until they are spawned.
    /// </summary>
    void Start()
    {
        foreach (GameDropItem item in GetComponentsInChildren<GameDropItem>())
        {
            item.Inactivate();
        }
    }

    public void CollectDropItem(GameDropItem item)
    {
        if (item.key == DropItemType.Ruby)
        {
            InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Bucks, 1, InventoryManager.TransactionType.EarnedLevel);
        }
        else
        {
            InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Coins, 1, InventoryManager.TransactionType.EarnedLevel);
        }
        item.Inactivate();
    }
}
