/*
 * Registers itself as the static Instance in Start and survives scene loads, carrying a Showed
 * flag.
 */
using UnityEngine;

public class SigeAnimation : MonoBehaviour
{
    public static SigeAnimation Instance;
    [HideInInspector]
    public bool Showed;
	void Start () 
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
	}
	
}
