/*
 * Only holds a GameObject and a material list; no behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSelectRes : MonoBehaviour {
	
	public GameObject wordRes;
	
	public List<Material> lstMaterial;
}
