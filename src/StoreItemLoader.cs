/*
 * Loads every StoreItem asset under the Resources folders "Products" and "ProductBundles" into one
 * static list, sorts it, and guards the load with a static flag so it happens only once per
 * process. The first Awake does the load; later instances destroy themselves.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StoreItemLoader : MonoBehaviour
{
    public static StoreItemLoader instance;
    private static bool isDefaultBundleLoaded = false;
    private static bool isLoading = false;
    private static List<StoreItem> storeItems = new List<StoreItem>();

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(this);
        instance = this;
        LoadFromResources();
    }

    /// <summary>
    /// Returns null only while isLoading is set. Because the load runs synchronously inside Awake,
    /// callers normally get the shared list itself, and any change they make alters it for
    /// everyone.
    /// </summary>
    public List<StoreItem> GetStoreItems()
    {
        if (isLoading)
        {
            return null;
        }
        else
        {
            return storeItems;
        }
    }

    private void LoadFromResources()
    {
        isLoading = true;

        if (!isDefaultBundleLoaded)
        {
            UnityEngine.Object[] Assets = Resources.LoadAll("Products", typeof(StoreItem));
            foreach (var Asset in Assets)
            {
                storeItems.Add((StoreItem)Asset);
            }

            UnityEngine.Object[] BundleAssets = Resources.LoadAll("ProductBundles", typeof(StoreItem));
            foreach (var BundleAsset in BundleAssets)
            {
                storeItems.Add((StoreItem)BundleAsset);
            }

            // List.Sort uses StoreItem's default comparer and throws InvalidOperationException if
            // StoreItem is not comparable.
            storeItems.Sort();

            isDefaultBundleLoaded = true;
        }

        isLoading = false;
    }

    void OnDisable()
    {
        isLoading = false;
    }
}
