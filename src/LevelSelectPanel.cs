/*
 * Runs the level-select screen: stamina regeneration, the shop panels, the level task popup and
 * scene loading. Stamina timing uses second counts from ConvertDateTimeInt saved under LastTime
 * and NextTime. Awake credits the points earned since the last saved time, and Update then counts
 * down to the deadline held in m_next. XiaoHaoTili spends one point and restarts the countdown
 * when stamina leaves the cap. Starting a normal or endless level goes through XiaoHaoTili first,
 * so no scene loads without stamina.
 */
using UnityEngine;

public class LevelSelectPanel : MonoBehaviour {
	
	public static LevelSelectPanel Instance;
	private GameObject currentSelectObj;
	
	private Vector3 m_touchedPosition;
	
	public RaycastHit lastHit;
	
	private float touchTime;
	
	public GameObject btnEndless;
	public GameObject btnBoss;
    public GameObject objNormalTask;

	public UILabel lblTaskContent;
	public GameObject btnNormalClose;
	public GameObject btnNormalStart;
	
	public GameObject objEndlessPanel;
	public UILabel lblMaxScore;
	public GameObject btnEndlessClose;
	public GameObject btnEndlessStart;
	public GameObject btnTili;	
	
	public UILabel lblTili;
    public UILabel lblOffTime;
	
	public GameObject btnZuanshi;
	public UILabel lblZuanshi;
    public UILabel lblCoins;
	
	public ShopPanel tilishop;
	public ShopPanel coinsshop;
	public ShopPanel zuanShiShop;
    
    public UISprite TaskItemsSprite;
    public UILabel TaskItemNums;
	
	string strLastTime="LastTime";
	string strNextTime="NextTime";
	
	private bool bePanelOpen;
	/// <summary>
	/// Second count of the last credited recovery. remainTime holds the seconds left to the next
	/// point, and m_next holds that moment as an absolute count.
	/// </summary>
	public int currentTili;
	public int lastTime;
	public int remainTime;
	
	private int m_next;
	
	/// <summary>
	/// Multiplied by RecoverTiLiTime to give the recovery interval in the same seconds
	/// ConvertDateTimeInt returns.
	/// </summary>
	private int second = 60;
	
	
	/// <summary>
	/// Set in the constructor, not Awake, so Instance is the last panel constructed.
	/// </summary>
	public LevelSelectPanel()
	{
		Instance = this;
	}
	
	// Use this for initialization
	void Awake () {
		
		int originalTili = InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Tili);
		
		RefreshZuanShi();
		
		// On a first run, both defaults make the elapsed time zero and the countdown a full
		// interval.
		lastTime = KeychainPrefs.GetInt(strLastTime, ConvertDateTimeInt(System.DateTime.Now));
		remainTime = KeychainPrefs.GetInt(strNextTime, second * SYNONIAGameParameters.RecoverTiLiTime);
		
		
		int current = ConvertDateTimeInt(System.DateTime.Now);
		// Example with an interval of 300: 700 seconds since lastTime gives moreMinute 2 and
		// otherseconds 100.
		int moreMinute = (current - lastTime) / (second * SYNONIAGameParameters.RecoverTiLiTime);
		
		int otherseconds = (current - lastTime) % (second * SYNONIAGameParameters.RecoverTiLiTime);
		
		// Only runs when the clock has moved forward since the saved time.
		if((current - lastTime) > 0 )
		{
		
			if(originalTili < SYNONIAGameParameters.MaxTiLi)
			{
				
				// When the whole grant fits under the cap, the leftover seconds come off the
				// countdown: 250 - 100 leaves 150. If the leftover is larger, remainTime goes
				// negative, and the first Update below the cap credits one more point.
				if((originalTili + moreMinute) <= SYNONIAGameParameters.MaxTiLi)
				{
					originalTili = InventoryManager.instance.AddItemCount( InventoryManager.ComsumableType.Tili, moreMinute, InventoryManager.TransactionType.None );
					remainTime = remainTime - otherseconds;				
				}	
				else
				{
				  // Otherwise only enough to reach the cap is added, and the countdown restarts at
				  // a full interval.
				  int moreThanStamina = SYNONIAGameParameters.MaxTiLi - originalTili;	
				  originalTili = InventoryManager.instance.AddItemCount( InventoryManager.ComsumableType.Tili, moreThanStamina, InventoryManager.TransactionType.None );
					remainTime = second * SYNONIAGameParameters.RecoverTiLiTime;
				}
			}
			
			// Moves forward even when stamina is already at the cap, so time spent full is not
			// banked.
			lastTime = ConvertDateTimeInt(System.DateTime.Now);
		}
		
