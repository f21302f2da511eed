/*
 * Shows a not-enough-funds message: Show(true) uses the Bucks text and Show(false) uses the Coins
 * text. Instance is set in the constructor, so it points to the last panel constructed.
 */
using UnityEngine;

public class UINoMoneyPanel : MonoBehaviour {

    public static UINoMoneyPanel Instance;
    public UILabel textDeslab;
    public UINoMoneyPanel()
    {
        Instance = this;
    }

    public void Show(bool BucksTrue)
    {
        Instance.gameObject.SetActive(true);
        if (BucksTrue)
        {
            textDeslab.text = "钻石不足请充值！";
        }
        else
        {
            textDeslab.text = "金币不足！";
        }
    }
}
