/*
 * Runs a seven-day login reward. Awake hides the panel, loads the reward table from a JSON
 * resource, and compares the last claim time in KeychainPrefs with the current clock. If the last
 * claim falls on an earlier date and the stored loop count is below the table's limit, UIInit
 * grants today's reward at once. It records the claim and the next day, marks each day slot, and
 * waits for the SigeAnimationPanel to finish before showing the panel. Otherwise the panel stays
 * hidden.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;
using System;

public class UILoginTaskPanel : MonoBehaviour {
	public static UILoginTaskPanel Instance;
	List<TaskClass> LoginTask = new List<TaskClass>();
	private bool DataInit;
	public List<UITask_Day> taskDay = new List<UITask_Day>();
	public GameObject UILoginTaskObject;
	public SigeAnimationPanel SigeInstance;
	#region 
	
	public bool DataInitFag;
	#endregion
	private long ServerTicks;
	private int CurrDays;
	private int Loops=1;

	/// <summary>
	/// Sets Instance in the constructor, so it is set before Awake runs.
	/// </summary>
	public UILoginTaskPanel()
	{
		Instance = this;
	}

	void Awake (){
		UILoginTaskObject.SetActive (false);
		GetNetTime_Local ();
	}

	/// <summary>
	/// Returns the local clock's ticks.
	/// </summary>
	private long GetServerTicks()
	{
		return DateTime.Now.Ticks;
	}
	/// <summary>
	/// Coroutine variant of the same check. It runs only after a web request returns a nonzero
	/// number after the first '='; offline it waits one second and ends. The fetched value is only
	/// tested for zero, and the date comparison still uses GetServerTicks.
	/// </summary>
	private IEnumerator GetNetTime() {  
		if (Application.internetReachability==NetworkReachability.NotReachable) {
			yield return new WaitForSeconds(1);
		}else{

			WWW www = new WWW("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1");  
			yield return www ;

			if (www.error == null ) {  
				if(www.text.Contains("=")){
					string[] splits = www.text.Split('=') ;
					string time = splits[1] ;
					
					try {

						ServerTicks = Convert.ToInt64(time);
						if(ServerTicks==0){
							UILoginTaskObject.SetActive (false);
							yield break;
						}else{
							DataInitFunc ();
							DateTime serverSpan = new DateTime(GetServerTicks());
							long lastGetRewardTime=0;
							string lastTime = KeychainPrefs.GetString("lastGetLoginRewardTime");
							if(!string.IsNullOrEmpty(lastTime))
							{
								lastGetRewardTime=Convert.ToInt64(lastTime);
							}
							DateTime lastRewardSpan=new DateTime(lastGetRewardTime);
							Debug.Log("上次领取时间为"+lastRewardSpan);
							int temploops = KeychainPrefs.GetInt("lastGetLoginRewardDayLoop");
							if(lastRewardSpan<serverSpan&&lastRewardSpan.Date!=serverSpan.Date&&temploops<LoginTask[0].Loops){
								int totalDays = PlayerPrefs.GetInt ("lastGetLoginRewardDay");
								if(totalDays>0){
									CurrDays=totalDays;
								}else{
									CurrDays = 1;
								}
								UIInit ();
							}else{
								UILoginTaskObject.SetActive (false);
							}

						}
						
					} catch (Exception ex) {
						Debug.Log(ex.Message);
					}
					
				}
			}
		} 
	}  
	public void GetNetTime_Local() {  
		{
			
			
			// Any exception, such as a malformed stored time or an empty table, is swallowed,
			// leaving the panel as Awake set it.
			try {

			
						DataInitFunc ();
						DateTime serverSpan = new DateTime(GetServerTicks());
						long lastGetRewardTime=0;
						string lastTime = KeychainPrefs.GetString("lastGetLoginRewardTime");
						if(!string.IsNullOrEmpty(lastTime))
						{
							lastGetRewardTime=Convert.ToInt64(lastTime);
						}
						DateTime lastRewardSpan=new DateTime(lastGetRewardTime);
						Debug.Log("上次领取时间为"+lastRewardSpan);
						int temploops = KeychainPrefs.GetInt("lastGetLoginRewardDayLoop");
						// A claim is due when the last claim is earlier, on a different date, and
						// the stored loop count is below the first entry's Loops. With no stored
						// time the last claim is tick 0, so the time tests pass.
						if(lastRewardSpan<serverSpan&&lastRewardSpan.Date!=serverSpan.Date&&temploops<LoginTask[0].Loops){
							// A stored day of 0 or less starts the cycle at day 1.
							int totalDays = PlayerPrefs.GetInt ("lastGetLoginRewardDay");
							if(totalDays>0){
								CurrDays=totalDays;
							}else{
								CurrDays = 1;
							}
							UIInit ();
						}else{
							UILoginTaskObject.SetActive (false);
						}

				
			} catch (Exception) {
			}
			
		}
	}  
	void DataInitFunc(){
		if (!DataInit) {
			DataInit=true;
			
			// DataInit keeps the load to once per component. Entry 0 of the JSON array is skipped,
			// and entries from index 1 become TaskClass objects.
			TextAsset contextAsset = Resources.Load("txt/Receive") as TextAsset;
			List<object> myList = Json.Deserialize (contextAsset.text) as List<object>;
			if (myList != null) {
				for (int i = 1; i < myList.Count; i++) {
					TaskClass tempClass = new TaskClass(myList[i]);
					LoginTask.Add(tempClass);
				}
			}
		}
	
	}
	void UIInit ()
	{
		// Only a table of exactly seven entries is used; any other size hides the panel. taskDay
		// is indexed in step with LoginTask, so it must hold no more than seven slots.
		if (LoginTask.Count > 0 && LoginTask.Count == 7) {
			for (int i = 0, m = taskDay.Count; i < m; i++) {
					taskDay [i].ItemNums = LoginTask [i].Nums;
					taskDay [i].ItemType = LoginTask [i].ItemId;
					// The slot whose Day equals CurrDays gets state 2 and triggers the claim.
					// Earlier days get 1 and later days 0; UITask_Day reads these values when it
					// is enabled.
					if (LoginTask [i].Day == CurrDays) {
						taskDay [i].IsCurrDay = 2;
						KeychainPrefs.SetString ("lastGetLoginRewardTime", DateTime.Now.Ticks.ToString ());
						int getCurrDays = CurrDays;
						getCurrDays++;
						// After day 7 the next day wraps to 1 and Loops rises. Because Loops
						// starts at 1 on each component, claiming day 7 stores day 1 and loop 2,
						// while earlier claims store loop 1.
						if (getCurrDays > 7) {
							getCurrDays = 1;
							if(Loops<=0){
								Loops=1;
							}
							Loops++;
					}
						
						KeychainPrefs.SetInt ("lastGetLoginRewardDayLoop", Loops);
						KeychainPrefs.SetInt ("lastGetLoginRewardDay", getCurrDays);
						// Adds the reward with the item id cast to GrenadeManager.GrenadeType.
						// LevelSelectPanel.Instance is then used, so it must exist.
						InventoryManager.instance.AddItemCount ((GrenadeManager.GrenadeType)(taskDay [i].ItemType), taskDay [i].ItemNums, InventoryManager.TransactionType.LoginTask);
						LevelSelectPanel.Instance.RefreshZuanShi();
						
					} else if (LoginTask [i].Day < CurrDays) {
						taskDay [i].IsCurrDay = 1;
					} else if (LoginTask [i].Day > CurrDays) {
						taskDay [i].IsCurrDay = 0;
					}
			}
			StartCoroutine(WaitSigeAnimation());
		} else {
			UILoginTaskObject.SetActive (false);
		}
	}

	/// <summary>
	/// Polls every 0.1 seconds until SigeInstance reports its animation done, then shows the panel.
	/// SetPlayerAnimation on that panel ends the wait.
	/// </summary>
	IEnumerator WaitSigeAnimation() {
		while(SigeInstance.IsPlaySigeAimation)
		{
			yield return new WaitForSeconds(0.1f);
		}

		UILoginTaskObject.SetActive(true);
	}

	#region 领取后关 面板
	public void CloseThisPanel()
	{
		UILoginTaskObject.SetActive(false);
	}
	#endregion
}
