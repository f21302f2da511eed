/*
 * Shows one gift-shop offer and sells it through PaymentHelper. Init fills the price, icon, name
 * and content slots from a GiftShopData. ItemClick starts the payment, and the callback
 * SendItemToPlayer grants the gift. An offer with a nonzero MaxPurchaseCount keeps its purchase
 * count in KeychainPrefs under "Gift_Shop_" plus its GiftId, and the item removes itself once that
 * count reaches the limit, both when it is built and after a purchase.
 */
using UnityEngine;
using System.Collections.Generic;

public class GifItem : MonoBehaviour {

    public UILabel PriceLab;
    public UISprite GiftIconSpri;
    public UILabel GiftName;
    public List<UISprite> ItemList;

    [HideInInspector]
    public GiftShopData thisGiftItem;

    public UIButton thisBuyBtn; 

    public void Init(GiftShopData _gift)
    {
        // F2 gives two decimals, so a Price of 6 shows as 6.00.
        PriceLab.text = _gift.Price.ToString("F2");
        GiftIconSpri.spriteName = _gift.GiftIconName;
        GiftName.text = _gift.GiftName;
        int index = 0;
        // Entries map to slots by position: entries past the last slot are skipped, a key of -1
        // hides its slot, and slots beyond the list's length keep whatever state they had.
        foreach (var item in _gift.GiftList)
        {
            if (index < ItemList.Count)
            {
                if (item.Key != -1)
                {
                    ItemList[index].gameObject.SetActive(true);
                    ItemList[index].spriteName = SpriteNameHelper.GetSpriteName(item.Key);
                    ItemList[index].transform.FindChild("Label").GetComponent<UILabel>().text = item.Value.ToString();
                }
                else
                {
                    ItemList[index].gameObject.SetActive(false);
                }
            }
           
            index++;
        }
        thisGiftItem = _gift;
        // A MaxPurchaseCount of 0 skips the stored count, so the offer never removes itself.
        if (_gift.MaxPurchaseCount != 0)
        {
            int count = KeychainPrefs.GetInt("Gift_Shop_" + _gift.GiftId,0);
            if (_gift.MaxPurchaseCount <= count)
            {
                DeleteSelf();
            }
        }
    }
   
    public void ItemClick()
    {        
        // Granting happens in SendItemToPlayer, which is passed to PaymentHelper as the payment
        // callback.
        PaymentHelper.Instance.PayPostFunc(thisGiftItem.GiftId, SendItemToPlayer);
    }

    public void SendItemToPlayer()
    {
        GiftShopDataManager.Instance.SendItemToPlayer(thisGiftItem);

        LevelSelectPanel.Instance.RefreshZuanShi();
        CommonMessage.ShowMessage("购买成功！");
        if (thisGiftItem.MaxPurchaseCount != 0)
        {
            int count = KeychainPrefs.GetInt("Gift_Shop_" + thisGiftItem.GiftId,0);
            // Example: with a limit of 1 and a stored count of 0, this stores 1, and since 1 <= 1
            // the offer is removed.
            KeychainPrefs.SetInt("Gift_Shop_" + thisGiftItem.GiftId, count + 1);
            if (thisGiftItem.MaxPurchaseCount <= (count + 1))
            {
                DeleteSelf();
            }
        }

        DataLogSDK.Instance.PaymentLogFuncForSDK("test001", thisGiftItem.GiftId.ToString(), thisGiftItem.Price);
    }

    private void DeleteSelf()
    {
        Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so the parent can still be read here, and
        // the grid then repositions to close the gap.
        transform.parent.GetComponent<UIGrid>().repositionNow = true;
    }
   
	
}
