using UnityEngine;
using Xunit;


public class InventoryTests
{
    [Fact]
    public void AddedCountIsReadBackThroughKeychainPrefs()
    {
        PlayerPrefs.DeleteAll();
        Engine.Reset();
        GameObject go = new GameObject("InventoryManager");
        InventoryManager inventory = go.AddComponent<InventoryManager>();
        inventory.AddItemCount(InventoryManager.ComsumableType.Coins, 250, InventoryManager.TransactionType.EarnedLevel);
        inventory.AddItemCount(InventoryManager.ComsumableType.Coins, -50, InventoryManager.TransactionType.Spent);
        Assert.Equal(200, KeychainPrefs.GetInt("Coins"));
    }
}
