/*
 * Loads treasure rows lazily from the Resources JSON "txt/treasure", skipping the first two rows.
 * GetRandomItem rolls a number from 1 to 100 and binary-searches for the first row whose Percent
 * is at least the roll. This treats Percent as cumulative thresholds in ascending order across the
 * list.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class TreasureDataManager
{

    /// <summary>
    /// Public and static, and set on the first access to Instance.
    /// </summary>
    public static TreasureDataManager instance = null;

    private bool DataInit = false;

    List<TreasureData> TreasureDataList = new List<TreasureData>();

    public void Init()
    {

        if (!DataInit)
        {
            DataInit = true;

            TextAsset data = Resources.Load("txt/treasure") as TextAsset;

            List<object> arry = Json.Deserialize(data.text) as List<object>;

            if (arry != null)
            {

                // Starts at 2, so the first two rows of the file are not read as treasure.
                for (int i = 2; i < arry.Count; i++)
                {
                    TreasureData bridge = new TreasureData(arry[i]);

                    TreasureDataList.Add(bridge);
                }
            }
        }

    }

    public static TreasureDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TreasureDataManager();
                instance.Init();
            }
            return instance;
        }
    }



    public TreasureData GetRandomItem()
    {
        int rn = UnityEngine.Random.Range(1, 101);
        // Worked example: with Percents 20, 50, 100 and a roll of 35, mid is 1. Since 50 > 35 and
        // the previous value 20 < 35, index 1 is returned.
        rn = SearchRange(TreasureDataList.Count, rn);
        return TreasureDataList[rn];
    }

    private int SearchRange(int len, int goal)
    {
        int low = 0;
        int high = len - 1;

        while (low <= high)
        {
            int mid = (low + high) / 2;
            if (TreasureDataList[mid].Percent == goal)
            {
                return mid;

            }
            else if (TreasureDataList[mid].Percent > goal)
            {
                if (mid != 0 && TreasureDataList[mid - 1].Percent < goal)
                {
                    return mid;
                }
                else if (mid == 0)
                {
                    // A roll below the first threshold picks row 0.
                    return 0;
                }
                else
                {
                    high = mid - 1;
                }

            }
            else
            {

                low = mid + 1;
                // After low moves past mid, it checks whether that next row already covers the
                // roll.
                if (low < len && TreasureDataList[low].Percent >= goal)
                {
                    return low;
                }
            }
        }


        // -1 is returned when no row's Percent reaches the roll, including for an empty list.
        // GetRandomItem indexes the list with this result, so it relies on the last row's Percent
        // reaching 100.
        return -1;

    }





}
