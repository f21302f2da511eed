/*
 * Switches tutorial step objects on and off. Steps 1 to 3 share OtherTutorialPanel, which StepOver
 * hides. IsTutorial reports true while the stored tntAllOut flag is 0.
 */
using UnityEngine;

public class UITutorialPanel : MonoBehaviour {

	public static UITutorialPanel Instance;
	public GameObject OtherTutorialPanel;
	public GameObject Step0Obj;
	public GameObject Step1Obj;
	public GameObject Step2Obj;
	public GameObject Step3Obj;

	private bool StepShow;
	void Awake ()
	{
		Instance=this;
	}

	/// <value>Gets a value indicating whether this instance is tutorial.</value>
	public bool IsTutorial
	{
		get
		{
			return KeychainPrefs.GetInt("tntAllOut",0) == 0 ? true : false;
		}
		private set
		{
			KeychainPrefs.SetInt("tntAllOut", value ? 1 : 0);
		}
	}

	// 0.游戏暂停界面 的引导
	public void Step0Func ()
	{
		// Pauses time as the first step appears.
		GameController.PauseTimeScale ();
		Step0Obj.gameObject.SetActive (true);
	}
	
	// 1.星星赚取工具界面 的引导 
	public void Step1Func ()
	{		
		Step0Obj.gameObject.SetActive (false);
		OtherTutorialPanel.gameObject.SetActive (true);
		Step1Obj.gameObject.SetActive (true);
		// Step 1 shows the Sprite child of Step1Obj and hides its Background; step 2 flips both,
		// so the two steps share that object.
		Step1Obj.transform.FindChild ("Sprite").gameObject.SetActive (true);
		Step1Obj.transform.FindChild ("Background").gameObject.SetActive (false);
		Step2Obj.gameObject.SetActive (false);
		Step3Obj.gameObject.SetActive (false);
	}
	
	// 2.选择关卡界面配备武器拖拽 的引导
	public void Step2Func ()
	{
		// StepShow lets this step run once per component. Later calls return at once, so the
		// WeaponSelectDialog drag hint is not started again.
		if (StepShow)
			return;
		StepShow = true;
		WeaponSelectDialog.Instance.TutorialDrag();
		OtherTutorialPanel.gameObject.SetActive (true);
		Step1Obj.transform.FindChild ("Sprite").gameObject.SetActive (false);
		Step1Obj.transform.FindChild ("Background").gameObject.SetActive (true);
		Step2Obj.gameObject.SetActive (true);
		Step3Obj.gameObject.SetActive (false);
	}

	// 3.默认配置拖拽成功圆圈转圈 的引导
	public void Step3Func ()
	{
		OtherTutorialPanel.gameObject.SetActive (true);
		Step2Obj.gameObject.SetActive (false);
		Step3Obj.gameObject.SetActive (true);
	}

	public void StepOver ()
	{
		OtherTutorialPanel.gameObject.SetActive (false);
	}
}
