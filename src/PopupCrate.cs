using UnityEngine;

/// <summary>
/// The crate that flies up from the truck when an item is picked up, and bursts open.
/// </summary>
public class PopupCrate : MonoBehaviour
{
    public static PopupCrate instance;

    public ParticleHelper explodeParticles;

    void Awake()
    {
        instance = this;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Explode()
    {
        if (explodeParticles != null)
        {
            explodeParticles.ActivateAndPlay();
        }
        gameObject.SetActive(false);
    }
}
