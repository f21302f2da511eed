/*
 * Owns the two shop panels and a static instance through which other code can open them. Opening
 * one shop closes the other if it is open, marks the opened one with beOpen, and pauses time
 * through GameController. Awake hides both shops and wires their callbacks, so a shortage reported
 * by shopJinBi opens shopZuanshi.
 */
using UnityEngine;

public class TopLayer : MonoBehaviour {

	public ShopPanel shopZuanshi;
	public ShopPanel shopJinBi;
	public static TopLayer instance;

	void Awake()
	{
		NGUITools.SetActive (shopJinBi.gameObject, false);
		NGUITools.SetActive (shopZuanshi.gameObject, false);
		shopJinBi.OnNumChange = OnNumChange;
		shopJinBi.OnNotEnough = OnNotEnough;
		shopZuanshi.OnNumChange = OnNumChange;
		instance = this;
	}

	void OnNotEnough() {
		OnClickZuanshi ();
	}

	void OnNumChange (InventoryManager.ComsumableType type)
	{
		int tili = InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Tili);
	}

	public void OnClickZuanshi ()
	{
		if (shopJinBi.beOpen) {
			NGUITools.SetActive (shopJinBi.gameObject, false);
			shopJinBi.beOpen = false;
		}
		shopZuanshi.beOpen = true;
		NGUITools.SetActive (shopZuanshi.gameObject, true);
		GameController.PauseTimeScale ();
	}


	public void OnClickJinBi ()
	{
		if (shopZuanshi.beOpen) {
			NGUITools.SetActive(shopZuanshi.gameObject, false);
			shopZuanshi.beOpen = false;
		}
		shopJinBi.beOpen = true;
		NGUITools.SetActive (shopJinBi.gameObject, true);
		GameController.PauseTimeScale ();
	}

	void Update ()
	{	
	}

	void OnDestroy ()
	{
		// Clears the static reference so it does not point at a destroyed object.
		instance = null;
	}
}
