/*
 * Treasure box screen. BeforeBoxInit resets it to the closed box. StarTreasureBox spends 500
 * Coins, plays the opening tween and sound, and 1.5 seconds later ShowResult draws a random item
 * from TreasureDataManager and adds it to the inventory. BoxState blocks overlapping opens from
 * the start of StarTreasureBox until ShowResult clears it, and BeforeBoxInit also clears it.
 * Sounds play through the object's audio component.
 */
using UnityEngine;
using System.Collections;

public class UITreasurePanel : MonoBehaviour {

    public GameObject BoxObj;
    public GameObject OpenTreasBoxObj;
    public GameObject TreasBoxResualtObj;

    public UISprite ItemSprite;
    public UILabel ItemNums;
    public GameObject HideButtonObj;
    


    public UIButton TreasureButton;
    public GameObject CloseThisObjBtn;



    private TweenScale boxTweenScale;
    private TweenPosition boxTweenPosition;

    public AudioClip StarBoxRandomClp;
    public AudioClip BoxResultClp;


    bool Isinit;

    bool BoxState;



    void Init()
    {
        if (Isinit)
        {
            return;
        }
        Isinit = true;
        // Both tweens live on the box's child bg and are looked up only once, guarded by Isinit.
        boxTweenScale = BoxObj.transform.FindChild("bg").GetComponent<TweenScale>();
        boxTweenPosition = BoxObj.transform.FindChild("bg").GetComponent<TweenPosition>();
    }

    public void BeforeBoxInit()
    {
        Init();
        BoxObj.SetActive(false);
        // The idle box runs the scale tween with the position tween off, and StarTreasureBox swaps
        // the two.
        boxTweenScale.ResetToBeginning();
        boxTweenPosition.ResetToBeginning();
        boxTweenPosition.enabled = false;
        boxTweenScale.enabled = true;
        TreasBoxResualtObj.SetActive(false);
        OpenTreasBoxObj.SetActive(true);
        BoxObj.SetActive(true);
        TreasureButton.gameObject.SetActive(true);
        gameObject.SetActive(true);
        CloseThisObjBtn.gameObject.SetActive(true);
        BoxState = false;
    }

    public void StarTreasureBox()
    {
        if (BoxState)
            return;
        BoxState = true;
        if (InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Coins) < 500)
        {
            UINoMoneyPanel.Instance.Show(false);
            return;
        }
        // Example: 620 Coins drop to 120. Below 500, the no-money panel opens with the Coins text
        // instead.
        InventoryManager.instance.AddItemCount((InventoryManager.ComsumableType)InventoryManager.CurrencyType.Coins, -500, InventoryManager.TransactionType.EarnedLevel);
        CloseThisObjBtn.gameObject.SetActive(false);
        TreasureButton.gameObject.SetActive(false);
        boxTweenScale.enabled = false;
        boxTweenScale.ResetToBeginning();
        boxTweenPosition.enabled = true;
        audio.PlayOneShot(StarBoxRandomClp);
        StartCoroutine(WaitSomeTimeForBoxShowItem());
    }

    IEnumerator WaitSomeTimeForBoxShowItem()
    {
        yield return new WaitForSeconds(1.5f);
        ShowResult();
    }

    void ShowResult()
    {   
        HideButtonObj.SetActive(false);
        audio.PlayOneShot(BoxResultClp);
        TreasureData item = TreasureDataManager.Instance.GetRandomItem();
        ItemSprite.spriteName = SpriteNameHelper.GetSpriteName(item.ItemId);
        ItemNums.text = "X " + item.Nums.ToString();
        TreasBoxResualtObj.SetActive(true);
        OpenTreasBoxObj.SetActive(false);
        // Each open also takes one Tili, and the drawn ItemId is cast to GrenadeType before its
        // Nums are added.
        InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Tili, -1, InventoryManager.TransactionType.Treasure);
        
        InventoryManager.instance.AddItemCount((GrenadeManager.GrenadeType)item.ItemId, item.Nums, InventoryManager.TransactionType.Treasure);
        LevelSelectPanel.Instance.RefreshZuanShi();
        // HideButtonObj, hidden at the top of ShowResult, reappears 2 seconds later.
        StartCoroutine(ShowHideButton());
        BoxState = false;
    }

    IEnumerator ShowHideButton()
    {
        yield return new WaitForSeconds(2f);
        HideButtonObj.SetActive(true);
    }	


}
