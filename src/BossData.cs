/*
 * Holds boss data behind a lazily created singleton. Drop rows come from the Resources JSON
 * "txt/bossdrop" and are grouped by boss id. A fixed skill description and name are stored for
 * bosses 101–107. The current boss id is read from SceneManager's CurrentBattleInfo.
 * GetBossDropItem rolls each drop's Probability as a percent chance. SendBossDropItemToInventory
 * adds the rolled items to the inventory, doubling them when the "SupperBossLevelBattle" flag is
 * 1, and then clears that flag.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;





#region BossData manager,BossDrop Items.

public class BossDataManager
{
    private static BossDataManager instance = null;

    private bool DataInit = false;
    public Dictionary<int, List<BossDrop>> BossDropItemDIc;
    /// <summary>
    /// save some str for boss.first is skill second is character.
    /// </summary>
    public Dictionary<int, string[]> BossDesStr;

    public BossDataManager()
    {

        BossDropItemDIc = new Dictionary<int, List<BossDrop>>();
        BossDesStr = new Dictionary<int, string[]>();

    }

    public static BossDataManager Instance
    {
        get
        {

            if (instance == null)
            {
                instance = new BossDataManager();
                // Init runs after the static field is assigned, because Init writes through
                // instance.BossDropItemDIc.
                instance.Init();
            }

            return instance;

        }
    }

    public int CurrChoseBossId
    {
        // The bossType enum is cast to int so it matches the int keys of both dictionaries.
        get { return (int)Singleton<SceneManager>.GetInstance.CurrentBattleInfo.bossType; }
    }

    private void Init()
    {

        if (!DataInit)
        {

            // The flag is set first, so a later call returns without loading or adding the
            // descriptions again.
            DataInit = true;

            TextAsset data = Resources.Load("txt/bossdrop") as TextAsset;

            // The JSON has to be an outer list of rows, each row a list in BossDrop column order.
            // Anything else gives null, and no drops are loaded.
            List<object> arry = Json.Deserialize(data.text) as List<object>;

            if (arry != null)
            {

                // Starts at 1, so row 0 of the file is never read as a drop.
                for (int i = 1; i < arry.Count; i++)
                {
                    BossDrop bridge = new BossDrop(arry[i]);

                    // Groups rows by BossId and keeps the file's order inside each boss's list.
                    if (instance.BossDropItemDIc.ContainsKey(bridge.BossId))
                    {
                        instance.BossDropItemDIc[bridge.BossId].Add(bridge);
                    }
                    else
                    {
                        instance.BossDropItemDIc[bridge.BossId] = new List<BossDrop>();
                        instance.BossDropItemDIc[bridge.BossId].Add(bridge);
                    }
                }
            }

            // Index 0 holds the skill description and index 1 the boss name, as GetBossSkillDes
            // and GetBossName read them.
            BossDesStr.Add(101, new string[] { "持续回血，燃烧效果可以阻止其恢复生命", "对眼红怪" });
            BossDesStr.Add(102, new string[] { "在飞弹击中你之前使用手指快速划掉", "铁球幽灵" });
            BossDesStr.Add(103, new string[] { "没玩没了的召唤小怪，狗海战术", "独眼僵尸" });
            BossDesStr.Add(104, new string[] { "不只是普通的冲锋，会撞晕哦，天黑黑", "呆萌兽人" });
            BossDesStr.Add(105, new string[] { "按照提示点选正确的数字，否则等死吧", "聪聪骷髅" });
            BossDesStr.Add(106, new string[] { "灵巧的快速移动，范围伤害道具为首选", "白毛蓝狮" });
            BossDesStr.Add(107, new string[] { "按照箭头提示的方向滑动手指", "毒毒僵尸" });

        }
    }




    public List<BossDrop> GetBossDropItem()
    {

        List<BossDrop> list = new List<BossDrop>();

        // A boss with no rows gives an empty list, not null.
        if (instance.BossDropItemDIc.ContainsKey(CurrChoseBossId))
        {

            List<BossDrop> arry = instance.BossDropItemDIc[CurrChoseBossId];

            for (int i = 0, count = arry.Count; i < count; i++)
            {
                // Each row is rolled on its own, so any subset can result, including none or all.
                if (ReturnDropItem(arry[i]))
                {
                    list.Add(arry[i]);
                }
            }

        }

        return list;
    }


    public List<BossDrop> GetAllBossDropItem()
    {

        if (instance.BossDropItemDIc.ContainsKey(CurrChoseBossId))
        {
            // Returns the stored list itself, so changes made by a caller alter the table. Returns
            // null when the boss has no rows.
            return instance.BossDropItemDIc[CurrChoseBossId];
        }

        return null;

    }

    private bool ReturnDropItem(BossDrop _bossDrop)
    {
        // Random.Range(1, 101) gives an int from 1 to 100. A Probability of 30 passes on rolls
        // 1–30, which is 30 in 100. A value of 100 or more always drops, and 0 or less never
        // drops.
        if (_bossDrop.Probability >= UnityEngine.Random.Range(1, 101))
        {
            return true;
        }
        return false;
    }

    public void SendBossDropItemToInventory(List<BossDrop> bossDropItem)
    {

        // With no valid boss it returns before the double-drop flag is cleared.
        if (CurrChoseBossId <= 0)
        {
            return;
        }

        if (bossDropItem.Count > 0)
        {
            int modNums = 1;

            // With the flag at 1, a row with DropItemNums 3 adds 6 items, logged as
            // BossDoubleDrop.
            if (KeychainPrefs.GetInt("SupperBossLevelBattle", 0) == 1)
            {
                modNums = 2;
            }

            InventoryManager.TransactionType transType = modNums == 1 ? InventoryManager.TransactionType.EarnedBossLevel : InventoryManager.TransactionType.BossDoubleDrop;

            for (int i = 0, count = bossDropItem.Count; i < count; i++)
            {
                // DropItemId is cast straight to GrenadeType, so the ids in the table must match
                // that enum's values.
                InventoryManager.instance.AddItemCount((GrenadeManager.GrenadeType)(bossDropItem[i].DropItemId), bossDropItem[i].DropItemNums * modNums, transType);
            }
        }

        // Reset after every call with a positive boss id, even one with no items, so the doubling
        // applies to a single call.
        KeychainPrefs.SetInt("SupperBossLevelBattle", 0);

    }






    public string GetBossSkillDesByKey(int key)
    {
        // Unlike the two methods below, this looks up an explicit boss id. It returns an empty
        // string when the id is unknown.
        if (BossDesStr.ContainsKey(key))
        {
            return BossDesStr[key][0];
        }

        return string.Empty;
    }

    public string GetBossSkillDes()
    {
        if (BossDesStr.ContainsKey(CurrChoseBossId))
        {
            return BossDesStr[CurrChoseBossId][0];
        }
        return string.Empty;
    }

    public string GetBossName()
    {
        if (BossDesStr.ContainsKey(CurrChoseBossId))
        {
            return BossDesStr[CurrChoseBossId][1];
        }
        return string.Empty;
    }



}


public class BossDrop
{


    /// <summary>
    /// Columns are Id, BossId, DropItemId, DropItemNums and Probability, so a row needs at least
    /// five entries. If the input is not a list, every property stays 0.
    /// </summary>
    public BossDrop(object go)
    {

        List<object> arry = go as List<object>;

        if (arry != null)
        {

            // GetSafeInt turns a cell whose text is "null" into -1.
            Id = DataHelper.GetSafeInt(arry[0]);
            BossId = DataHelper.GetSafeInt(arry[1]);
            DropItemId = DataHelper.GetSafeInt(arry[2]);
            DropItemNums = DataHelper.GetSafeInt(arry[3]);
            Probability = DataHelper.GetSafeInt(arry[4]);
        }

    }


    public int Id { get; set; }
    public int BossId { get; set; }
    public int DropItemId { get; set; }
    public int DropItemNums { get; set; }
    public int Probability { get; set; }




}
#endregion
