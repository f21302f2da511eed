using UnityEngine;

/// <summary>
/// Thin facade over DataEyeIns. DataEyeIns.Instance must exist before any call, or the call throws.
/// </summary>
public class DataLogSDK : MonoBehaviour
{
    public static DataLogSDK Instance;


    private void Awake()
    {
        // Kept across scene loads so the static Instance stays valid.
        DontDestroyOnLoad(this);
        Instance = this;
    }
    /// <summary>
    /// log for comsmableType and Burger Gift and so on.Such as item or virtual coin
    /// </summary>
    /// <param name="coinType"></param>
    /// <param name="Trtype"></param>
    /// <param name="count"></param> is equal return nothing but if count is betweeen 0 and int.Max than is gain,otherwise is consume
    /// <param name="TotalCount"></param>
    public void LogFuncForSDK(InventoryManager.ComsumableType inventoryItemType, InventoryManager.TransactionType Trtype, int count, int TotalCount)
    {
        DataEyeIns.Instance.LogFuncForSDK(inventoryItemType, Trtype, count, TotalCount);
    }

    /// <summary>
    /// is payment in game or shop .
    /// </summary>
    /// <param name="OrderId"></param>
    /// <param name="IAPId"></param>
    /// <param name="Nums"></param>
    public void PaymentLogFuncForSDK(string OrderId, string IAPId, double Nums)
    {
        // PayType is read from the static in PaymentHelper each time, so a change there affects
        // later logs.
        PaymentType PayType = PaymentHelper.PayType;
        DataEyeIns.Instance.PaymentLogFuncForSDK(OrderId, IAPId, Nums, PayType);
    }
    /// <summary>
    /// the Chapter Level battle log
    /// </summary>
    /// <param name="LevelId"></param>
    /// <param name="status"></param>
    public void ChapterLevelLogFuncForSDK(string LevelId, ChapterLevelStatus status)
    {
        DataEyeIns.Instance.ChapterLevelLogFuncForSDK(LevelId, status);
    }

}
