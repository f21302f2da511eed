/*
 * Serves as the scope for MalletType, the mallet kinds MalletManagerFix records.
 */
using UnityEngine;

public class Mallet : MonoBehaviour
{
    public enum MalletType
    {
        Normal,
        Big
    }
}
