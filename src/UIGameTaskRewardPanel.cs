/*
 * Drives the level result panel. A win or a loss sets the title sprite, the reward slot and which
 * buttons show. The buttons replay or start a level, skip a level for currency, or preview the
 * next level's task. State passes through the SceneManager singleton: a win with a later level
 * writes that level into CurrentBattleInfo, so the load and preview buttons then act on it. A loss
 * leaves CurrentBattleInfo on the level just played.
 */
using UnityEngine;

public class UIGameTaskRewardPanel : MonoBehaviour 
{
	public GameObject DropObject;
	public UISprite iconSprite;
	public UILabel numsLabel;
	public UILabel lblTaskContent;
	
	// 战斗成功的按钮组
	public GameObject WinObj;
	public UIButton showNextInfoButton;
	public UIButton nextLevelButton;



	private void Awake()
	{
		// Events are hooked up only when nextLevelButton is assigned, and the other three buttons
		// must then be assigned too.
		if(nextLevelButton!=null)
		{
			EventDelegate.Add(nextLevelButton.onClick,LoadScenes);
			EventDelegate.Add(showNextInfoButton.onClick, ShwoNextlevelDropInfo);

			EventDelegate.Add(skipThisLevelButton.onClick, SkipThisLevel);
			// The refresh and next-level buttons both run LoadScenes. They differ only in which
			// level CurrentBattleInfo names when clicked.
			EventDelegate.Add(RefarshLevelButton.onClick, LoadScenes);
		}
	}

	/// <summary>
	/// Shows the reward slot only for a level whose state is Open; any other state hides it.
	/// </summary>
	public void ShowDropItems(int ItemId, int ItemNums, LevelState thatLevelState)
	{
		if(thatLevelState == LevelState.Open)
		{
			iconSprite.spriteName = SpriteNameHelper.GetSpriteName(ItemId);
			numsLabel.text = ItemNums.ToString();
			DropObject.SetActive(true);
		}
		else
		{
			DropObject.SetActive(false);
		}
	}


	// 战斗获胜时 调用
	public void ShowTaskPanelOnSucess(int ItemId, int ItemNums, bool showDropItem)
	{
		// 奖励物品
		if (showDropItem) 
		{
			iconSprite.spriteName = SpriteNameHelper.GetSpriteName (ItemId);
			numsLabel.text = ItemNums.ToString ();
			DropObject.SetActive (true);
		}
		else
		{
			DropObject.SetActive (false);
		}
		
		// 初始化背景图 标题图
		TitleSprite.spriteName = "win_title";
		// 下一关、下一关提示
		skipThisLevelButton.gameObject.SetActive (false);
		int[] nextLevelId = LevelSelectPanel.Instance.GetNextGateIdAndLevelId(); // 获取下关的id
		if(nextLevelId[0]==-1 && nextLevelId[1]==-1) // 没有下一关了
		{
			nextLevelButton.gameObject.SetActive(false); // 进入下一关按钮
			showNextInfoButton.gameObject.SetActive (false); // 下一关提示
		}
		else
		{
			// When a next level exists, the win view shows only the preview button.
			// nextLevelButton appears once LevelSelect runs from that preview.
			nextLevelButton.gameObject.SetActive (false);
			showNextInfoButton.gameObject.SetActive (true);
			// 刷新SceneManager中的下一个关卡
			Singleton<SceneManager>.GetInstance.CurrentBattleInfo = new BattleSceneInfo(Singleton<SceneManager>.GetInstance.GetSceneTypeByMapIndex(nextLevelId[0]), nextLevelId[0], nextLevelId[1]);
		}
		
		// 激活
		WinObj.SetActive (true);
		FailObj.SetActive (false);
	}

	// 战斗失败
	public void ShowTaskPanelOnFail(int ItemId, int ItemNums, bool showDropItem)
	{
		if (showDropItem) 
		{
			iconSprite.spriteName = SpriteNameHelper.GetSpriteName (ItemId);
			numsLabel.text = ItemNums.ToString ();
			DropObject.SetActive (true);
		}
		else
		{
			DropObject.SetActive (false);
		}
		
		// 修改提示图片
		TitleSprite.spriteName="shibaibiao";
		// 修改显示的按钮
		nextLevelButton.gameObject.SetActive (true);
		showNextInfoButton.gameObject.SetActive (false);
		skipThisLevelButton.gameObject.SetActive (true);
		// 激活
		WinObj.SetActive (false);
		FailObj.SetActive (true);
	}



