using UnityEngine;

/// <summary>
/// A pooled 3D weapon. Its fuse burns while it is shown.
/// </summary>
public class Grenade : MonoBehaviour
{
    public struct ExplosionInfo
    {
        public float x;
        public float z;
        public float power;
    }

    public GrenadeManager.GrenadeType grenadeType;
    public bool alreadyCollected = true;
    public ParticleSystem fuseParticles;

    public void StartFuse()
    {
        if (fuseParticles != null)
        {
            fuseParticles.Play();
        }
    }

    public void StopFuse()
    {
        if (fuseParticles != null)
        {
            fuseParticles.Stop();
        }
    }
}
