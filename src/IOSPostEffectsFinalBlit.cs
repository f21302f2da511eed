/*
 * Finds IOSPostEffects on the main camera, or on an object named Main Camera. Before each render,
 * if the effect is enabled, it blits that component's camera texture to the screen.
 */
using UnityEngine;

public class IOSPostEffectsFinalBlit : MonoBehaviour
{
	private IOSPostEffects iOSPostEffects;
	private void Start()
	{
		Camera main = Camera.main;
		if (main)
		{
			iOSPostEffects = main.GetComponent<IOSPostEffects>();
		}
		else
		{
			iOSPostEffects = GameObject.Find("Main Camera").GetComponent<IOSPostEffects>();
		}
	}
	private void OnPreRender()
	{
		if (iOSPostEffects.UseIOSPostEffects)
		{
			Graphics.Blit(iOSPostEffects.cameraRenderTexture, null, iOSPostEffects.cameraBlitMat, 3);
		}
	}
}
