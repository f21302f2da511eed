/*
 * Bridges Unity to the hosting Android activity. Each native call looks up
 * UnityPlayer.currentActivity through AndroidJavaClass and invokes a Java method by name on it:
 * Egame_MoreGame, EgamePay_Pay or Egame_Exit. AXY_Pay turns a game product id into a billing code
 * with ReturnBillingId before calling. PaymentHelper uses OnBillingResult to turn the native
 * result string into success or failure. The single instance is published in Awake, survives scene
 * loads and is cleared in OnDestroy.
 */
using UnityEngine;

public class AYXScrpite : MonoBehaviour {

    public static AYXScrpite Instance;	// AYX 单例

    private void Awake()
    {
        // AXYInfoObj has to be assigned in the inspector, because this line runs before Instance
        // is set.
        AXYInfoObj.SetActive(false);
        Instance = this;
        // Keeps this object across scene loads, so Instance stays usable for PaymentHelper after a
        // scene change.
        DontDestroyOnLoad(gameObject);

    }

    // Use this for initialization
    private void Start () {
    }

    /// <summary>
    /// （第二个版）更多游戏，本函数功能在暖场广告情况下无需使用
    /// </summary>
    public void AXY_MoreGame()
    {
        Debug.LogError("axy more game start");

        // UnityPlayer's static currentActivity field is the Android activity that hosts the Unity
        // view.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        if (unityPlayer == null)
        {
            Debug.LogError("unityPlayer is null");
        }

        AndroidJavaObject curActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        if (curActivity == null)
        {
            Debug.LogError("curActivity is null");
        }
        // Invokes the Java method of this name on the activity through JNI, with no arguments.
        curActivity.Call("Egame_MoreGame");
        Debug.LogError("axy more game end");
    }



    /// <summary>
    /// 游戏内显示的信息界面对象
    /// </summary>
    public GameObject AXYInfoObj;

    public void AXY_Info()
    {

        AXYInfoObj.SetActive(true);
    }

    /// <summary>
    /// 支付接口调用，如果是在暖场接口下面使用的话，将回调
    /// AXY_PayCallBack 中直接调起游戏的道具发放操作
    /// </summary>
    /// <param name="ProId">Pro identifier.</param>
    public void AXY_Pay(int ProId)
    {
        Debug.LogError("axy more game start");

        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        if (unityPlayer == null)
        {
            Debug.LogError("unityPlayer is null");
        }

        AndroidJavaObject curActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        if (curActivity == null)
        {
            Debug.LogError("curActivity is null");
        }
		// Sends the billing code string. For an id outside 501–508, ReturnBillingId gives null and
		// null is passed on.
		curActivity.Call("EgamePay_Pay",ReturnBillingId(ProId));
		Debug.LogError("axy more game end");
    }

    /// <summary>
    /// （回调）支付结果，支付结果回调
    /// </summary>
    /// <returns><c>true</c>, on billing result was oked, <c>false</c> otherwise.</returns>
    /// <param name="result">Result.</param>
    public  bool OnBillingResult(string result)
    {
        // Only the exact string "ok" returns true. "fail" and every other string, including
        // unknown ones, return false.
        if (result == "ok")
        {

            ///支付成功

            return true;

        }
        else if (result == "fail")
        {

            ///支付失败

            return false;

        }
        else if (result == "canel")
        {

            ///支付取消（demo中无法注册获取）

            return false;

        }

        return false;

    }



    /// <summary>
    /// 这个函数在整合完成后应该无需使用了
    /// </summary>
    public void AYX_EXIT()
    {
        Debug.LogError("axy Egame_Exit start");

        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject curActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        curActivity.Call("Egame_Exit");
        Debug.LogError("axy Egame_Exit end");
    }

    public void AXY_EXIT_CallBack()
    {
        // Game shutdown is handed to SceneManager's GameExitFunc through the Singleton accessor.
        Singleton<SceneManager>.GetInstance.GameExitFunc();
    }

    /// <summary>
    /// 返回代码文件中 计费代码的定属关系，具体的参照支付方法实现流程图中各道具的表格
    /// </summary>
    /// <returns>The billing identifier.</returns>
    /// <param name="BillingId">Billing identifier.</param>
    public string ReturnBillingId(int BillingId)
    {
        // Maps game product ids to billing codes. For example, 505 gives "TOOL1" and 501 gives
        // "TOOL5". Any other id gives null.
        switch (BillingId)
        {

            case 501: return "TOOL5";
            case 502: return "TOOL9";
            case 503: return "TOOL10";
            case 504: return "TOOL11";
            case 505: return "TOOL1";
            case 506: return "TOOL2";
            case 507: return "TOOL3";
            case 508: return "TOOL4";
            default: return null;
        }
    }

    private void OnDestroy()
    {
        // Clears the static reference, so nothing reaches a destroyed component through Instance.
        Instance = null;
    }
}
