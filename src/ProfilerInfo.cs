using UnityEngine;

public class ProfilerInfo : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	
	
	void OnGUI()
	{
	}
	
}  
