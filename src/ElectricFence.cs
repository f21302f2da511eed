using UnityEngine;

/// <summary>
/// The electric fence around the truck, up while its object is active.
/// </summary>
public class ElectricFence : MonoBehaviour
{
    public static ElectricFence instance;

    public GameObject fence;

    void Awake()
    {
        instance = this;
    }

    public bool IsActive()
    {
        return fence.activeSelf;
    }

    public void EnableSounds(bool enable)
    {
        if (audio != null)
        {
            audio.mute = !enable;
        }
    }
}
