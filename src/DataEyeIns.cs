/*
 * Sends game events to the DC analytics classes. Awake builds the enum attribute lookup tables,
 * initializes the agent and keeps the object across scenes. LogFuncForSDK looks up the transaction
 * description and item name. Coin and buck changes go to DCCoin gain or lost. Other items go to
 * DCItem consume, buy or get, chosen by the sign of the count and the transaction type. Payment
 * and level results are forwarded to their own DC calls.
 */
using UnityEngine;

public class DataEyeIns : MonoBehaviour
{
    public static DataEyeIns Instance;

    private void Awake()
    {
        // Fills the static tables that LogFuncForSDK reads. Without them every lookup gives null
        // and nothing is logged.
        ComsumableAttHelper.InitData();
        TransactionAttHelper.InitData();
        DontDestroyOnLoad(this);
        Instance = this;

        DCAgent.getInstance().initWithAppIdAndChannelId("YOUR_DATAEYE_APP_ID", "ceshi01");
        DCAgent.setDebugMode(false);
    }

    /// <summary>
    /// log for comsmableType and Burger Gift and so on.
    /// </summary>
    /// <param name="coinType"></param>
    /// <param name="Trtype"></param>
    /// <param name="count"></param>
    /// <param name="TotalCount"></param>
    public void LogFuncForSDK(InventoryManager.ComsumableType inventoryItemType, InventoryManager.TransactionType Trtype, int count, int TotalCount)
    {

        // A zero change or a None transaction is not logged at all.
        if (Trtype == InventoryManager.TransactionType.None || count == 0)
        {
            return;
        }

        TransactionTemp att_trans;

        ComsumableTemp att_comsumab;

        att_trans = TransactionAttHelper.GetTransactionAtt(Trtype);
        att_comsumab = ComsumableAttHelper.GetComsumabeAtt(inventoryItemType);

        if (att_comsumab == null)
        {
            Debug.LogError("can't find ComsumableType ref");
            return;
        }

        if (att_trans == null)
        {
            Debug.LogError("can't find TransactionType ref");
            return;
        }

        // The sign chooses lost or gain, and the absolute value is sent. For example, count -50
        // with TotalCount 200 calls DCCoin.lost(desc, name, 50, 200).
        if (inventoryItemType == InventoryManager.ComsumableType.Coins || inventoryItemType == InventoryManager.ComsumableType.Bucks)
        {

            if (count < 0)
            {
                DCCoin.lost(att_trans.DesriptionStr, att_comsumab.ProName, Mathf.Abs(count), TotalCount);
            }
            else
            {
                DCCoin.gain(att_trans.DesriptionStr, att_comsumab.ProName, Mathf.Abs(count), TotalCount);
            }
        }
        else
        {
            if (count < 0)
            {
                DCItem.consume(att_comsumab.ProName, att_comsumab.DataType, Mathf.Abs(count), att_trans.DesriptionStr);
            }
            else if (Trtype == InventoryManager.TransactionType.Spent)
            {
                DCItem.buy(att_comsumab.ProName, att_comsumab.DataType, Mathf.Abs(count), 0, string.Empty, att_trans.DesriptionStr);
            }
            else
            {
                DCItem.get(att_comsumab.ProName, att_comsumab.DataType, Mathf.Abs(count), att_trans.DesriptionStr);
            }
        }
    }

    public void PaymentLogFuncForSDK(string OrderId, string IAPId, double Nums, PaymentType PayType)
    {
        // The amount is always reported in "CNY", with the payment type given as its enum name.
        DCVirtualCurrency.paymentSuccess(OrderId, IAPId, Nums, "CNY", PayType.ToString());
    }

    public void ChapterLevelLogFuncForSDK(string LevelId, ChapterLevelStatus status)
    {
        // Every status other than Success is logged as a failure, with the status name as the
        // reason.
        if (status == ChapterLevelStatus.Success)
        {
            DCLevels.complete(LevelId);
        }
        else
        {
            DCLevels.fail(LevelId, status.ToString());
        }
    }




}
