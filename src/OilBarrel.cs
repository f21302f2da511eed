using UnityEngine;

/// <summary>
/// The oil barrel weapon: laying one takes a barrel from the inventory, and its slick lies behind
/// the truck for slickSeconds.
/// </summary>
public class OilBarrel : MonoBehaviour
{
    public static OilBarrel instance;

    public GameObject slick;
    public float slickSeconds = 10f;

    void Awake()
    {
        instance = this;
    }

    public bool IsActive()
    {
        return slick.activeSelf;
    }

    public void Activate()
    {
        InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.OilBarrel, -1, InventoryManager.TransactionType.EarnedLevel);
        slick.SetActive(true);
        Invoke("EndSlick", slickSeconds);
    }

    void EndSlick()
    {
        slick.SetActive(false);
    }
}
