/*
 * Each frame compares the label's relative width with a stored length.
 */
using UnityEngine;

public class GrowLblBg : MonoBehaviour {
	
	public UILabel label;
	float prevLength;
	
	void Awake () {
	}
	
	void Update () {
		if(label.relativeSize.x != prevLength && string.IsNullOrEmpty(label.text))
		{
		}
	}
}
