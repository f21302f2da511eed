/*
 * Loads gift shop packs lazily from the Resources JSON "txt/giftshop" into GiftShopList, once, on
 * first access to Instance. SendItemToPlayer grants every non-empty slot of a pack to the
 * inventory as a Gift transaction.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class GiftShopDataManager
{

    private static GiftShopDataManager instance = null;

    private bool DataInit = false;

    public List<GiftShopData> GiftShopList = new List<GiftShopData>();

    public GiftShopDataManager()
    {

    }


    public static GiftShopDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GiftShopDataManager();
                instance.Init();
            }

            return instance;
        }
    }

    public void Init()
    {

        if (!DataInit)
        {
            DataInit = true;

            TextAsset data = Resources.Load("txt/giftshop") as TextAsset;

            List<object> arry = Json.Deserialize(data.text) as List<object>;

            if (arry != null)
            {

                // Starts at 2, so the first two rows of the file are not read as packs.
                for (int i = 2; i < arry.Count; i++)
                {
                    GiftShopData bridge = new GiftShopData(arry[i]);

                    GiftShopList.Add(bridge);
                }
            }
        }
    }

    public void SendItemToPlayer(GiftShopData gift)
    {

        foreach (var item in gift.GiftList)
        {
            // A key of -1 is an empty slot, as GifItem shows it.
            if (item.Key != -1)
            {
                // The key is cast to GrenadeType as the item, and the value is the quantity added.
                InventoryManager.instance.AddItemCount((GrenadeManager.GrenadeType)item.Key, item.Value, InventoryManager.TransactionType.Gift);
            }
        }

    }
}
