/*
 * Sets the label to "v" plus the app version on Awake and exposes the latest instance statically.
 */
using UnityEngine;

public class VersionNo : MonoBehaviour
{
    static private VersionNo myInstance;

    static public VersionNo GetInstance
    {
        get
        {
            return myInstance;
        }
    }
    void Awake()
    {
        myInstance = this;
        GetComponent<UILabel>().text = "v" + FLU.Platform.getAppVersion();
    }
}