		// Saved so the next Awake measures from these values. ResetRemainTime then turns the
		// relative countdown into the absolute m_next.
		KeychainPrefs.SetInt(strLastTime, lastTime);
		KeychainPrefs.SetInt(strNextTime, remainTime);
		ResetRemainTime();
		
		lblTili.text = originalTili+"/"+SYNONIAGameParameters.MaxTiLi;
		lblOffTime.text = UtilScript.GetTimeformat(remainTime);
		
		// The countdown label is shown only while stamina is below the cap.
		if(originalTili >= SYNONIAGameParameters.MaxTiLi)
		{
			lblOffTime.gameObject.SetActive(false);
		}
		else
		{
			lblOffTime.gameObject.SetActive(true);
		}
		
		UIEventListener.Get(btnEndless).onClick = OnClickEndless;
		UIEventListener.Get(btnBoss).onClick = OnClickBoss;
		
		UIEventListener.Get(btnNormalStart).onClick = OnClickNormalStart;
		UIEventListener.Get(btnNormalClose).onClick = OnClickNormalClose;
		
		UIEventListener.Get(btnEndlessStart).onClick = OnClickEndlessStart;
		UIEventListener.Get(btnEndlessClose).onClick = OnClickEndlessClose;
		
		UIEventListener.Get(btnTili).onClick = OnClickTili;
		UIEventListener.Get(btnZuanshi).onClick = OnClickZuanshi;
		
		
		this.objNormalTask.SetActive(false);
		this.objEndlessPanel.SetActive(false);
		this.tilishop.gameObject.SetActive(false);
		this.zuanShiShop.gameObject.SetActive(false);
		
		// Any shop's count change refreshes the stamina and currency labels. A shortfall in the
		// stamina or coin shop opens the diamond shop through OnNotEnough.
		this.tilishop.OnNumChange = OnNumChange;
		this.coinsshop.OnNumChange = OnNumChange;
		this.zuanShiShop.OnNumChange = OnNumChange;
		this.tilishop.OnNotEnough = OnNotEnough;
		this.coinsshop.OnNotEnough = OnNotEnough;
		this.zuanShiShop.OnNumChange = OnNumChange;
		
