using UnityEngine;

/// <summary>
/// The boss goblin that carries coins; it keeps the distance run when the round ends.
/// </summary>
public class CoinGoblin : MonoBehaviour
{
    public static CoinGoblin bossInstance;

    [HideInInspector]
    public float distanceAdded;

    void Awake()
    {
        bossInstance = this;
    }

    public void AddDistance()
    {
        distanceAdded += GameController.instance.distance;
    }
}
