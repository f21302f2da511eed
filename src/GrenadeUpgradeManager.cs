/*
 * A singleton that collects the GrenadeUpgrade components on its GameObject into a map keyed by
 * grenade type. It sends kills to the matching upgrade and notifies observers after each kill or
 * reset. Lookups fall back through TYPE_REMAPPING, so a type without its own component shares
 * another type's progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GrenadeUpgradeManager : MonoBehaviour
{
	public const int WEAPON_LEVELS = 4;
	private static Dictionary<GrenadeManager.GrenadeType, GrenadeManager.GrenadeType> TYPE_REMAPPING = new Dictionary<GrenadeManager.GrenadeType, GrenadeManager.GrenadeType>
	{
		{
			GrenadeManager.GrenadeType.Cluster,
			GrenadeManager.GrenadeType.Bombs
		}
	};
	public static GrenadeUpgradeManager instance;
	private Dictionary<GrenadeManager.GrenadeType, GrenadeUpgrade> upgrades;
	/// <summary>
	/// Starts as an empty delegate, so invoking it with no observers does not throw.
	/// </summary>
	private Action<GrenadeManager.GrenadeType> upgradeObservers = delegate
	{
	};
	private void Awake()
	{
		instance = this;
		upgrades = new Dictionary<GrenadeManager.GrenadeType, GrenadeUpgrade>();
		GrenadeUpgrade[] components = GetComponents<GrenadeUpgrade>();
		foreach (GrenadeUpgrade grenadeUpgrade in components)
		{
			// A later component with the same type replaces an earlier one.
			upgrades[grenadeUpgrade.grenadeType] = grenadeUpgrade;
		}
	}
	public GrenadeUpgrade GetGrenadeUpgrade(GrenadeManager.GrenadeType grenadeType)
	{
		GrenadeUpgrade value;
		if (upgrades.TryGetValue(grenadeType, out value))
		{
			return value;
		}
		foreach (KeyValuePair<GrenadeManager.GrenadeType, GrenadeManager.GrenadeType> item in TYPE_REMAPPING)
		{
			if (item.Key == grenadeType && upgrades.TryGetValue(item.Value, out value))
			{
				return value;
			}
		}
		return null;
	}
	public void AddObserver(Action<GrenadeManager.GrenadeType> observer)
	{
		// Removing first stops a repeated AddObserver from registering the same callback twice.
		upgradeObservers -= observer;
		upgradeObservers += observer;
	}
	public void RemoveObserver(Action<GrenadeManager.GrenadeType> observer)
	{
		upgradeObservers -= observer;
	}
	public void BearKilled(GrenadeManager.GrenadeType grenadeType)
	{
		GrenadeUpgrade grenadeUpgrade = GetGrenadeUpgrade(grenadeType);
		if (grenadeUpgrade != null)
		{
			if (Hud.instance != null)
			{
				Hud.instance.ShowXPCountWon(1);
			}
			grenadeUpgrade.Increment();
			// Notifies with the upgrade's own type, so a Cluster kill without its own component
			// reports Bombs.
			upgradeObservers(grenadeUpgrade.grenadeType);
		}
	}
	public void ResetAllUpgrades()
	{
		foreach (KeyValuePair<GrenadeManager.GrenadeType, GrenadeUpgrade> upgrade in upgrades)
		{
			upgrade.Value.Reset();
			upgradeObservers(upgrade.Key);
		}
	}
}
