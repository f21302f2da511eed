/*
 * A persistent singleton that stores inventory counts, purchase flags and equipped-item choices in
 * KeychainPrefs, keyed by enum names and product keys. Counts are read through GetItemCount, where
 * a missing key reads as 0. They change through the AddItemCount overloads, which write the new
 * total, log it to DataLogSDK, call each change delegate, then push the total to registered
 * UILabels and InventoryListeners. Equipment state is a per-EquipType dictionary that
 * InitializeEquipped builds once from StoreManager's product list; StoreManager.instance must
 * exist before that can succeed. EquipItem updates the dictionary, saves the product key and
 * notifies the single equip delegate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InventoryManager : MonoBehaviour
{
    /// <summary>
    /// These strings match the currency argument given to ComsumableAttribute on the enum members
    /// below.
    /// </summary>
    public const string Data_Conis = "金币";
    public const string Data_Bucks = "钻石";
    public const string Data_CNY = "人民币";
    /// <summary>
    /// Set by the first Awake. The static GetConsumableCount overloads dereference it, so they can
    /// only be called after that Awake.
    /// </summary>
    public static InventoryManager instance;

    public List<StoreItem> products;

    public delegate void OnConsumableChanged();
    /// <summary>
    /// Labels per type whose text is overwritten with the new total by the public AddItemCount
    /// overloads and by ResetInventory.
    /// </summary>
    private Dictionary<ComsumableType, List<UILabel>> consumableDisplaysNGUI = new Dictionary<ComsumableType, List<UILabel>>();
    /// <summary>
    /// Listeners per type that receive UpdateInventory with the new total on the same paths as the
    /// labels above.
    /// </summary>
    private Dictionary<ComsumableType, List<InventoryListener>> inventoryListeners = new Dictionary<ComsumableType, List<InventoryListener>>();
    /// <summary>
    /// Called with no arguments after every count change made through the private AddItemCount;
    /// AddConsumableChangeDelegate keeps duplicates out.
    /// </summary>
    private List<OnConsumableChanged> consumableChangeDelegates = new List<OnConsumableChanged>();

    public delegate void OnEquipChanged(StoreItem item);
    /// <summary>
    /// A single delegate, not a list: SetEquipChangeDelegate replaces it. It receives the item on
    /// EquipItem and null after every count change.
    /// </summary>
    private OnEquipChanged equipChangeDelegate;

    private static string NO_ADS_KEY = "NoAdsPurcashed";
    /// <summary>
    /// Joined with GameConstants.app_platform, so each platform value keeps its own first-run flag.
    /// </summary>
    private static string PREFS_INITIALIZED_PREFIX = "pRfInit";
    private static string DOUBLE_COINS_KEY = "DoubleCoinsIAP";

    /// <summary>
    /// Only Bucks and Coins can exist because the constructor is private. The implicit conversions
    /// let a CurrencyType be used as an int (0 or 1) or passed wherever a ComsumableType is
    /// expected.
    /// </summary>
    public sealed class CurrencyType
    {
        private readonly int Value;
        private readonly ComsumableType EnumValue;

        private CurrencyType(int val, ComsumableType enumVal)
        {
            Value = val;
            EnumValue = enumVal;
        }

        public static readonly CurrencyType Bucks = new CurrencyType(0, ComsumableType.Bucks);
        public static readonly CurrencyType Coins = new CurrencyType(1, ComsumableType.Coins);

        public static implicit operator int(CurrencyType value)
        {
            return value.Value;
        }

        public static implicit operator ComsumableType(CurrencyType value)
        {
            return value.EnumValue;
        }
    }

    /// <summary>
    /// Member names are the KeychainPrefs keys, through ToString, so renaming a member orphans its
    /// saved count. Members without an explicit value count up from None = 0, which makes Bucks 4
    /// and BossNuke 20. The number inside each attribute is separate from the enum value: Coins
    /// carries 101 but equals 1.
    /// </summary>
    public enum ComsumableType
    {
        [ComsumableAttribute("未定义", 0, "未定义", ComsumableType.None)]
        None,
        [ComsumableAttribute("金币", 101, "金币", ComsumableType.Coins)]
        Coins,
        Spins,
        Resurrects,
        [ComsumableAttribute("钻石", 102, "钻石", ComsumableType.Bucks)]
        Bucks,
        [ComsumableAttribute("BBQ燃烧瓶", 1, "金币", ComsumableType.Molotovs)]
        Molotovs,
        [ComsumableAttribute("铁皮炸弹", 2, "金币", ComsumableType.Bombs)]
        Bombs,
        [ComsumableAttribute("TNT炸弹", 3, "金币", ComsumableType.TNTs)]
        TNTs,
        [ComsumableAttribute("暴击电视", 4, "金币", ComsumableType.Grenades)]
        Grenades,
        [ComsumableAttribute("导弹", 5, "金币", ComsumableType.Nukes)]
        Nukes,
        [ComsumableAttribute("咕叽玩具锤", 11, "钻石", ComsumableType.Mallets)]
        Mallets,
        [ComsumableAttribute("医疗箱", 12, "钻石", ComsumableType.RepairKits)]
        RepairKits,
        [ComsumableAttribute("电网防护", 13, "钻石", ComsumableType.ElecFence)]
        ElecFence,
        OilBarrel,
        [ComsumableAttribute("花盆", 0, "金币", ComsumableType.Wrenches)]
        Wrenches,
        [ComsumableAttribute("火焰保龄球", 16, "金币", ComsumableType.FlameBale)]
        FlameBale,
        [ComsumableAttribute("保龄球", 15, "金币", ComsumableType.Haybale)]
        Haybale,
        Plunger,
        [ComsumableAttribute("美梦针头", 20, "金币", ComsumableType.Darts)]
        Darts,
        [ComsumableAttribute("爆炸忍者镖", 22, "钻石", ComsumableType.NinjaStar)]
        NinjaStar,
        [ComsumableAttribute("核弹", 23, "钻石", ComsumableType.BossNuke)]
        BossNuke,
        /// <summary>
        /// From here the values are explicit and equal the attribute numbers, 401 to 407.
        /// </summary>
        [ComsumableAttribute("经典皮肤", 401, "钻石", ComsumableType.Skin_1)]
        Skin_1 = 401,
        [ComsumableAttribute("漫游太空", 402, "钻石", ComsumableType.Skin_2)]
        Skin_2 = 402,
        [ComsumableAttribute("末日僵尸", 403, "钻石", ComsumableType.Skin_3)]
        Skin_3 = 403,
        [ComsumableAttribute("摔跤冠军", 404, "钻石", ComsumableType.Skin_4)]
        Skin_4 = 404,
        [ComsumableAttribute("黑衣忍者", 405, "钻石", ComsumableType.Skin_5)]
        Skin_5 = 405,
        [ComsumableAttribute("欢乐农夫", 406, "钻石", ComsumableType.Skin_6)]
        Skin_6 = 406,
        [ComsumableAttribute("城市警察", 407, "钻石", ComsumableType.Skin_7)]
        Skin_7 = 407,
        /// <summary>
        /// The value 99 differs from the attribute number 103. Storage still uses the name "Tili".
        /// </summary>
        [ComsumableAttribute("体力", 103, "钻石", ComsumableType.Tili)]
        Tili = 99
    }

    public enum NonStoreInventoryItems
    {
        Quarter
    }

    /// <summary>
    /// Handed through AddItemCount to DataLogSDK as the reason for a count change. None has no
    /// attribute.
    /// </summary>
    public enum TransactionType
    {
        None,
        [TransactionAttribute("第一次登录", TransactionType.FirstLogin)]
        FirstLogin,
        [TransactionAttribute("普通关卡", TransactionType.EarnedLevel)]
        EarnedLevel,
        [TransactionAttribute("boss关卡", TransactionType.EarnedBossLevel)]
        EarnedBossLevel,
        [TransactionAttribute("商城", TransactionType.Spent)]
        Spent,
        [TransactionAttribute("人民币", TransactionType.IAP)]
        IAP,
        [TransactionAttribute("开宝箱", TransactionType.Treasure)]
        Treasure,
        [TransactionAttribute("关卡任务", TransactionType.Task)]
        Task,
        [TransactionAttribute("每日登陆", TransactionType.LoginTask)]
        LoginTask,
        [TransactionAttribute("礼包", TransactionType.Gift)]
        Gift,
        [TransactionAttribute("皮肤", TransactionType.Skins)]
        Skins,
        [TransactionAttribute("跳过关卡", TransactionType.SkipLevel)]
        SkipLevel,
        [TransactionAttribute("Boss双倍掉落", TransactionType.BossDoubleDrop)]
        BossDoubleDrop,
        [TransactionAttribute("升级", TransactionType.UpGrade)]
        UpGrade
    }

    /// <summary>
    /// These names also serve as keys, both for counts in GetItemCount and for values in
    /// GetUpgradeValue.
    /// </summary>
    public enum UpgradeableType
    {
        CoinBursts,
        CoinVacuum,
        ShadowMode,
        Invulnerability,
        TripleValueCoins,
        MowerUpgrade,
        PogoUpgrade,
        SkateboardUpgrade,
        TricycleUpgrade
    }

    public static int GetConsumableCount(ComsumableType key)
    {
        return instance.GetItemCount(key.ToString());
    }

    /// <summary>
    /// Converts through ReturnComType first, so a GrenadeType with no mapping reads the "None" key.
    /// </summary>
    public static int GetConsumableCount(GrenadeManager.GrenadeType key)
    {
        return instance.GetItemCount(ReturnComType(key));
    }

    /// <summary>
    /// Maps each listed GrenadeType to the ComsumableType of matching meaning. Any GrenadeType
    /// without a case is returned as None, and AddItemCount would then write to the "None" key.
    /// </summary>
    private static ComsumableType ReturnComType(GrenadeManager.GrenadeType key) {
        ComsumableType type = ComsumableType.None;
        switch (key) {
            case GrenadeManager.GrenadeType.Coins:
                type = ComsumableType.Coins;
                break;
            case GrenadeManager.GrenadeType.Bucks:
                type = ComsumableType.Bucks;
                break;
            case GrenadeManager.GrenadeType.TiLi:
                type = ComsumableType.Tili;
                break;

            case GrenadeManager.GrenadeType.Wrench:
                type = ComsumableType.Wrenches;
                break;
            case GrenadeManager.GrenadeType.Molotov:
                type = ComsumableType.Molotovs;
                break;
            case GrenadeManager.GrenadeType.Bombs:
                type = ComsumableType.Bombs;
                break;
            case GrenadeManager.GrenadeType.TNTs:
                type = ComsumableType.TNTs;
                break;
            case GrenadeManager.GrenadeType.Grenades:
                type = ComsumableType.Grenades;
                break;
            case GrenadeManager.GrenadeType.Nuke:
                type = ComsumableType.Nukes;
                break;
            case GrenadeManager.GrenadeType.Mallet:
                type = ComsumableType.Mallets;
                break;
            case GrenadeManager.GrenadeType.RepairKit:
                type = ComsumableType.RepairKits;
                break;
            case GrenadeManager.GrenadeType.ElectFence:
                type = ComsumableType.ElecFence;
                break;
            case GrenadeManager.GrenadeType.OilBarrel:
                type = ComsumableType.OilBarrel;
                break;
            case GrenadeManager.GrenadeType.Haybale:
                type = ComsumableType.Haybale;
                break;
            case GrenadeManager.GrenadeType.FlameBale:
                type = ComsumableType.FlameBale;
                break;
            case GrenadeManager.GrenadeType.Darts:
                type = ComsumableType.Darts;
                break;
            case GrenadeManager.GrenadeType.Plunger:
                type = ComsumableType.Plunger;
                break;
            case GrenadeManager.GrenadeType.NinjaStar:
                type = ComsumableType.NinjaStar;
                break;
            case GrenadeManager.GrenadeType.BossNuke:
                type = ComsumableType.BossNuke;
                break;
            case GrenadeManager.GrenadeType.Skin_1:
                type = ComsumableType.Skin_1;
                break;
            case GrenadeManager.GrenadeType.Skin_2:
                type = ComsumableType.Skin_2;
                break;
            case GrenadeManager.GrenadeType.Skin_3:
                type = ComsumableType.Skin_3;
                break;
            case GrenadeManager.GrenadeType.Skin_4:
                type = ComsumableType.Skin_4;
                break;
            case GrenadeManager.GrenadeType.Skin_5:
                type = ComsumableType.Skin_5;
                break;
            case GrenadeManager.GrenadeType.Skin_6:
                type = ComsumableType.Skin_6;
                break;
            case GrenadeManager.GrenadeType.Skin_7:
                type = ComsumableType.Skin_7;
                break;
        }
        return type;
    }

	/// <summary>
	/// Later copies destroy their own GameObject before touching instance, so instance always
	/// refers to the first one. DontDestroyOnLoad keeps that one alive across scene loads.
	/// </summary>
	void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}

		instance = this;
		
		DontDestroyOnLoad(this);
	}
	
	// Use this for initialization
	public void Start () {
	    // First-run block. It writes Coins (adding 0 creates the key and logs a FirstLogin entry)
	    // and grants 100 TNTs. It then sets the flag so that later launches skip the block.
	    if(!KeychainPrefs.HasKey(PREFS_INITIALIZED_PREFIX + GameConstants.app_platform))
        {
           	AddItemCount(ComsumableType.Coins, 0, TransactionType.FirstLogin);
            AddItemCount(ComsumableType.TNTs, 100, TransactionType.FirstLogin);

            KeychainPrefs.SetInt(PREFS_INITIALIZED_PREFIX + GameConstants.app_platform, 1);
        }

		// Tili is seeded to MaxTiLi only while its key is absent. The four-argument call logs the
		// change and fires the delegates, but it leaves labels and listeners untouched.
		if(!KeychainPrefs.HasKey(ComsumableType.Tili.ToString()))
		{
			AddItemCount(ComsumableType.Tili, SYNONIAGameParameters.MaxTiLi, true, TransactionType.FirstLogin);
		}

        // If StoreManager is not ready yet, this only logs an error; the equip getters below try
        // again later.
        InitializeEquipped();
		// Adding zero leaves the balance as it is. It still logs the current coin total and pushes
		// it to the delegates and to any labels or listeners already registered.
		AddItemCount(ComsumableType.Coins, 0, TransactionType.FirstLogin);
	}

    /// <summary>
    /// Runs once, and only after StoreManager.instance exists. For each EquipableItem it records
    /// defaults, then chooses the equipped item per type. A saved "EQUIPPED." key that matches the
    /// product wins. When no key is saved, the default is used unless that type is already filled.
    /// A saved key that matches no product leaves the type unequipped.
    /// </summary>
    public void InitializeEquipped()
    {
        if (StoreManager.instance)
        {
            // The flag is set only on this branch. Calls made before the store exists therefore
            // fall through to the error log and can be retried.
            if (initialized) return;
            initialized = true;

            foreach (KeyValuePair<string, StoreItem> product in StoreManager.instance.GetProductList())
            {
                StoreItem item = product.Value;
                if (item is EquipableItem)
                {
                    EquipableItem equipable = (EquipableItem)item;

                    if (equipable.isDefault)
                    {
                        // The indexer overwrites, so if several products for one type are default,
                        // the last one in iteration order wins.
                        defaultEquipment[equipable.equipType()] = equipable;
                    }
                    if (KeychainPrefs.HasKey(EquippedKey(equipable.equipType())))
                    {
                        string equippedKey = KeychainPrefs.GetString(EquippedKey(equipable.equipType()));
                        if (equippedKey == equipable.productKey)
                        {
                            if (equipTypeToEquipped.ContainsKey(equipable.equipType()))
                            {
                                equipTypeToEquipped.Remove(equipable.equipType());
                            }
                            equipTypeToEquipped.Add(equipable.equipType(), item);
                        }
                    }
                    // Default item that isn't set to be equipped, equip it
                    else if (equipable.isDefault && !equipTypeToEquipped.ContainsKey(equipable.equipType()))
                    {
                        equipTypeToEquipped.Add(equipable.equipType(), item);
                    }
                }
            }

        }
        else UtilScript.LogError("Couldn't initialize equipped items as i couldn't find a StoreManager instance");
    }

    /// <summary>
    /// Adding the same delegate twice stores it only once.
    /// </summary>
    public void AddConsumableChangeDelegate(OnConsumableChanged del)
    {
        if (!consumableChangeDelegates.Contains(del))
        {
            consumableChangeDelegates.Add(del);
        }
    }
    public void RemoveConsumableChangeDelegate(OnConsumableChanged del)
    {
        if(consumableChangeDelegates.Contains(del))
        {
            consumableChangeDelegates.Remove(del);
        }
    }

    /// <summary>
    /// Passing null clears the equip delegate.
    /// </summary>
    public void SetEquipChangeDelegate(OnEquipChanged del)
    {
        equipChangeDelegate = del;
    }

    /// <summary>
    /// Once true, InitializeEquipped returns at once, even if it found nothing to equip.
    /// </summary>
    bool initialized = false;
    /// <summary>
    /// The item in effect now for each type, trial equips included.
    /// </summary>
    Dictionary<StoreManager.EquipType, StoreItem> equipTypeToEquipped = new Dictionary<StoreManager.EquipType, StoreItem>();
    /// <summary>
    /// Filled from isDefault products. EquipDefault indexes it directly, so a type with no default
    /// and no lastEquipped entry throws KeyNotFoundException.
    /// </summary>
    public System.Collections.Generic.Dictionary<StoreManager.EquipType, EquipableItem> defaultEquipment = new System.Collections.Generic.Dictionary<StoreManager.EquipType, EquipableItem>();
    /// <summary>
    /// The last non-trial equip per type. It lives in memory only and is empty after a restart
    /// until EquipItem runs with isTrial false.
    /// </summary>
    public System.Collections.Generic.Dictionary<StoreManager.EquipType, EquipableItem> lastEquipped = new System.Collections.Generic.Dictionary<StoreManager.EquipType, EquipableItem>();

    /// <summary>
    /// Makes one lazy initialization attempt if the type is missing. It returns null and logs a
    /// message when nothing is equipped.
    /// </summary>
    public StoreItem GetCurrentlyEquipped(StoreManager.EquipType equipType)
    {
        if (!equipTypeToEquipped.ContainsKey(equipType)) InitializeEquipped();
        
        if (equipTypeToEquipped.ContainsKey(equipType))
        {
            return equipTypeToEquipped[equipType];
        }
        else
        {
            UtilScript.Log("No equipped item of type " + equipType + " found!");
            return null;
        }
    }

    /// <summary>
    /// Reverts a type to its last non-trial item, or to the default when there is none. Passing
    /// false records that item in lastEquipped again.
    /// </summary>
    public void EquipDefault(StoreManager.EquipType equipType)
    { 
        // Initialization is attempted only when nothing at all is equipped, not per type.
        if(equipTypeToEquipped.Count == 0) InitializeEquipped();
        
        if(lastEquipped.ContainsKey(equipType))
        {
            EquipItem(lastEquipped[equipType], false);
        }
        else
        {
            EquipItem(defaultEquipment[equipType], false);
        }
    }

    /// <summary>
    /// Searches the values of every type with the dictionary's default equality.
    /// </summary>
    public bool IsEquipped(StoreItem storeItem)
    {
        if (equipTypeToEquipped.Count == 0) InitializeEquipped();
        
        if (equipTypeToEquipped.ContainsValue(storeItem))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Items that are not EquipableItem are ignored. Trial equips skip lastEquipped but are still
    /// saved to KeychainPrefs. As a result, InitializeEquipped on the next launch restores a trial
    /// item unless EquipDefault ran first.
    /// </summary>
    public void EquipItem(StoreItem storeItem, bool isTrial = false)
    {
        if (storeItem is EquipableItem)
        {
            EquipableItem equipable = (EquipableItem)storeItem;
            if(equipTypeToEquipped.ContainsKey(equipable.equipType()))
            {
                equipTypeToEquipped.Remove(equipable.equipType());
            }
            equipTypeToEquipped.Add(equipable.equipType(), storeItem);
            if(!isTrial)
            {
                if(lastEquipped.ContainsKey(equipable.equipType()))
                {
                    lastEquipped.Remove(equipable.equipType());
                }
                lastEquipped.Add(equipable.equipType(), equipable);
			}

            KeychainPrefs.SetString(EquippedKey(equipable.equipType()), storeItem.productKey);

            // Broadcast equip change
            if (equipChangeDelegate != null) equipChangeDelegate(storeItem);
        }
    }
    /// <summary>
    /// The key is "EQUIPPED." followed by the EquipType name.
    /// </summary>
    private string EquippedKey(StoreManager.EquipType equipType)
    {
        return "EQUIPPED." + equipType;
    }

    // Comsumables (0 = item not acquired)
    public int GetItemCount(ComsumableType key)
    {
        return GetItemCount(key.ToString());
    }

    // Upgrades (0 = item not acquired)
    public int GetItemCount(UpgradeableType key)
    {
        return GetItemCount(key.ToString());
    }

    /// <summary>
    /// All count reads end here. A missing key gives 0, and so does any key stored with a value of
    /// 0.
    /// </summary>
    public int GetItemCount(string prodKey)
    {
        // Comsumables (0 = item not acquired)
        if (KeychainPrefs.HasKey(prodKey))
        {
            return KeychainPrefs.GetInt(prodKey);
        }
        
        return 0;
    }

    /// <summary>
    /// Only a stored value above zero counts as owned, so negative totals read as not owned.
    /// </summary>
    public bool OwnsItem(string prodKey)
    {
        if (KeychainPrefs.HasKey(prodKey))
        {
            return KeychainPrefs.GetInt(prodKey) > 0;
        }
        
        return false;
    }

    /// <summary>
    /// Creates the list on first use and ignores a label that is already registered. A new label
    /// shows the current count at once, without waiting for a change.
    /// </summary>
    public void RegisterConsumableText(ComsumableType cType, UILabel spriteText)
    {
        if(!consumableDisplaysNGUI.ContainsKey(cType))
        {
            consumableDisplaysNGUI.Add(cType, new List<UILabel>());
        }

        if(!consumableDisplaysNGUI[cType].Contains(spriteText))
        {
            consumableDisplaysNGUI[cType].Add(spriteText);
            spriteText.text = GetConsumableCount(cType).ToString();
        }
    }

    /// <summary>
    /// Works like RegisterConsumableText: a new listener gets UpdateInventory with the current
    /// count immediately.
    /// </summary>
    public void RegisterInventoryListener(ComsumableType cType, InventoryListener invListener)
    {
        if(!inventoryListeners.ContainsKey(cType))
        {
            inventoryListeners.Add(cType, new List<InventoryListener>());
        }

        if(!inventoryListeners[cType].Contains(invListener))
        {
            inventoryListeners[cType].Add(invListener);
            invListener.UpdateInventory(GetConsumableCount(cType));
        }
    }

    /// <summary>
    /// Does nothing for an unknown type or a listener that was never registered.
    /// </summary>
    public void UnregisterInventoryListener(ComsumableType cType, InventoryListener invListener)
    {
        if(!inventoryListeners.ContainsKey(cType))
        {
            return;
        }

        if(inventoryListeners[cType].Contains(invListener))
        {
            inventoryListeners[cType].Remove(invListener);
        }
    }

    /// <summary>
    /// Maps the GrenadeType, then behaves like the ComsumableType overload. A negative count
    /// spends. The total is not clamped: 50 plus -80 stores -30.
    /// </summary>
    public int AddItemCount(GrenadeManager.GrenadeType _key, int count,TransactionType transactionType)
    {
        var key = ReturnComType(_key);
        int retVal = AddItemCount(key, count, true,transactionType);
        // Need to display amount
        if (consumableDisplaysNGUI.ContainsKey(key))
        {
            foreach(UILabel spriteText in consumableDisplaysNGUI[key])
            {
                spriteText.text = retVal.ToString();
            }
        }
        if(inventoryListeners.ContainsKey(key))
        {
            foreach(InventoryListener invUpdater in inventoryListeners[key])
            {
                // Null entries are skipped but remain in the list.
                if(invUpdater != null)
                {
                    invUpdater.UpdateInventory(retVal);
                }
            }
        }

        return retVal;
    }

    /// <summary>
    /// Adds count to the stored total, then writes the returned total into every registered label
    /// and listener for this type.
    /// </summary>
    public int AddItemCount(ComsumableType key, int count,TransactionType transactionType)
    {
        int retVal = AddItemCount(key, count, true, transactionType);
        // Need to display amount
        if (consumableDisplaysNGUI.ContainsKey(key))
        {
            foreach (UILabel spriteText in consumableDisplaysNGUI[key])
            {
                spriteText.text = retVal.ToString();
            }
        }
        if (inventoryListeners.ContainsKey(key))
        {
            foreach (InventoryListener invUpdater in inventoryListeners[key])
            {
                if (invUpdater != null)
                {
                    invUpdater.UpdateInventory(retVal);
                }
            }
        }

        return retVal;
    }

    /// <summary>
    /// Writes 0 directly. It does not log to DataLogSDK and does not call the change or equip
    /// delegates. Listener entries here are not null-checked.
    /// </summary>
    public void ResetInventory(ComsumableType type)
    {
        KeychainPrefs.SetInt(type.ToString(), 0);
        if (consumableDisplaysNGUI.ContainsKey(type))
        {
            foreach (UILabel spriteText in consumableDisplaysNGUI[type])
            {
                spriteText.text = "0";
            }
        }
        if(inventoryListeners!= null && inventoryListeners.ContainsKey(type))
        {
            foreach(InventoryListener invUpdater in inventoryListeners[type])
            {
                invUpdater.UpdateInventory(0);
            }
        }
    }

    /// <summary>
    /// Reads the old total, writes old plus count, logs the change with the new total, notifies,
    /// and returns the new total. With 30 Bombs and count 5, it stores 35 and returns 35.
    /// </summary>
    private int AddItemCount(ComsumableType inventoryItemType, int count, bool isConsumable, TransactionType Trtype)
    {
        int prevValue = GetItemCount(inventoryItemType);
        KeychainPrefs.SetInt(inventoryItemType.ToString(), prevValue + count);

        if (DataLogSDK.Instance != null)
        {
            DataLogSDK.Instance.LogFuncForSDK(inventoryItemType, Trtype, count, prevValue + count);
        }
        else
        {
            UnityEngine.Debug.Log("DatalogSDK is null or not instance");
        }

        // isConsumable gates the change delegates; every call shown passes true.
        if (isConsumable && consumableChangeDelegates != null)
        {
            foreach (OnConsumableChanged del in consumableChangeDelegates)
            {
                del();
            }
        }

        // Broadcast equip change
        if (equipChangeDelegate != null) equipChangeDelegate(null);

        return prevValue + count;
    }

    /// <summary>
    /// The value is stored under the upgrade name plus "Value", apart from its count key.
    /// </summary>
    private void SaveNewUpgradeValue(UpgradeableType key, float val)
    {
        KeychainPrefs.SetFloat(key.ToString() + "Value", val);
    }

    /// <summary>
    /// The presence check uses the plain name (the count key), but the value is read from name +
    /// "Value". A value is therefore returned only when the count key also exists.
    /// </summary>
    public float GetUpgradeValue(UpgradeableType key)
    {
        if (KeychainPrefs.HasKey(key.ToString()))
        {
            return KeychainPrefs.GetFloat(key.ToString() + "Value");
        }
        return 0.0f;
    }

    public enum PurchaseType
    {
        RealCash,
        RestoredPurchase,
        InGameCurrency,
        Achievement,
        Level,
        SpinnerReward,
        Bundle
    }

    /// <summary>
    /// Equipables and unrecognized item kinds are marked owned by storing 1 under their productKey.
    /// Consumables add both of their type and amount pairs as IAP transactions and announce each
    /// one to MissionManager. Every branch ends by committing stats and saving KeychainPrefs.
    /// </summary>
    public void PurchaseItem(StoreItem item, PurchaseType purchaseType)
    {
        if (item is EquipableItem)
        {
            KeychainPrefs.SetInt(item.productKey, 1);
        }
        else if (item is ConsumableItem)
        {
            ConsumableItem consumable = (ConsumableItem)item;
            TransactionType type = TransactionType.IAP;
            
			AddItemCount(consumable.consumableType, consumable.numberOfConsumables,type);
			// The second pair is applied in every case; a zero amount still logs and notifies.
			AddItemCount(consumable.consumableType2, consumable.numberOfConsumables2,type);

            {
                ItemBoughtMission.ItemBought item1 = new ItemBoughtMission.ItemBought();
                item1.Amount = consumable.numberOfConsumables;
                item1.Type = consumable.consumableType;
                // DontRequireReceiver keeps BroadcastMessage from erroring when no component
                // handles OnItemBought.
                MissionManager.Singleton.BroadcastMessage("OnItemBought", item1, SendMessageOptions.DontRequireReceiver);
            }

            {
                ItemBoughtMission.ItemBought item2 = new ItemBoughtMission.ItemBought();
                item2.Amount = consumable.numberOfConsumables2;
                item2.Type = consumable.consumableType2;
                MissionManager.Singleton.BroadcastMessage("OnItemBought", item2, SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (item is UpgradeItem)
        {
            UpgradeItem upgrade = (UpgradeItem)item;
        }
        else
        {
            KeychainPrefs.SetInt(item.productKey, 1);
        }
        StatsTracking.CommitLogTransaction();
        KeychainPrefs.Save();
    }

    /// <summary>
    /// Any non-zero value counts here, unlike OwnsItem: a stored -1 reads as purchased but not
    /// owned.
    /// </summary>
    public bool IsPurchased(string key)
    {
        if (KeychainPrefs.HasKey(key))
        {
            return KeychainPrefs.GetInt(key) != 0;
        }
        return false;
    }

    public bool IsNoAdsPurchased()
    {
        if (KeychainPrefs.HasKey(NO_ADS_KEY))
        {
            // Only the exact value 1 means purchased.
            return KeychainPrefs.GetInt(NO_ADS_KEY) == 1;
        }
        return false;
    }

    public bool IsDoubleEarnedCoinsBought()
    {
        // The default of 0 makes a missing key read as not bought.
        return KeychainPrefs.GetInt(DOUBLE_COINS_KEY, 0) == 1;
    }

    public void AchievementComplete(StoreItem item)
    {
    }
}
