/*
 * Shows the boss selection panel. A centering scroll list picks the boss, and the panel fills in
 * that boss's name, skill text and three drop items. It then starts either a normal boss battle or
 * the ruby-priced one. When the list settles, the centered child's boss type is written into the
 * current battle info and the labels are refreshed. Each start button hides both buttons before
 * loading the boss scene.
 */
using UnityEngine;

public class UIBossSelPanel : MonoBehaviour {
	public UILabel    CurrBossName;
	public UISprite   Item1_spr;
	public UILabel    Item1_num;
	public UISprite   Item2_spr;
	public UILabel    Item2_num;
	public UISprite   Item3_spr;
	public UILabel    Item3_num;
	public UILabel    BossSkillDes;	
	public UICenterOnChild centChild;
	public GameObject lastSelObj;
	public GameObject normalBtn;
	public GameObject supperBtn;
	
	void Awake()
	{
		// Each time the list finishes centering, the centered child becomes the selected boss.
		centChild.onFinished = OnClickBossSelect;
	}
	void OnEnable()
	{
		// Re-centers on the last selected child on each enable, so the list reopens where the
		// player left it.
		centChild.CenterOn(lastSelObj.transform);
	}
	public void ShowThisPanel()
	{
		CurrBossName.text = BossDataManager.Instance.GetBossName();
		BossSkillDes.text = BossDataManager.Instance.GetBossSkillDes();		
		Item1_spr.gameObject.SetActive(false);
		Item2_spr.gameObject.SetActive(false);
		Item3_spr.gameObject.SetActive(false);
			
		var  bossDropItem = BossDataManager.Instance.GetAllBossDropItem();
		// Drop icons stay hidden unless the list holds at least three entries, and only the first
		// three are shown.
		if (null != bossDropItem && bossDropItem.Count >= 3 ) {
			Item1_spr.gameObject.SetActive(true);
			Item1_spr.spriteName = SpriteNameHelper.GetSpriteName(bossDropItem[0].DropItemId);
			Item1_num.text = bossDropItem[0].DropItemNums.ToString();
			Item2_spr.gameObject.SetActive(true);
			Item2_spr.spriteName = SpriteNameHelper.GetSpriteName(bossDropItem[1].DropItemId);
			Item2_num.text = bossDropItem[1].DropItemNums.ToString();
			Item3_spr.gameObject.SetActive(true);
			Item3_spr.spriteName = SpriteNameHelper.GetSpriteName(bossDropItem[2].DropItemId);
			Item3_num.text = bossDropItem[2].DropItemNums.ToString ();
		}
		normalBtn.SetActive(true);
		supperBtn.SetActive(true);
		gameObject.SetActive(true);
	}
	void OnClickBossSelect()
	{
		GameObject centNowObj = centChild.centeredObject;
		lastSelObj = centNowObj;
		// The boss type comes from the child's name, so the names of the list children decide
		// which boss is fought.
		SceneManager.GetInstance.CurrentBattleInfo.bossType = GetBossType(centNowObj);
		ShowThisPanel();
	}
	BossType GetBossType(GameObject go)
	{
		// Digits are tested in order from 1 to 7 and the first match wins. A name containing none
		// of them falls back to the dragon.
		if(go.name.Contains("1"))
			return  BossType.BossBear_Dragon;
		else if(go.name.Contains("2"))
			return BossType.BossBear_Ghost;
		else if(go.name.Contains("3"))
			return BossType.BossBear_Mummy;
		else if(go.name.Contains("4"))
			return BossType.BossBear_Orc;
		else if(go.name.Contains("5"))
			return BossType.BossBear_Skeleton;
		else if(go.name.Contains("6"))
			return BossType.BossBear_Werewolf;
		else if(go.name.Contains("7"))
			return BossType.BossBear_Zombie;
		else
			return BossType.BossBear_Dragon;
	}

	public void OnClickBossStart()
	{
		if(LevelSelectPanel.Instance.XiaoHaoTili()){
			normalBtn.SetActive(false);
			supperBtn.SetActive( false);
			// Stores 0 here, and the paid path below stores 1 under the same key.
			KeychainPrefs.SetInt("SupperBossLevelBattle", 0);
			SceneManager.GetInstance.LoadToScene(SceneType.SceneType_Boss);
		}
	}
	public void OnClickSupperBossStart()
	{
		// Stamina is taken only when the rubies suffice, so a player short of rubies keeps it and
		// sees the no-money panel.
		if(InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Bucks) < 100 || LevelSelectPanel.Instance.XiaoHaoTili()){
			var rubyCounts = InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Bucks);
			if(rubyCounts >= 100){
				normalBtn.SetActive(false);
				supperBtn.SetActive( false);
				InventoryManager.instance.AddItemCount((InventoryManager.ComsumableType)InventoryManager.CurrencyType.Bucks, -100, InventoryManager.TransactionType.BossDoubleDrop);
				KeychainPrefs.SetInt("SupperBossLevelBattle", 1);
				SceneManager.GetInstance.LoadToScene(SceneType.SceneType_Boss);
			}else{
				UINoMoneyPanel.Instance.Show(true);
			}
		}
	}
}
