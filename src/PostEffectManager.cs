/*
 * Switches between the default camera and the DofObject rig and moves the MainCamera tag to
 * whichever is active. instance holds the last one to wake.
 */
using UnityEngine;

public class PostEffectManager : MonoBehaviour 
{
	public bool isPostProcessEnabled; //Set in inspector
	public GameObject DofObject;

	public Camera DefaultCam;
	
	
	
	public static PostEffectManager instance;
	
	
	public bool useAutoset = true;
	
	public ShaderCameraMatrix shaderMatrix;
	
	void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start()
	{
		
	}
	
	public void SetPostProcess(bool state)
	{
		DofObject.SetActiveRecursively(state);
		DofObject.tag = state?"MainCamera":"Untagged";
		// SetGlobal differs here: SetGlobal(false) turns off the rig, the default camera and the
		// shader matrix together.
		DefaultCam.enabled = !state;
		shaderMatrix.enabled = !state;
		DefaultCam.tag= state?"Untagged":"MainCamera";
	}
	
	public void SetGlobal(bool state)
	{
		DofObject.SetActiveRecursively(state);
		DofObject.tag = state?"MainCamera":"Untagged";
		DefaultCam.enabled = state;
		shaderMatrix.enabled = state;
		DefaultCam.tag= state?"Untagged":"MainCamera";
	}
	
}
