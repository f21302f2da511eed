using UnityEngine;

/// <summary>
/// The mallet in use.
/// </summary>
public class MalletManagerFix : MonoBehaviour
{
    public static MalletManagerFix instance;

    public Mallet.MalletType currMalletType = Mallet.MalletType.Normal;

    void Awake()
    {
        instance = this;
    }
}
