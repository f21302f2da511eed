/*
 * On click, sets activeObj active or inactive according to IsState.
 */
using UnityEngine;

//激活某对象
public class UIActive : MonoBehaviour {
	public GameObject activeObj;
	public bool IsState;
	void OnClick ()
	{
		activeObj.SetActive (IsState);
	}
}
