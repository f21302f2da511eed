/*
 * Shows and hides the skin panel. Instance is set in the constructor, and Init only sets isInit
 * the first time ShowThisPanel runs.
 */
using UnityEngine;

public class UISkinPanel : MonoBehaviour
{
    public static UISkinPanel Instance;
    bool isInit;
    public UISkinPanel()
    {
        Instance = this;
    }

    public void ShowThisPanel()
    {
        Init();
        gameObject.SetActive(true);
    }

    public void HiddenThis()
    {
        gameObject.SetActive(false);
    }

    void Init()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;
    }

}
