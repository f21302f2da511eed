/*
 * Shows the pause-screen boss panel. It holds the boss skill text and up to three drop items at
 * their base amounts, with no multiplier applied.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGamePause_BossPanel : MonoBehaviour {

	public GameObject Item1;
	public GameObject Item2;
	public GameObject Item3;
	public UILabel BossSkillDes;

	public void ShowThisPanel()
	{
		BossSkillDes.text = BossDataManager.Instance.GetBossSkillDes ();
		Item1.SetActive (false);
		Item2.SetActive (false);
		Item3.SetActive (false);
		List<BossDrop> bossDrop = BossDataManager.Instance.GetAllBossDropItem ();
		// Each slot shows the drop of its index, so a boss with fewer than three drops leaves the
		// rest hidden.
		if (bossDrop != null && bossDrop.Count <= 3) {
			if (bossDrop.Count > 0) {
				Item1.SetActive (true);
				Item1.transform.FindChild ("Icon").GetComponent <UISprite>().spriteName = SpriteNameHelper.GetSpriteName (bossDrop [0].DropItemId);
				Item1.transform.FindChild ("Text").GetComponent <UILabel>().text = bossDrop[0].DropItemNums.ToString ();
			}
			if (bossDrop.Count > 1) {
				Item2.SetActive (true);
				Item2.transform.FindChild ("Icon").GetComponent <UISprite>().spriteName = SpriteNameHelper.GetSpriteName (bossDrop [1].DropItemId);
				Item2.transform.FindChild ("Text").GetComponent <UILabel>().text = bossDrop[1].DropItemNums.ToString ();
			}
			if (bossDrop.Count > 2) {
				Item3.SetActive (true);
				Item3.transform.FindChild ("Icon").GetComponent <UISprite>().spriteName = SpriteNameHelper.GetSpriteName (bossDrop [2].DropItemId);
				Item3.transform.FindChild ("Text").GetComponent <UILabel>().text = bossDrop[2].DropItemNums.ToString ();
			}
		}
		// The panel is activated whatever the drop list holds. A null list, or one with more than
		// three drops, leaves every slot hidden.
		this.gameObject.SetActive (true);
	}
}
