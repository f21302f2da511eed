/*
 * A shop entry that holds what it sells and what it costs. When its buy button is clicked, it
 * hands itself to the OnBuy delegate, and the click does nothing while OnBuy is null.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    public InventoryManager.ComsumableType type;
    public int num;
    public int costNum;
    public CostType costType;
    public GameObject btnBuy;
    public int ProId;
    public delegate void OnBuyDelegate(ShopItem item);
    public OnBuyDelegate OnBuy;

    void Awake()
    {
        UIEventListener.Get(btnBuy).onClick = OnClickBuy;
    }

    void OnClickBuy(GameObject go)
    {
        if (OnBuy != null)
        {
            OnBuy(this);
        }
    }
}
