/*
 * Fills and shows the boss end-of-battle panel. All three item slots are hidden first, and the
 * title text is set for a win or a loss. A loss shows the panel with no rewards. A win reads the
 * boss drops and shows them with amounts doubled when the stored SupperBossLevelBattle flag is 1.
 * It then passes the same list to BossDataManager to be added to the inventory.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGameOver_BossPanel : MonoBehaviour 
{
	public GameObject Item1;
	public GameObject Item2;
	public GameObject Item3;
	public GameObject textObj;

	public void ShowThisPanel(bool win)
	{
		Item1.SetActive (false);
		Item2.SetActive (false);
		Item3.SetActive (false);
		if (win) {
			textObj.GetComponent <UILabel>().text = "BOSS掉落奖励：";
		} else {
			textObj.GetComponent <UILabel>().text = "挑战BOSS失败!";
		}

		// The panel is activated before the early return, so a loss still shows it, with its slots
		// empty.
		this.gameObject.SetActive (true);
		if(!win)return;
		List<BossDrop> thisBossDrop = BossDataManager.Instance.GetBossDropItem ();
		int multiple = 1;
		// The multiplier only scales the numbers shown here. This method does not change the list
		// that is sent on at the end.
		if(KeychainPrefs.GetInt("SupperBossLevelBattle",0)==1)
		{
			multiple = 2;
		}
		// The slot layout depends on the count. One drop uses slot 1, two drops use slots 2 and 3,
		// and three drops fill all slots. For example, two drops of 5 in a super battle show 10
		// and 10 in slots 2 and 3. Any other count shows no slots, but the drops are still sent
		// on.
		if (thisBossDrop.Count == 1) {
			Item1.SetActive(true);
			Item1.transform.FindChild ("Icon").GetComponent <UISprite>().spriteName = SpriteNameHelper.GetSpriteName(thisBossDrop[0].DropItemId);
			Item1.transform.FindChild("Text").GetComponent <UILabel>().text = (thisBossDrop[0].DropItemNums*multiple).ToString();
		} else if (thisBossDrop.Count == 2) {
			Item2.SetActive(true);
			Item2.transform.FindChild ("Icon").GetComponent <UISprite>().spriteName =  SpriteNameHelper.GetSpriteName(thisBossDrop[0].DropItemId);
			Item2.transform.FindChild("Text").GetComponent <UILabel>().text = (thisBossDrop[0].DropItemNums*multiple).ToString();
			Item3.SetActive(true);
			Item3.transform.FindChild ("Icon").GetComponent <UISprite>().spriteName =  SpriteNameHelper.GetSpriteName(thisBossDrop[1].DropItemId);
			Item3.transform.FindChild("Text").GetComponent <UILabel>().text = (thisBossDrop[1].DropItemNums*multiple).ToString();
		} else if (thisBossDrop.Count == 3) {
			Item1.SetActive(true);
			Item1.transform.FindChild ("Icon").GetComponent <UISprite>().spriteName =  SpriteNameHelper.GetSpriteName(thisBossDrop[0].DropItemId);
			Item1.transform.FindChild("Text").GetComponent <UILabel>().text = (thisBossDrop[0].DropItemNums*multiple).ToString();
			Item2.SetActive(true);
			Item2.transform.FindChild ("Icon").GetComponent <UISprite>().spriteName =  SpriteNameHelper.GetSpriteName(thisBossDrop[1].DropItemId);
			Item2.transform.FindChild("Text").GetComponent <UILabel>().text = (thisBossDrop[1].DropItemNums*multiple).ToString();
			Item3.SetActive(true);
			Item3.transform.FindChild ("Icon").GetComponent <UISprite>().spriteName =  SpriteNameHelper.GetSpriteName(thisBossDrop[2].DropItemId);
			Item3.transform.FindChild("Text").GetComponent <UILabel>().text = (thisBossDrop[2].DropItemNums*multiple).ToString();
		}
		BossDataManager.Instance.SendBossDropItemToInventory (thisBossDrop);
	}
}
