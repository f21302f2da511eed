/*
 * Builds the gift shop list. Awake makes one GifItem from the prefab for each GiftShopDataManager
 * entry under the grid, and each item's Init may destroy it when it is sold out.
 */
using UnityEngine;
using System.Collections;

public class UIGiftShop : MonoBehaviour {

    public GameObject GiftItemPrafabs;
    public UIGrid RootParent;
	
	void Awake () 
    {
        for (int i = 0, imax = GiftShopDataManager.Instance.GiftShopList.Count; i < imax;i++ )
        {
             GameObject tempGameObject= Instantiate(GiftItemPrafabs) as GameObject;
             tempGameObject.transform.parent = RootParent.transform;
             tempGameObject.transform.localPosition = Vector3.zero;
             tempGameObject.transform.localScale = Vector3.one;
             // Names start with the list index, so entry 2 is named 2 followed by its icon name.
             tempGameObject.name = i + GiftShopDataManager.Instance.GiftShopList[i].GiftIconName;
             tempGameObject.GetComponent<GifItem>().Init(GiftShopDataManager.Instance.GiftShopList[i]);
        }
		StartCoroutine(WaitNextFrame());
    }

	IEnumerator WaitNextFrame()
	{
		// The grid repositions at the end of the frame, after the items destroyed by Init are
		// gone.
		yield return new WaitForEndOfFrame();
		RootParent.repositionNow = true;
	}
}