		int maxScore = KeychainPrefs.GetInt("bestScore", 0);		
		this.lblMaxScore.text = "" + maxScore;
		
	}
	
	void OnNotEnough()
	{
		this.OnClickZuanshi(null);
	}
	
	void OnNumChange(InventoryManager.ComsumableType type)
	{
		int originalTili = InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Tili);
		lblTili.text = originalTili + "/" + SYNONIAGameParameters.MaxTiLi;
		RefreshZuanShi();
	}
	
	public void RefreshZuanShi()
	{
		this.lblZuanshi.text = InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Bucks).ToString();
        this.lblCoins.text = InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Coins).ToString();
	}
	
	/// <summary>
	/// Closes the stamina shop first, so at most one of the two shops is open; OnClickTili does the
	/// reverse.
	/// </summary>
	void OnClickZuanshi(GameObject go)
	{
		if(this.tilishop.beOpen)
		{
			this.tilishop.gameObject.SetActive(false);
			this.tilishop.beOpen = false;
		}
		
		this.zuanShiShop.beOpen = true;
		this.zuanShiShop.gameObject.SetActive(true);
		
	}
	
	void OnClickTili(GameObject go)
	{
		if(this.zuanShiShop.beOpen)
		{
			this.zuanShiShop.gameObject.SetActive(false);
			this.zuanShiShop.beOpen = false;
		}
		
		this.tilishop.beOpen = true;
		this.tilishop.gameObject.SetActive(true);
		
	}
	
	void ResetRemainTime()
	{
		// Absolute second count at which the next point is due. Update derives remainTime from it
		// every frame.
		m_next = ConvertDateTimeInt(System.DateTime.Now) + remainTime;
	}
	
	/// <summary>
	/// Spends one stamina point and returns true. With none left it shows a message and returns
	/// false, and callers then skip loading the scene.
	/// </summary>
	public bool XiaoHaoTili()
	{
		int CurrentTili = InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Tili);
		if(CurrentTili > 0)
		{
			
			int remainTili = InventoryManager.instance.AddItemCount( InventoryManager.ComsumableType.Tili, -1, InventoryManager.TransactionType.EarnedLevel );
			
			// Only a spend from a full bar (for a cap of 5, going 5 to 4) starts a new countdown
			// from now. Spends below that leave the running countdown alone.
			if(remainTili == SYNONIAGameParameters.MaxTiLi - 1)
			{
				lastTime = ConvertDateTimeInt(System.DateTime.Now);
				remainTime = second * SYNONIAGameParameters.RecoverTiLiTime;
				
				KeychainPrefs.SetInt(strLastTime, lastTime);
				KeychainPrefs.SetInt(strNextTime, remainTime);
				
				ResetRemainTime();
			}
			lblTili.text = remainTili + "/" + SYNONIAGameParameters.MaxTiLi;
			return true;
		}
		else
		{
			CommonMessage.ShowMessage("体力不足");
			return false;
		}
		
	}
	
	void OnClickEndlessClose(GameObject go)
	{
		this.objEndlessPanel.SetActive(false);
	}
	
	void OnClickEndlessStart(GameObject go)
	{		
		if(XiaoHaoTili())
		{
			Singleton<SceneManager>.GetInstance.LoadToScene( SceneType.SceneType_Endless );
		}
	}
	
	void OnClickNormalClose(GameObject go)
	{
		this.objNormalTask.SetActive(false);
	}
	
	void OnClickNormalStart(GameObject go)
	{
		if(XiaoHaoTili())
		{
			// The start button is hidden once the spend succeeds; LevelSelect(int, int,
			// LevelSceneType) shows it again.
			btnNormalStart.SetActive(false);
            // For level index 9, the boss type is taken from the Target of the first task's
            // DestroyedEnemyMission.
            if (Singleton<SceneManager>.GetInstance.CurrentBattleInfo.levelId == 9)
            {
                int gateId = Singleton<SceneManager>.GetInstance.CurrentBattleInfo.gateId;
                int levelId = Singleton<SceneManager>.GetInstance.CurrentBattleInfo.levelId;

                LevelTask levelTask = Singleton<LevelTaskHolder>.GetInstance.GetTaskByGateAndLevel(gateId, levelId);
                Singleton<SceneManager>.GetInstance.CurrentBattleInfo.bossType =
                    (BossType)(levelTask.tasks[0].GetComponent<DestroyedEnemyMission>().Target);
            }
			Singleton<LevelTaskHolder>.GetInstance.CurrChoseMapChapterIndex = Singleton<SceneManager>.GetInstance.CurrentBattleInfo.gateId;
			Singleton<SceneManager>.GetInstance.LoadToScene( SceneType.SceneType_NormalLevel );
		}
	}
	
	void OnClickBoss(GameObject go)
	{
		// Endless and boss choices both record gate 0 and level 0 in the battle info.
		Singleton<SceneManager>.GetInstance.CurrentBattleInfo = new BattleSceneInfo( LevelSceneType.LevelScene_Boss, 0, 0 );
	}
	
	void OnClickEndless(GameObject go)
	{
		Singleton<SceneManager>.GetInstance.CurrentBattleInfo = new BattleSceneInfo( LevelSceneType.LevelScene_Endless, 0, 0 );
		this.objEndlessPanel.SetActive(true);
	}

	// Use this for initialization
	void Start () {
		
		// Hides the loading screen, if one exists, once this panel starts.
		if(Singleton<LoadingScript>.GetInstance != null)
		{
			Singleton<LoadingScript>.GetInstance.Display(false);
		}
		
		
		
	}
	
	void  UpdateTimeText()
	{
		lblOffTime.text = UtilScript.GetTimeformat(remainTime);
	}
	
	// Update is called once per frame
	void Update () {
		
		int originalTili = InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Tili);
		
		if(originalTili < SYNONIAGameParameters.MaxTiLi)
		{
			// Recomputed from m_next every frame, so time passing while the screen is open counts
			// down without any stored tick.
			remainTime = this.m_next - ConvertDateTimeInt(System.DateTime.Now);
			
			// Grants one point per elapsed interval while this screen is open, and saves the time of
			// the grant so the next Awake counts from it.
			if( remainTime <= 0)
			{
				lastTime = ConvertDateTimeInt(System.DateTime.Now);
				remainTime = second * SYNONIAGameParameters.RecoverTiLiTime;
				int t = InventoryManager.instance.AddItemCount( InventoryManager.ComsumableType.Tili, 1, InventoryManager.TransactionType.None );
				
				lblTili.text = t.ToString() + "/" + SYNONIAGameParameters.MaxTiLi;
				KeychainPrefs.SetInt(strLastTime, lastTime);
				KeychainPrefs.SetInt(strNextTime, remainTime);
			
				ResetRemainTime();
			}
			
			this.UpdateTimeText();
			lblOffTime.gameObject.SetActive(true);
		}
		else
		{
			lblOffTime.gameObject.SetActive(false);
		}
		
		// While S is held, each frame spends a point through the same path as a level start.
		if(Input.GetKey(KeyCode.S))
		{
			XiaoHaoTili();
		}
			
	}
	
	void LevelSelect(GameObject go)
	{
		// Does nothing when the clicked object has no LevelItem.
		LevelItem item = go.GetComponent<LevelItem>();
		
		if(item != null)
		{
			int gateId = item.gateIndex;
			
			int levelId = item.levelIndex;
			
			LevelTask task= Singleton<LevelTaskHolder>.GetInstance.GetTaskByGateAndLevel(gateId, levelId);
			
			lblTaskContent.text = task.levelTaskDes;
						
			Singleton<SceneManager>.GetInstance.CurrentBattleInfo = new BattleSceneInfo( item.sceneType, item.gateIndex, item.levelIndex );
			
			this.objNormalTask.SetActive(true);
		}
	}
	
	public void LevelSelect(int gateId, int levelId, LevelSceneType sceneType)
	{
		
		// Does nothing when no task exists for the gate and level. The drop-item preview appears
		// only for levels whose state is Open.
		LevelTask task= Singleton<LevelTaskHolder>.GetInstance.GetTaskByGateAndLevel(gateId, levelId);
        if (null != task)
        {
            if (Singleton<LevelTaskHolder>.GetInstance.GetLevelState(gateId, levelId) == LevelState.Open)
            {
                this.TaskItemsSprite.spriteName = SpriteNameHelper.GetSpriteName((int)task.DropItemType);
                this.TaskItemNums.text = task.DropItemNums.ToString();
                this.TaskItemsSprite.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                this.TaskItemsSprite.transform.parent.gameObject.SetActive(false);
            }


			
            lblTaskContent.text = task.levelTaskDes;

            Singleton<SceneManager>.GetInstance.CurrentBattleInfo = new BattleSceneInfo(sceneType, gateId, levelId);

            this.objNormalTask.SetActive(true);
			
			this.btnNormalStart.SetActive(true);
        }
	}
	
	/// <summary>
	/// Levels run 0 to 9 within a gate. Gate 2 level 9 gives {3, 0}, and gate 9 level 9 gives {-1,
	/// -1}, meaning there is no next level.
	/// </summary>
	public int[] GetNextGateIdAndLevelId()
	{
		int nextGateId = Singleton<SceneManager>.GetInstance.CurrentBattleInfo.gateId;
		int nextLevelId = Singleton<SceneManager>.GetInstance.CurrentBattleInfo.levelId + 1;
		if(nextLevelId > 9)
		{
			//goto nextgate
			nextGateId++;
			
			if(nextGateId > 9)
			{
				return new int[2]{-1, -1};
			}
			else
			{
				nextLevelId = 0;
			}
		}
		
		return new int[2]{nextGateId, nextLevelId};
	}
	
	
	/// <summary>
	/// Counts seconds from the 1970 epoch converted to local time, so with DateTime.Now it behaves
	/// as a Unix timestamp. Fractions are dropped by the int cast.
	/// </summary>
	public static int ConvertDateTimeInt(System.DateTime time)  
    {  
        System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (int)(time - startTime).TotalSeconds;  
    }  
}
