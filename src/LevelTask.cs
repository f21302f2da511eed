using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level's task: its missions, the text shown for it, and the item dropped on the first win.
/// </summary>
public class LevelTask : MonoBehaviour
{
    public List<GameObject> tasks = new List<GameObject>();
    public string levelTaskDes;
    public GrenadeManager.GrenadeType DropItemType;
    public int DropItemNums;
}
