/*
 * One entry in the skin list, driven by SkinDataManager. It shows whether the skin is selected,
 * its count toward 50, and a buy or select button. Skin 401 is the default: it is treated as owned
 * and is shown as selected when CurrSelectSkin is 0. Other skins count as owned at 50 or more.
 * ChangeData refreshes the view on Awake, and again whenever OnChangeSelectItemEvent fires while
 * the item is enabled.
 */
using UnityEngine;

public class UISkinItem : MonoBehaviour {

    public int SkinId;

    public UISprite skinIdSprite;

    public UISprite selectSprite;

    public UILabel currSkinNums;
    public UILabel skinNameLabel;
    public UILabel DropDesLabel;
    public string ItemName;
    public string DropDestext;
    public int SkinPrice;
    public UILabel totalSkinNums;

    public UILabel SkinPriceText;

    public UIButton SkinSelectButton;

    void Awake()
    {
        // Sprite names drop 400 from the id, so SkinId 403 uses skin_3.
        skinIdSprite.spriteName = "skin_" + (SkinId-400).ToString();
        skinNameLabel.text = ItemName;
        if (SkinId != 401)
            totalSkinNums.text = "/ 50";
        else
            totalSkinNums.text = "/ 0"; 
        DropDesLabel.text = DropDestext;
        SkinPriceText.text = SkinPrice.ToString();
        EventDelegate.Add(SkinSelectButton.onClick, ClickThisItem);
        
        ChangeData();
    }

    void OnEnable()
    {
        // Subscribing only while enabled means hidden items are not refreshed and the static event
        // does not hold disabled items.
        SkinDataManager.OnChangeSelectItemEvent += ChangeData;
    }

    void OnDisable()
    {
        SkinDataManager.OnChangeSelectItemEvent -= ChangeData;
    }

    /// <summary>
    /// 当皮肤发生变化时刷新界面数据
    /// </summary>
    void ChangeData()
    {
        if ((SkinDataManager.Instance.CurrSelectSkin == 0 && SkinId == 401) || SkinDataManager.Instance.CurrSelectSkin == SkinId)
        {
            selectSprite.gameObject.SetActive(true);
            SkinPriceText.transform.parent.gameObject.SetActive(false);
            SkinSelectButton.gameObject.SetActive(false);
        }
        else
        {

            selectSprite.gameObject.SetActive(false);
            SkinSelectButton.gameObject.SetActive(true);
            // Owned skins hide the price and others show it, and the button's Label text differs
            // between the two cases.
            if (SkinId == 401 ||SkinDataManager.Instance.GetSkinData((GrenadeManager.GrenadeType)SkinId) >= 50)
            {
                SkinPriceText.transform.parent.gameObject.SetActive(false);
                SkinSelectButton.transform.FindChild("Label").GetComponent<UILabel>().text = "选择";
            }
            else
            {
                SkinPriceText.transform.parent.gameObject.SetActive(true);
                SkinSelectButton.transform.FindChild("Label").GetComponent<UILabel>().text = "购买";
            }
        }
        if (SkinId != 401)
        {
            int num = SkinDataManager.Instance.GetSkinData((GrenadeManager.GrenadeType)SkinId);
            // A stored count of 73 shows as 50, and a negative one shows as 0.
            num = Mathf.Clamp(num, 0, 50);
            currSkinNums.text = num.ToString();
        }
        else
        {
            currSkinNums.text = "0";
        }
    }

    public void ClickThisItem()
    {
        // Skins already at 50 or more skip payment. Otherwise a price of 200 against 250 Bucks
        // leaves 50 Bucks and adds 50 to the skin, while fewer Bucks than the price opens the
        // no-money panel.
        if (SkinDataManager.Instance.GetSkinData((GrenadeManager.GrenadeType)SkinId) < 50)
        {          
            if (InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Bucks) >= SkinPrice)
            {
                InventoryManager.instance.AddItemCount((InventoryManager.ComsumableType)InventoryManager.CurrencyType.Bucks, 0 - SkinPrice, InventoryManager.TransactionType.Skins);               
                SkinDataManager.Instance.AddSkinData((GrenadeManager.GrenadeType)SkinId,50);
                LevelSelectPanel.Instance.RefreshZuanShi();
            }
            else
            {
                UINoMoneyPanel.Instance.Show(true);
            }
        }
        // This selection call runs after the purchase branch, whatever its outcome.
        SkinDataManager.Instance.SetPlayerSelectSkin((GrenadeManager.GrenadeType)SkinId, 50);
    }
}
