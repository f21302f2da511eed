/*
 * Builds every level task at startup from a JSON table and answers lookups by gate and level,
 * while level states live separately in KeychainPrefs. Awake runs the singleton check first, so a
 * duplicate holder is destroyed before it reads anything. Each data row becomes a LevelTask object
 * with one DestroyedEnemyMission child, and each of these is parented under this object so it
 * persists with it.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Keeps the levels' tasks, read from Resources/txt/leveltask, and each level's state. Ten gates of
/// ten levels; the first level starts open.
/// </summary>
public class LevelTaskHolder : Singleton<LevelTaskHolder>
{
    public int CurrChoseMapChapterIndex;

    private Dictionary<int, LevelTask> levelTasks = new Dictionary<int, LevelTask>();

    void Awake()
    {
        if (SingletonFailure())
        {
            return;
        }
        TextAsset data = Resources.Load("txt/leveltask") as TextAsset;
        // The text must deserialize to a list of rows that are themselves lists, indexed by column
        // position.
        List<object> rows = Json.Deserialize(data.text) as List<object>;
        // Row 0 names the columns: gate, level, description, drop item id, drop count, mission target.
        for (int i = 1; i < rows.Count; i++)
        {
            List<object> row = rows[i] as List<object>;
            int gateId = DataHelper.GetSafeInt(row[0]);
            int levelId = DataHelper.GetSafeInt(row[1]);
            GameObject taskObject = new GameObject("Task_" + gateId + "_" + levelId);
            taskObject.transform.parent = transform;
            LevelTask task = taskObject.AddComponent<LevelTask>();
            task.levelTaskDes = row[2].ToString();
            task.DropItemType = (GrenadeManager.GrenadeType)DataHelper.GetSafeInt(row[3]);
            task.DropItemNums = DataHelper.GetSafeInt(row[4]);
            GameObject mission = new GameObject("Mission");
            mission.transform.parent = taskObject.transform;
            mission.AddComponent<DestroyedEnemyMission>().Target = DataHelper.GetSafeInt(row[5]);
            task.tasks.Add(mission);
            // Uses assignment rather than Add, so a later row with the same gate and level
            // replaces the earlier task.
            levelTasks[Key(gateId, levelId)] = task;
        }
    }

    private static int Key(int gateId, int levelId)
    {
        // Packs the pair into one key: gate 2, level 3 gives 23. Levels 0 to 9 keep the keys
        // distinct within a gate.
        return gateId * 10 + levelId;
    }

    public LevelTask GetTaskByGateAndLevel(int gateId, int levelId)
    {
        LevelTask task;
        // Returns null for a pair with no row instead of throwing.
        return levelTasks.TryGetValue(Key(gateId, levelId), out task) ? task : null;
    }

    public LevelState GetLevelState(int gateId, int levelId)
    {
        // With no saved value, only gate 0 level 0 reads as Open; every other level defaults to
        // Lock.
        int firstState = (gateId == 0 && levelId == 0) ? (int)LevelState.Open : (int)LevelState.Lock;
        return (LevelState)KeychainPrefs.GetInt("LevelState_" + gateId + "_" + levelId, firstState);
    }

    public void SetLevelState(int gateId, int levelId, LevelState state)
    {
        // Writes only through PlayerPrefs; KeychainPrefs.Save writes the state to disk.
        KeychainPrefs.SetInt("LevelState_" + gateId + "_" + levelId, (int)state);
    }
}
