/// <summary>
/// Carries the consumable type and the amount bought, which MissionManager adds up.
/// </summary>
public class ItemBoughtMission
{
    public struct ItemBought
    {
        public InventoryManager.ComsumableType Type;
        public int Amount;
    }
}
