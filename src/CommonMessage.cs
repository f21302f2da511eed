using System.Collections;
using UnityEngine;

/// <summary>
/// A one-line message over every screen, shown for a few seconds.
/// </summary>
public class CommonMessage : MonoBehaviour
{
    private const float SHOW_SECONDS = 2f;
    private static CommonMessage instance;

    public UILabel messageLabel;

    void Awake()
    {
        instance = this;
    }

    public static void ShowMessage(string message)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("CommonMessage");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<CommonMessage>();
            instance.messageLabel = go.AddComponent<UILabel>();
        }
        instance.gameObject.SetActive(true);
        instance.messageLabel.text = message;
        instance.StopCoroutine("HideLater");
        instance.StartCoroutine("HideLater");
    }

    IEnumerator HideLater()
    {
        // Real time, so the message also goes while the game is paused.
        float hideAt = Time.realtimeSinceStartup + SHOW_SECONDS;
        while (Time.realtimeSinceStartup < hideAt)
        {
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
