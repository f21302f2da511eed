using UnityEngine;

/// <summary>
/// Told the new count whenever the consumable it is registered for changes.
/// </summary>
public abstract class InventoryListener : MonoBehaviour
{
    public abstract void UpdateInventory(int count);
}
