/*
 * Pulses the material's _Glow between cadd and cadd plus multiplier by remapping sin(time) into 0
 * to 1.
 */
using UnityEngine;

public class SetGlowIntensity : MonoBehaviour {
	public float multiplier;
	public float cadd;
	
	public Material mat;
	
	void Update(){
		float t = Mathf.Sin(Time.time);
		t++;
		t/=2;
		float glow = t*multiplier+cadd;
		mat.SetFloat("_Glow", glow);
	}
}
