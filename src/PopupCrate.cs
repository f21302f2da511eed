using UnityEngine;

/// <summary>
/// The crate that flies up from the truck when an item is picked up, and bursts open; hidden until
/// a crate drops.
/// </summary>
public class PopupCrate : MonoBehaviour
{
    public static PopupCrate instance;

    public ParticleHelper explodeParticles;

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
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
