using UnityEngine;

/// <summary>
/// The oil barrel weapon: while active, its slick lies behind the truck.
/// </summary>
public class OilBarrel : MonoBehaviour
{
    public static OilBarrel instance;

    public GameObject slick;

    void Awake()
    {
        instance = this;
    }

    public bool IsActive()
    {
        return slick.activeSelf;
    }

    public void Activate()
    {
        slick.SetActive(true);
    }
}
