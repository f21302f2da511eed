using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the thrown weapon in use and the pool of 3D grenades shown for crate drops.
/// </summary>
public class GrenadeManager : MonoBehaviour
{
    /// <summary>
    /// Values are the item ids of the data files (treasure, gift shop, boss drops, login rewards).
    /// </summary>
    public enum GrenadeType
    {
        None = 0,
        Molotov = 1,
        Bombs = 2,
        TNTs = 3,
        Grenades = 4,
        Nuke = 5,
        Wrench = 6,
        OilBarrel = 7,
        Plunger = 8,
        Basketball = 9,
        Cluster = 10,
        Mallet = 11,
        RepairKit = 12,
        ElectFence = 13,
        Haybale = 15,
        FlameBale = 16,
        Darts = 20,
        NinjaStar = 22,
        BossNuke = 23,
        Coins = 101,
        Bucks = 102,
        TiLi = 103,
        Skin_1 = 401,
        Skin_2 = 402,
        Skin_3 = 403,
        Skin_4 = 404,
        Skin_5 = 405,
        Skin_6 = 406,
        Skin_7 = 407
    }

    public static GrenadeManager instance;

    public Dictionary<GrenadeType, InventoryManager.ComsumableType> grenadeToConsumable = new Dictionary<GrenadeType, InventoryManager.ComsumableType>
    {
        { GrenadeType.Molotov, InventoryManager.ComsumableType.Molotovs },
        { GrenadeType.Bombs, InventoryManager.ComsumableType.Bombs },
        { GrenadeType.TNTs, InventoryManager.ComsumableType.TNTs },
        { GrenadeType.Grenades, InventoryManager.ComsumableType.Grenades },
        { GrenadeType.Nuke, InventoryManager.ComsumableType.Nukes },
        { GrenadeType.Mallet, InventoryManager.ComsumableType.Mallets },
        { GrenadeType.RepairKit, InventoryManager.ComsumableType.RepairKits },
        { GrenadeType.ElectFence, InventoryManager.ComsumableType.ElecFence },
        { GrenadeType.OilBarrel, InventoryManager.ComsumableType.OilBarrel },
        { GrenadeType.Wrench, InventoryManager.ComsumableType.Wrenches },
        { GrenadeType.FlameBale, InventoryManager.ComsumableType.FlameBale },
        { GrenadeType.Haybale, InventoryManager.ComsumableType.Haybale },
        { GrenadeType.Plunger, InventoryManager.ComsumableType.Plunger },
        { GrenadeType.Darts, InventoryManager.ComsumableType.Darts },
        { GrenadeType.NinjaStar, InventoryManager.ComsumableType.NinjaStar },
        { GrenadeType.BossNuke, InventoryManager.ComsumableType.BossNuke },
        { GrenadeType.Bucks, InventoryManager.ComsumableType.Bucks }
    };

    /// <summary>
    /// Pooled 3D weapons; one of the dropped type that is not in use is shown for a crate drop.
    /// </summary>
    public List<Grenade> grenadePool = new List<Grenade>();

    private GrenadeType currentWeapon = GrenadeType.TNTs;

    public GrenadeType CurrentWeapon
    {
        get { return currentWeapon; }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The weapon's icon: the HUD's sprite name (SpriteNameHelper), also its texture's Resources path.
    /// </summary>
    public static string IconFor(GrenadeType type)
    {
        return SpriteNameHelper.GetSpriteName((int)type);
    }

    public void SwitchWeapon(GrenadeType type)
    {
        currentWeapon = type;
    }

    public void EnableSounds(bool enable)
    {
        foreach (Grenade grenade in grenadePool)
        {
            if (grenade != null && grenade.audio != null)
            {
                grenade.audio.mute = !enable;
            }
        }
    }

    /// <summary>
    /// Takes a pooled grenade of the type to the given place under the truck's grenade spawn point,
    /// where the crate bursts, or returns null when none is free.
    /// </summary>
    public Grenade PrepGrenadeForCrateDrop(GrenadeType type, Vector3 worldPos)
    {
        foreach (Grenade grenade in grenadePool)
        {
            if (grenade != null && grenade.grenadeType == type && grenade.alreadyCollected)
            {
                grenade.alreadyCollected = false;
                grenade.transform.parent = Truck.instance.grenadeSpawnPoint;
                grenade.transform.position = worldPos;
                grenade.gameObject.SetActive(true);
                return grenade;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns a grenade to the pool; one already collected is ignored.
    /// </summary>
    public void CollectGrenade(Grenade grenade)
    {
        if (grenade.alreadyCollected)
        {
            return;
        }
        grenade.alreadyCollected = true;
        grenade.StopFuse();
        grenade.transform.parent = transform;
        grenade.gameObject.SetActive(false);
    }
}
