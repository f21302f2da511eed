/*
 * One day slot of the login reward panel. Setting ItemNums or ItemType also updates the label or
 * the icon. IsCurrDay, set before the slot is enabled, chooses how the tick shows.
 */
using UnityEngine;

public class UITask_Day : MonoBehaviour {
	public UILabel itemNums_label;
	public UISprite itemIcon;
	public GameObject TickObj;
	private int itemNums;
	private int myType;
	[HideInInspector]
	public int IsCurrDay=-1;
	public int ItemNums {

		set { 
		itemNums_label.text = value.ToString();
		itemNums = value;
		}
		get {
			return itemNums; 
		}
	}
	public int ItemType {

		set { 
			myType=value;
			itemIcon.spriteName = SpriteNameHelper.GetSpriteName(value);
		}
		get {
			return myType; 
		}
	}
	void OnEnable ()
	{
		// 0 hides the tick, 1 shows it scaled to 0.78, and 2 shows it with its TweenScale running.
		// The default -1 changes nothing.
		if (IsCurrDay == 0) {
			TickObj.SetActive (false);
		} else if (IsCurrDay == 1) {
			TickObj.SetActive (true);
			TickObj.transform.localScale = new Vector3 (0.78f, 0.78f, 1.00f);
		} else if (IsCurrDay == 2) {
			TickObj.SetActive (true);
			TickObj.GetComponent <TweenScale>().enabled=true;
		}
	}
}
