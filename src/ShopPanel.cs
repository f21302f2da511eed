/*
 * Runs a shop made of ShopItem children. Start points each child's OnBuy at this panel. OnBuy
 * either pays in Bucks from the inventory or starts a real-money payment through PaymentHelper,
 * whose callback grants the item. OnNotEnough and OnNotEnough's sibling OnNumChange let other code
 * react to a short balance or to any buy attempt.
 */
using UnityEngine;

public class ShopPanel : MonoBehaviour
{
    public GameObject btnClose;
    [HideInInspector]
    public bool beOpen = false;
    public delegate void OnNumChangeDelegate(InventoryManager.ComsumableType type);
    public OnNumChangeDelegate OnNumChange;

    public delegate void OnNotEnoughDelegate();
    public OnNotEnoughDelegate OnNotEnough;

    void Awake()
    {
    }

    void Start()
    {
        // Without includeInactive, GetComponentsInChildren returns only active items. Each of them
        // has its OnBuy replaced rather than added to.
        ShopItem[] items = this.gameObject.GetComponentsInChildren<ShopItem>();

        for (int i = 0; i < items.Length; i++)
        {
            items[i].OnBuy = OnBuy;
        }
        UIEventListener.Get(btnClose).onClick = OnClickClose;
    }

    void OnClickClose(GameObject go)
    {
        this.gameObject.SetActive(false);
        beOpen = false;
        // The time scale is reset only when neither WeaponSelectDialog nor PowerSelectDialog is
        // active.
        if (WeaponSelectDialog.Instance != null && WeaponSelectDialog.Instance.gameObject.activeSelf) { }
        else {
            if (PowerSelectDialog.Instance != null && PowerSelectDialog.Instance.gameObject.activeSelf) { }
            else {
                GameController.ResetTimeScale();
            }
        }
    }

    void OnBuy(ShopItem item)
    {
        if (item.costType == CostType.CostType_ZuanShi)
        {
            if (beZuanEnough(item.costNum))
            {
                // Bucks are deducted first, then item.num of item.type is added.
                InventoryManager.instance.AddItemCount((InventoryManager.ComsumableType)InventoryManager.CurrencyType.Bucks, 0 - item.costNum, InventoryManager.TransactionType.EarnedLevel);
                InventoryManager.instance.AddItemCount(item.type, item.num, InventoryManager.TransactionType.Spent);
            }
            else
            {
                if (OnNotEnough != null)
                {
                    OnNotEnough();
                }
            }
        }
        else
        {
            PaymentPostFunc(item);
        }
       
        // OnNumChange fires after every buy attempt, including a short balance and a payment that
        // has only been requested.
        if (OnNumChange != null)
        {
            OnNumChange(item.type);
        }
    }
    ShopItem tempPayCallBack;
    public void PaymentPostFunc(ShopItem item)
    {
        // Only the latest requested item is kept, so the payment callback grants whichever item
        // was requested last.
        tempPayCallBack = item;
        PaymentHelper.Instance.PayPostFunc(item.ProId, SendItemToPlayer);
    }

    void SendItemToPlayer()
    {
        if (tempPayCallBack != null)
        {
            InventoryManager.instance.AddItemCount(tempPayCallBack.type, tempPayCallBack.num, InventoryManager.TransactionType.IAP);
            DataLogSDK.Instance.PaymentLogFuncForSDK("test001", "-", tempPayCallBack.costNum);
            LevelSelectPanel.Instance.RefreshZuanShi();
        }
    }

    bool beZuanEnough(int count)
    {
        // Having exactly the cost counts as enough: 100 Bucks against a cost of 100 returns true.
        if(InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Bucks) >= count)
        {
            return true;
        }
        return false;
    }
}