	public void SkipThisLevel()
	{
		// Skipping costs 100 Bucks, deducted by adding -100. With fewer Bucks the no-money panel
		// opens and nothing else changes.
		if(InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Bucks)>= 100)
		{
			InventoryManager.instance.AddItemCount((InventoryManager.ComsumableType)InventoryManager.CurrencyType.Bucks,-100,InventoryManager.TransactionType.SkipLevel);
			
			int currGateId = Singleton<SceneManager>.GetInstance.CurrentBattleInfo.gateId;
			int currLevelId = Singleton<SceneManager>.GetInstance.CurrentBattleInfo.levelId;
			// Despite its name, nextLevelId holds the current gate and level. The state read and
			// the Success write below therefore apply to the level being skipped.
			int[] nextLevelId = {currGateId, currLevelId};
			LevelTask thatTask = Singleton<LevelTaskHolder>.GetInstance.GetTaskByGateAndLevel(currGateId, currLevelId);
			bool toDropItem = false;
			LevelState thatLevelState = Singleton<LevelTaskHolder>.GetInstance.GetLevelState(nextLevelId[0], nextLevelId[1]); // 获得本关的状态
			// The task reward is granted only while this level is still Open, so a level in any
			// other state gives nothing back for the cost.
			if (thatLevelState == LevelState.Open && thatTask!=null) // 如果这关是解锁状态， 就应该掉落物品
			{
				toDropItem = true;
				InventoryManager.instance.AddItemCount (thatTask.DropItemType, thatTask.DropItemNums, InventoryManager.TransactionType.Task);
			}
			// 刷新 当前关卡 的状态 和下一关卡的状态
			Singleton<LevelTaskHolder>.GetInstance.SetLevelState (nextLevelId [0], nextLevelId [1], LevelState.Success);
			
			// Looks up the next level after this one is marked Success, and opens it when a later
			// level exists.
			int[] nextId = LevelSelectPanel.Instance.GetNextGateIdAndLevelId ();
			// 最后一关？
			if (nextId [0] != -1 && nextId [1] != -1) {
				Singleton<LevelTaskHolder>.GetInstance.SetLevelState (nextId [0], nextId [1], LevelState.Open);
			}
			//	显示奖励界面
			ShowTaskPanelOnSucess(thatTask != null ? (int)thatTask.DropItemType : 0, thatTask != null ? thatTask.DropItemNums : 0, toDropItem); // 关卡解锁时 且激活下关卡
			// Set after the win view so that it replaces the win_title sprite.
			TitleSprite.spriteName = "renwu";
			CommonMessage.ShowMessage("挑战成功！奖励已发放");
		}
		else
		{
			UINoMoneyPanel.Instance.Show(true);
		}
	}

	private void LoadScenes()
	{
			// Nothing happens unless XiaoHaoTili returns true.
			if( Singleton<SceneManager>.GetInstance.XiaoHaoTili())
			{
				Singleton<LevelTaskHolder>.GetInstance.CurrChoseMapChapterIndex = Singleton<SceneManager>.GetInstance.CurrentBattleInfo.gateId ;
				GameController.ResetTimeScale();
				MissionManager.Singleton.SaveActiveMissionsProgress();
				// Mission progress is saved, and the KeychainPrefs batch is ended and flushed,
				// before the scene changes.
				KeychainPrefs.ExitBatchMode();
				KeychainPrefs.Save();
				// For level 9, the boss type comes from the Target of the DestroyedEnemyMission on
				// the level task's first entry. This needs a task for that level whose first entry
				// carries that component.
				if (Singleton<SceneManager>.GetInstance.CurrentBattleInfo.levelId == 9) 
				{
					int thisGateId = Singleton<SceneManager>.GetInstance.CurrentBattleInfo.gateId ;
					int thisLevelId = Singleton<SceneManager>.GetInstance.CurrentBattleInfo.levelId ;
					LevelTask thatLevelTask = Singleton<LevelTaskHolder>.GetInstance.GetTaskByGateAndLevel(thisGateId,thisLevelId);
					Singleton<SceneManager>.GetInstance.CurrentBattleInfo.bossType = (BossType)thatLevelTask.tasks[0].GetComponent <DestroyedEnemyMission>().Target;
				}
				Singleton<SceneManager>.GetInstance.LoadToScene(SceneType.SceneType_NormalLevel);
			}
	}


	// 关卡未解锁时候， 点弹出下一关的提示的操作
	public void ShwoNextlevelDropInfo()
	{
		// Previews the level named in CurrentBattleInfo; after a win with a later level, that is
		// already the next level.
		BattleSceneInfo thisBSInfo = Singleton<SceneManager>.GetInstance.CurrentBattleInfo;
		LevelSelect(thisBSInfo.gateId, thisBSInfo.levelId, Singleton<SceneManager>.GetInstance.GetSceneTypeByMapIndex(thisBSInfo.gateId));
	}

	private void LevelSelect(int gateId, int levelId, LevelSceneType sceneType)
	{
		// Finds a Background child of the parent by name, so the hierarchy must contain one.
		transform.parent.FindChild ("Background").GetComponent <UISprite> ().spriteName="renwu";
		lblTaskContent.gameObject.SetActive (true);
		nextLevelButton.gameObject.SetActive (true);
		showNextInfoButton.gameObject.SetActive (false);
		
		LevelTask thatTask = Singleton<LevelTaskHolder>.GetInstance.GetTaskByGateAndLevel (gateId, levelId);
		
		if (thatTask != null) 
		{
			lblTaskContent.text = thatTask.levelTaskDes;
			// 获得本关的状态
			LevelState thatLevelState = Singleton<LevelTaskHolder>.GetInstance.GetLevelState (gateId, levelId);
			if (thatLevelState == LevelState.Open) // 如果这关是解锁状态， 就应该掉落物品
			{
				iconSprite.spriteName = SpriteNameHelper.GetSpriteName ((int)thatTask.DropItemType);
				numsLabel.text = thatTask.DropItemNums.ToString ();
				DropObject.SetActive (true);
			}
			else
			{
				DropObject.SetActive (false);
			}
		}
		else
		{
			// With no task, the description is cleared and no reward is shown.
			lblTaskContent.text = string.Empty;
			DropObject.SetActive (false);
		}	
	}




	/// <summary>
	/// Runs the same save steps as LoadScenes, but returns to level select without the XiaoHaoTili
	/// check.
	/// </summary>
	public void ReturnScenesSelect()
	{
		GameController.ResetTimeScale();
		
		MissionManager.Singleton.SaveActiveMissionsProgress();
		KeychainPrefs.ExitBatchMode();
		KeychainPrefs.Save();
		Singleton<SceneManager>.GetInstance.LoadToScene(SceneType.SceneType_LevelSelect);
	}





	public UISprite TitleSprite;

	public GameObject FailObj;
	public UIButton RefarshLevelButton;
	public UIButton skipThisLevelButton;
}
