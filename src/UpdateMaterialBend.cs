/*
 * Each frame, copies TurningManager's curve strength into the renderer's _XBend and _YBend
 * according to type. Type 1 bends X only, types 2 and 3 bend Y only, and types above 3 bend both.
 * Any other type leaves the material unchanged.
 */
using UnityEngine;

public class UpdateMaterialBend : MonoBehaviour {
	
	void Update () {
		if(TurningManager.type ==  1){
			gameObject.GetComponent<Renderer>().material.SetFloat("_XBend", TurningManager.cStr);
			gameObject.GetComponent<Renderer>().material.SetFloat("_YBend", 0);
		}
		
		else if(TurningManager.type == 2 || TurningManager.type == 3){
			gameObject.GetComponent<Renderer>().material.SetFloat("_XBend", 0);
			gameObject.GetComponent<Renderer>().material.SetFloat("_YBend", TurningManager.cStr);
		}
		
		else if(TurningManager.type > 3){
			gameObject.GetComponent<Renderer>().material.SetFloat("_XBend", TurningManager.cStr);
			gameObject.GetComponent<Renderer>().material.SetFloat("_YBend", TurningManager.cStr);
		}
	}
}
