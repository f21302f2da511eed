/*
 * Defines row types built from MiniJSON-deserialized lists: gift shop packs, daily tasks and
 * treasure entries. Each constructor reads fixed column positions from a row. DataHelper turns a
 * cell into an int or float, giving -1 when the cell's text is "null". GiftShopDataManager and
 * TreasureDataManager build these rows from their JSON files.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class GiftShopData
{

    public GiftShopData(object go)
    {

        List<object> arry = go as List<object>;

        if (arry != null)
        {
            //Id,name,iconName,ItemId1,ItemId1Nums,ItemId2,ItemId2Nums,ItemId3,ItemId3Nums,MaxPucharseCount,Price
            GiftId = DataHelper.GetSafeInt(arry[0]);
            // The name and icon are taken as the cell's text, unchanged.
            GiftName = arry[1].ToString();
            GiftIconName = arry[2].ToString();

            // The list always holds three (item id, count) slots. A slot left blank in the data
            // gets key -1, and SendItemToPlayer skips it.
            GiftList = new List<KeyValuePair<int, int>>();
            GiftList.Add(new KeyValuePair<int, int>(DataHelper.GetSafeInt(arry[3]), DataHelper.GetSafeInt(arry[4])));
            GiftList.Add(new KeyValuePair<int, int>(DataHelper.GetSafeInt(arry[5]), DataHelper.GetSafeInt(arry[6])));
            GiftList.Add(new KeyValuePair<int, int>(DataHelper.GetSafeInt(arry[7]), DataHelper.GetSafeInt(arry[8])));

            MaxPurchaseCount = DataHelper.GetSafeInt(arry[9]);
            Price = DataHelper.GetSafeFloat(arry[10]);
        }

    }


    public int GiftId { get; set; }
    public string GiftName { get; set; }
    public string GiftIconName { get; set; }
    public List<KeyValuePair<int, int>> GiftList { get; set; }
    public int MaxPurchaseCount { get; set; }
    public float Price { get; set; }

}


public class TaskClass
{

    public TaskClass(object go)
    {

        List<object> arry = go as List<object>;

        if (arry != null)
        {
            //ID,Day,ItemId,Nums,Des
            ID = DataHelper.GetSafeInt(arry[0]);
            Day = DataHelper.GetSafeInt(arry[1]);
            ItemId = DataHelper.GetSafeInt(arry[2]);
            Nums = DataHelper.GetSafeInt(arry[3]);
            Des = arry[4].ToString();
            // Loops is read from index 5, so each task row needs six entries.
            Loops = DataHelper.GetSafeInt(arry[5]);
        }

    }


    public int ID { get; set; }
    public int Day { get; set; }
    public int ItemId { get; set; }
    public int Nums { get; set; }
    public string Des { get; set; }
    public int Loops { get; set; }

}

public class TreasureData
{

    public TreasureData(object go)
    {

        List<object> arry = go as List<object>;

        if (go != null)
        {
            //ItemId,Nums,Percent
            ItemId = DataHelper.GetSafeInt(arry[0]);
            Nums = DataHelper.GetSafeInt(arry[1]);
            // TreasureDataManager compares Percent with a roll from 1 to 100, treating it as an
            // ascending cumulative threshold.
            Percent = DataHelper.GetSafeInt(arry[2]);
        }

    }

    public int ItemId { get; set; }
    public int Nums { get; set; }
    public int Percent { get; set; }

}




public class DataHelper
{
    public static int GetSafeInt(object obj)
    {
        // -1 is returned for "null" text. Otherwise the cell's ToString() text is parsed, so text
        // that is not an integer makes int.Parse throw FormatException.
        int num = -1;

        if (obj.ToString() != "null")
        {
            num = int.Parse(obj.ToString());
        }

        return num;
    }

    public static float GetSafeFloat(object obj)
    {
        float num = -1;

        if (obj.ToString() != "null")
        {
            // Convert.ToSingle(string) parses with the current culture, so the decimal separator
            // follows the device's settings.
            num = Convert.ToSingle(obj.ToString());
        }

        return num;
    }
}
