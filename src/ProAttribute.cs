/*
 * Attaches names and data types to the ComsumableType and TransactionType enum members through
 * custom attributes. Each attribute carries a small record filled by its constructor. InitData
 * reflects over the enum's fields once and stores each record in a static dictionary, keyed by the
 * enum value given in the attribute. Lookups return null for values with no attribute, which
 * DataEyeIns uses to skip logging.
 */
using System;
using System.Collections.Generic;

public class ComsumableAttribute : Attribute
{
    /// <summary>
    /// The record is created with the attribute and filled by the constructor below.
    /// </summary>
    public ComsumableTemp ComsumableIns = new ComsumableTemp();


    public ComsumableAttribute(string _proname, int _proid, string DataType, InventoryManager.ComsumableType _type)
    {
        ComsumableIns.ProName = _proname;
        ComsumableIns.ProId = _proid;
        ComsumableIns.DataType = DataType;
        ComsumableIns.comType = _type;
    }
}


public class ComsumableTemp
{
    public string ProName;
    public int ProId;
    public string DataType;
    public InventoryManager.ComsumableType comType;
}


public class ComsumableAttHelper
{
    public static Dictionary<InventoryManager.ComsumableType, ComsumableTemp> ComsumableDic = new Dictionary<InventoryManager.ComsumableType, ComsumableTemp>();

    public static void InitData()
    {
        ComsumableTypeInit(typeof(InventoryManager.ComsumableType));
    }

    protected static int ComsumableTypeInit(Type types)
    {
        int count = 0;

        // GetFields also returns enum fields with no ComsumableAttribute; those are skipped.
        foreach (var item in types.GetFields())
        {
            ComsumableAttribute[] atts = (ComsumableAttribute[])item.GetCustomAttributes(typeof(ComsumableAttribute), true);

            if (atts.Length > 0)
            {
                count++;

                // The key is the type argument of the attribute, not the field it sits on. Two
                // attributes with the same type, or a second InitData call, make Add throw
                // ArgumentException.
                ComsumableDic.Add(atts[0].ComsumableIns.comType, atts[0].ComsumableIns);
            }
        }

        // The count is returned, but InitData discards it.
        return count;
    }

    public static ComsumableTemp GetComsumabeAtt(InventoryManager.ComsumableType type)
    {
        if (ComsumableDic.ContainsKey(type))
        {
            return ComsumableDic[type];
        }

        return null;
    }

}

#region TransactionType att

public class TransactionAttribute : Attribute
{
    public TransactionTemp TransactionIns = new TransactionTemp();

    public TransactionAttribute(string _des, InventoryManager.TransactionType _type)
    {
        TransactionIns.DesriptionStr = _des;
        TransactionIns.myTransType = _type;
    }

}

public class TransactionTemp
{
    public string DesriptionStr;
    public InventoryManager.TransactionType myTransType;
}


public class TransactionAttHelper
{
    public static Dictionary<InventoryManager.TransactionType, TransactionTemp> transactionDic = new Dictionary<InventoryManager.TransactionType, TransactionTemp>();

    public static void InitData()
    {
        TransactionTypeInit(typeof(InventoryManager.TransactionType));
    }

    protected static int TransactionTypeInit(Type types)
    {
        int count = 0;

        foreach (var item in types.GetFields())
        {
            TransactionAttribute[] atts = (TransactionAttribute[])item.GetCustomAttributes(typeof(TransactionAttribute), true);

            if (atts.Length > 0)
            {
                count++;

                // Keyed by the attribute's own type argument. A duplicate type, or a second
                // InitData call, makes Add throw.
                transactionDic.Add(atts[0].TransactionIns.myTransType, atts[0].TransactionIns);
            }
        }

        return count;
    }

    public static TransactionTemp GetTransactionAtt(InventoryManager.TransactionType type)
    {
        if (transactionDic.ContainsKey(type))
        {
            return transactionDic[type];
        }

        return null;
    }
}

#endregion
