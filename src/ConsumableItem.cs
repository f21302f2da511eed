/// <summary>
/// A pack of consumables, paid for in an in-game currency or with real money.
/// </summary>
public class ConsumableItem : StoreItem
{
    public InventoryManager.ComsumableType consumableType;
    public int numberOfConsumables;
    public InventoryManager.ComsumableType consumableType2;
    public int numberOfConsumables2;
    public bool usesInGameCurrency = true;
    public InventoryManager.ComsumableType currencyUsed = InventoryManager.ComsumableType.Coins;

    public int GetCurrentPrice()
    {
        return regularPrice;
    }
}
