using UnityEngine;

/// <summary>
/// Post effects of the main camera: its render texture and the material that blits it.
/// </summary>
public class IOSPostEffects : MonoBehaviour
{
    public bool UseIOSPostEffects;
    public RenderTexture cameraRenderTexture;
    public Material cameraBlitMat;
}
