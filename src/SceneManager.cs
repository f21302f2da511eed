/*
 * Switches scenes asynchronously behind a loading panel, tracks the current SceneType and holds a
 * BattleSceneInfo for other code. LoadToScene resets the time scale, turns away requests while one
 * is running, and starts AsyncLoadScene. That coroutine loads the scene, frees unused assets and
 * hides the panel, while Update moves the slider from the load's progress. The class also maps map
 * indices to LevelSceneType values and spends Tili. On Android, Escape or Backspace sends the exit
 * through AYXScrpite.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
public enum SceneType
{
    SceneType_Loading,
    SceneType_LevelSelect,
    SceneType_Boss,
    SceneType_NormalLevel,
    SceneType_Endless,
}
public class BattleSceneInfo
{
    public int gateId;
    public int levelId;

    /// <summary>
    /// bossType keeps this default unless set after construction, since the constructor does not
    /// touch it.
    /// </summary>
    public LevelSceneType type = LevelSceneType.LevelScene_SenLin;
    public BossType bossType = BossType.BossBear_Ghost;
    public BattleSceneInfo(LevelSceneType type,int gateId, int levelId)
    {        
        this.type = type;
        this.gateId = gateId;
        this.levelId = levelId;
    }
}
public class SceneManager : Singleton<SceneManager>
{
    private SceneType m_currentScene;
    private SceneType m_nextScene;
    private BattleSceneInfo currentBattleInfo;

    public BattleSceneInfo CurrentBattleInfo
    {
        get { return currentBattleInfo; }
        set { currentBattleInfo = value; }
    }
    public SceneType GetCurrentScene()
    {
        return m_currentScene;
    }
    public Camera UICamera;
    public UIPanel loadingPanel;
    public UISlider loadingSlider;

    private AsyncOperation m_currentAsync;

    private Dictionary<int ,LevelSceneType> MapSceneTypeDic = new Dictionary<int, LevelSceneType>();
    private void Awake()
    {
        // If SingletonFailure reports true, this instance skips the setup below.
        if (SingletonFailure())
        {
            return;
        }
        loadingPanel.gameObject.SetActive(false);

        // Only indices 0 to 9 are filled, and GetSceneTypeByMapIndex falls back for any other
        // index.
        MapSceneTypeDic.Add(0,LevelSceneType.LevelScene_ChengShi);
        MapSceneTypeDic.Add(1, LevelSceneType.LevelScene_ShaMo);
        MapSceneTypeDic.Add(2, LevelSceneType.LevelScene_SenLin);
        MapSceneTypeDic.Add(3, LevelSceneType.LevelScene_XueDi);
        MapSceneTypeDic.Add(4, LevelSceneType.LevelScene_CaoYuan);
        MapSceneTypeDic.Add(5, LevelSceneType.LevelScene_KuangDong);
        MapSceneTypeDic.Add(6, LevelSceneType.LevelScene_ShaTan);
        MapSceneTypeDic.Add(7, LevelSceneType.LevelScene_TianKong);
        MapSceneTypeDic.Add(8, LevelSceneType.LevelScene_XuanYa);
        MapSceneTypeDic.Add(9, LevelSceneType.LevelScene_ErWei);
    }

    public LevelSceneType GetSceneTypeByMapIndex(int Index)
    {
        if (MapSceneTypeDic.ContainsKey(Index))
        {
            return MapSceneTypeDic[Index];
        }

        // Any unknown index, such as 12 or -1, gets LevelScene_CaoYuan.
        return LevelSceneType.LevelScene_CaoYuan;
    }
    private void Update()
    {
        if (m_currentAsync != null)
        {
            // AsyncOperation.progress runs from 0 to 1, as the slider's value does.
            loadingSlider.sliderValue = m_currentAsync.progress;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape) ||Input.GetKeyDown(KeyCode.Backspace))
            {
                GameExit();
            }
        }
    }
    public void LoadToScene(SceneType type)
    {
        GameController.ResetTimeScale();
        LoadToScene(type,true);
    }
    void LoadToScene(SceneType type, bool beShowLoading)
    {
        // A load already in progress, or one waiting to start while the panel shows, makes further
        // requests return, so only one async load runs at a time.
        if (m_currentAsync != null || loadingPanel.gameObject.activeSelf)
        {
            return;
        }
        loadingPanel.gameObject.SetActive(true);
        loadingSlider.sliderValue = 0;
        // m_currentScene changes before the load finishes, and the previous type goes to the
        // coroutine so it can tell whether the loading scene is being left.
        m_nextScene = type;
        var tempsceneType = m_currentScene;
        m_currentScene = type;
        StartCoroutine(AsyncLoadScene(tempsceneType));
    }
    IEnumerator AsyncLoadScene(SceneType tempSceneType)
    {
        string sceneName = GetSceneName(m_nextScene);
        
        // The load itself starts 0.1 s after the panel is shown.
        yield return new WaitForSeconds(0.1f);
        m_currentAsync = Application.LoadLevelAsync(sceneName);
        yield return new WaitForSeconds(0.1f); 
        // Yielding the AsyncOperation resumes the coroutine only once the scene load completes.
        yield return m_currentAsync;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        // Clearing the operation here, and hiding the panel below, lets LoadToScene accept the
        // next request.
        m_currentAsync = null;
	 if (tempSceneType == SceneType.SceneType_Loading)
        {
            // LoadingScript's display is hidden only when the scene being left is the loading
            // scene.
            LoadingScript.GetInstance.Display(false);
        }       
        loadingPanel.gameObject.SetActive(false);
    }

    static string GetSceneName(SceneType type)
    {
        string sceneName = string.Empty;
        // Boss, NormalLevel and Endless all load ChaseScene, so only m_currentScene keeps which of
        // them was requested.
        switch (type)
        {
            case SceneType.SceneType_Loading:
                sceneName = "LoadingScene";
                break;
            case SceneType.SceneType_LevelSelect:
                sceneName = "LevelSelect";
                break;
            case SceneType.SceneType_Boss:
                sceneName = "ChaseScene";
                break;
            case SceneType.SceneType_NormalLevel:
                sceneName = "ChaseScene";
                break;
            case SceneType.SceneType_Endless:
                sceneName = "ChaseScene";
                break;
        }
        return sceneName;
    }

    public bool XiaoHaoTili()
    {
        // Spends one Tili when any is left: 3 becomes 2 and returns true, while 0 shows a message
        // and returns false without changing the count.
        int TiLi = InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Tili);
        if (TiLi > 0)
        {
            InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Tili, -1, InventoryManager.TransactionType.EarnedLevel);
            return true;
        }
        else
        {
            CommonMessage.ShowMessage("体力不足");
            return false;
        }
    }






    public void GameExit()
    {
        // Saves KeychainPrefs first, then hands the exit to AYXScrpite. Quitting itself is done in
        // GameExitFunc.
        KeychainPrefs.Save();
        Debug.Log("set AYX exit");// 退出
        AYXScrpite.Instance.AYX_EXIT();
    }

	public void GameExitFunc() {
		// Leaves KeychainPrefs batch mode before Application.Quit ends the app.
		KeychainPrefs.ExitBatchMode();
		
		Application.Quit();
	}

}
