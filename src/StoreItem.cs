using System;
using UnityEngine;

/// <summary>
/// A product of the store, kept as an asset under Resources/Products; sorted by productKey.
/// </summary>
public class StoreItem : ScriptableObject, IComparable
{
    public string productKey;
    public int regularPrice;

    public int CompareTo(object obj)
    {
        StoreItem other = obj as StoreItem;
        return other == null ? 1 : string.CompareOrdinal(productKey, other.productKey);
    }
}
