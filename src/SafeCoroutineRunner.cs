/*
 * Keeps one instance alive across scene loads and destroys later copies. It logs an error if
 * disabled while playing outside a level load.
 */
using UnityEngine;

public class SafeCoroutineRunner : MonoBehaviour
{
	
	public static SafeCoroutineRunner instance;
	
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	void OnDisable()
	{
		if(Application.isPlaying && !Application.isLoadingLevel)
		{
		
			UtilScript.LogError("SafeCoroutineRunner has been disabled!! This is bad news!!!");
		}
	}
}
