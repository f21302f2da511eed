/// <summary>
/// A store item kind that adds no fields or behavior to StoreItem.
/// </summary>
public class UpgradeItem : StoreItem
{
}
