/*
 * Keeps a round's score and distance and decides how the round ends. Start resets the stats,
 * counts a game played, resets the truck and sets Menu.beStarted. PlayerGameOver clears that flag,
 * freezes time and then branches on the current battle's scene type. Endless rounds may save a
 * best score, boss rounds show the boss panel, and task levels log the result and show the task
 * panel.
 */
using UnityEngine;

/// <summary>
/// Runs a round: its score and distance, pausing, and the result panel when the round ends.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// The time scale of play, which ResetTimeScale returns to.
    /// </summary>
    public static float timeScale = 1f;

    public static GameController instance;

    public Camera mainGameCamera;
    public UIGameOver_BossPanel bossResultPanel;
    public UIGameTaskRewardPanel taskRewardPanel;
    public UILabel scoreLabel;

    [HideInInspector]
    public float distance;
    [HideInInspector]
    public int score;

    public static void PauseTimeScale()
    {
        // A zero time scale halts physics and scaled-time updates until ResetTimeScale runs.
        Time.timeScale = 0f;
    }

    public static void ResetTimeScale()
    {
        // Restores the static timeScale rather than 1, so changing that field sets the speed play
        // resumes at.
        Time.timeScale = timeScale;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        ResetGameStats();
        LifetimeStatsTracker.instance.IncrementGamesPlayed();
        Truck.instance.Reset();
        Menu.instance.beStarted = true;
    }

    public void ScoreDistance(int increment)
    {
        distance += increment;
        // Distance and score grow by the same step; an increment of 5 adds 5 to each.
        ScorePoints(increment);
    }

    public void ScorePoints(int points)
    {
        score += points;
        if (scoreLabel != null)
        {
            scoreLabel.text = score.ToString();
        }
    }

    public void PlayerDied()
    {
        PlayerGameOver(false);
    }

    public void ResetGameStats()
    {
        distance = 0;
        score = 0;
        // Adding zero only refreshes the label, so it shows "0" after a reset.
        ScorePoints(0);
    }

    /// <summary>
    /// Ends the round with the result panel for the current battle. A first win of a level grants
    /// its drop, marks it Success and opens the next level.
    /// </summary>
    public void PlayerGameOver(bool won)
    {
        Menu.instance.beStarted = false;
        PauseTimeScale();
        BattleSceneInfo info = Singleton<SceneManager>.GetInstance.CurrentBattleInfo;
        // The best score defaults to 0, so the first positive endless score is saved.
        if (info.type == LevelSceneType.LevelScene_Endless && score > KeychainPrefs.GetInt("bestScore", 0))
        {
            KeychainPrefs.SetInt("bestScore", score);
        }
        if (info.type == LevelSceneType.LevelScene_Boss)
        {
            bossResultPanel.ShowThisPanel(won);
            return;
        }
        LevelTaskHolder holder = Singleton<LevelTaskHolder>.GetInstance;
        LevelTask task = holder.GetTaskByGateAndLevel(info.gateId, info.levelId);
        // Endless rounds and levels without a task get the fail panel with no drop, even when won.
        if (info.type == LevelSceneType.LevelScene_Endless || task == null)
        {
            taskRewardPanel.ShowTaskPanelOnFail(0, 0, false);
            return;
        }
        // Read before SetLevelState below overwrites it with Success; after that, a first win
        // would look like a replay and its drop would be withheld.
        bool firstWin = holder.GetLevelState(info.gateId, info.levelId) == LevelState.Open;
        DataLogSDK.Instance.ChapterLevelLogFuncForSDK(info.gateId + "-" + info.levelId, won ? ChapterLevelStatus.Success : ChapterLevelStatus.Fail);
        if (!won)
        {
            taskRewardPanel.ShowTaskPanelOnFail((int)task.DropItemType, task.DropItemNums, firstWin);
            return;
        }
        if (firstWin)
        {
            InventoryManager.instance.AddItemCount(task.DropItemType, task.DropItemNums, InventoryManager.TransactionType.Task);
        }
        holder.SetLevelState(info.gateId, info.levelId, LevelState.Success);
        int[] nextId = LevelSelectPanel.Instance.GetNextGateIdAndLevelId();
        // An id of -1 means there is no next level; only a Lock level is opened, so an Open or
        // Success state is kept.
        if (nextId[0] != -1 && holder.GetLevelState(nextId[0], nextId[1]) == LevelState.Lock)
        {
            holder.SetLevelState(nextId[0], nextId[1], LevelState.Open);
        }
        taskRewardPanel.ShowTaskPanelOnSucess((int)task.DropItemType, task.DropItemNums, firstWin);
    }
}
