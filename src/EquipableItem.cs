/// <summary>
/// An item that is worn in a slot of its equip type; the default one is equipped until another is.
/// </summary>
public class EquipableItem : StoreItem
{
    public bool isDefault;
    public StoreManager.EquipType slot;

    public StoreManager.EquipType equipType()
    {
        return slot;
    }
}
