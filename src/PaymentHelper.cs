/*
 * Runs one payment at a time. PayPostFunc shows the waiting background, stores the success
 * callback and asks AYXScrpite to start native billing. PayBackReceive takes the result string,
 * runs the callback and shows a message on success, or shows a failure message otherwise. It then
 * clears the busy flag and hides the background. The busy flag and callback are static, so every
 * instance shares them.
 */
using UnityEngine;

public class PaymentHelper : MonoBehaviour
{
    public static PaymentHelper Instance;

    public static PaymentType PayType = PaymentType.cmgame;

    public GameObject PayWaiBg;

    private static System.Action thisAction;

    private static bool IsPayPosting = false;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);

        ShowBGForWaitForPay(false);

    }

    #region some about pay window

    public void PayPostFunc(int ProId, System.Action ActionFunc)
    {

        // A request made while another is pending is dropped without notice, and its callback
        // never runs.
        if (IsPayPosting)
        {
            return;
        }
        IsPayPosting = true;

        ShowBGForWaitForPay(IsPayPosting);

        Debug.Log("支付开始");

        thisAction = null;

        thisAction = ActionFunc;


        AYXScrpite.Instance.AXY_Pay(ProId);



    }

    public void PayBackReceive(string result)
    {
        Debug.Log("支付回调开始");

        if (ResultFunc(result))
        {
            if (thisAction != null)
            {
                thisAction();
                thisAction = null;
                CommonMessage.ShowMessage("购买成功!");
            }

        }
        else
        {
            CommonMessage.ShowMessage("购买失败!");
        }

        // Reset on success and on failure alike; while it stays true, PayPostFunc ignores every
        // later request.
        IsPayPosting = false;

        ShowBGForWaitForPay(IsPayPosting);

    }

    private bool ResultFunc(string result)
    {
        return AYXScrpite.Instance.OnBillingResult(result);
    }

    private void ShowBGForWaitForPay(bool ShowOrFalse)
    {
        PayWaiBg.SetActive(ShowOrFalse);
    }

    #endregion


}
