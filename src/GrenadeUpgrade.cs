/*
 * Tracks one grenade type's upgrade level and its kills toward the next level, and saves both in
 * KeychainPrefs under keys built from the grenade type. Awake loads the four serialized tiers and
 * the saved counters. Increment runs once per kill and raises the level after 750 kills if a next
 * tier exists. The stat getters read the current tier, or return neutral values at level zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GrenadeUpgrade : MonoBehaviour
{
	[Serializable]
	public class UpgradeInfo
	{
		public int killsNeeded;
		public int extraClusters;
		public float reduceReloadTimeBy;
		public float critChance;
		public string dialogDescription;
		public float radiusMultiplier = 1.1f;
		public float visualRadiusMultiplier = 1.1f;
		public int upgradePriceRubies = 10;
		public float pwrMultiplier = 1f;
	}

	private const string BASE_KEY = "GrenadeUpgrade";
	private const string LEVEL_KEY = "Level";
	private const string LEVEL_KILLS_KEY = "LevelKills";
	public GrenadeManager.GrenadeType grenadeType;
	public int unlockPrice;
	public string grenadeName = "UPDATE ME";
	public string grenadeDescription = "UPDATE ME";
	public bool hasUpgradeLevels = true;
	[SerializeField]
	private UpgradeInfo Level1;
	[SerializeField]
	private UpgradeInfo Level2;
	[SerializeField]
	private UpgradeInfo Level3;
	[SerializeField]
	private UpgradeInfo Level4;
	[SerializeField]
	private UpgradeInfo Level5;
	private List<UpgradeInfo> levels;
	private int currentLevel;
	private int currentLevelKills;
	private void Awake()
	{
		// The capacity is WEAPON_LEVELS, and the tiers are added in order, so list position equals
		// level minus one.
		levels = new List<UpgradeInfo>(GrenadeUpgradeManager.WEAPON_LEVELS);
		levels.Add(Level1);
		levels.Add(Level2);
		levels.Add(Level3);
		levels.Add(Level4);
		// Missing saved values read as 0, so a fresh install starts at level zero with no kills.
		currentLevel = GetIntPref(LEVEL_KEY);
		currentLevelKills = GetIntPref(LEVEL_KILLS_KEY);
	}
	public void Increment()
	{
		if (hasUpgradeLevels)
		{
			// Example: at level 1 with 749 kills, this kill makes 750 and Level2 exists, so the
			// level becomes 2 and the count restarts at 0. At the top level the count keeps
			// growing and the level stays the same.
			currentLevelKills++;
			UpgradeInfo upgradeInfo = GetUpgradeInfo(currentLevel + 1);
			if (upgradeInfo != null && currentLevelKills >= 750)
			{
				currentLevel++;
				currentLevelKills = 0;
				SetIntPref(LEVEL_KEY, currentLevel);
				LifetimeStatsTracker.instance.LogLifetimeEvent("WeapLvl_" + grenadeType + "_" + currentLevel, true);
				Hud.instance.previewButtonLeft.ActivateAndLeaveUp(grenadeType, false, true);
			}
			SetIntPref(LEVEL_KILLS_KEY, currentLevelKills);
		}
	}
	public UpgradeInfo GetCurrentUpgradeInfo()
	{
		return GetUpgradeInfo(currentLevel);
	}
	public int GetCurrentLevel()
	{
		return currentLevel;
	}
	public int KillsNeededToLevel()
	{
		// This uses the same fixed 750 threshold, so 300 kills gives 450. The result is not
		// clamped.
		return 750 - currentLevelKills;
	}
	public int GetUpgradePriceRubies()
	{
		return (GetUpgradeInfo(currentLevel + 1) != null) ? GetUpgradeInfo(currentLevel + 1).upgradePriceRubies : 0;
	}
	public float? GetCurrentLevelProgress()
	{
		UpgradeInfo upgradeInfo = GetUpgradeInfo(currentLevel + 1);
		if (upgradeInfo == null)
		{
			return null;
		}
		// Example: 300 kills gives 0.4. Null at the top level tells callers there is no next level
		// to progress toward.
		return currentLevelKills / 750f;
	}
	public float GetRadiusMultiplier()
	{
		// Level 0 has no tier, so the multiplier getters return 1 and the additive ones return 0,
		// which leaves the grenade at base stats.
		UpgradeInfo upgradeInfo = GetUpgradeInfo(currentLevel);
		return (upgradeInfo != null) ? upgradeInfo.radiusMultiplier : 1f;
	}
	public float GetPowerMultiplier()
	{
		UpgradeInfo upgradeInfo = GetUpgradeInfo(currentLevel);
		return (upgradeInfo != null) ? upgradeInfo.pwrMultiplier : 1f;
	}
	public float GetVisualRadiusMultiplier()
	{
		UpgradeInfo upgradeInfo = GetUpgradeInfo(currentLevel);
		return (upgradeInfo != null) ? upgradeInfo.visualRadiusMultiplier : 1f;
	}
	public int GetExtraClusters()
	{
		UpgradeInfo upgradeInfo = GetUpgradeInfo(currentLevel);
		return (upgradeInfo != null) ? upgradeInfo.extraClusters : 0;
	}
	public float GetReduceReloadTimeBy()
	{
		UpgradeInfo upgradeInfo = GetUpgradeInfo(currentLevel);
		return (upgradeInfo != null) ? upgradeInfo.reduceReloadTimeBy : 0f;
	}
	public float GetCritChance()
	{
		UpgradeInfo upgradeInfo = GetUpgradeInfo(currentLevel);
		return (upgradeInfo != null) ? upgradeInfo.critChance : 0f;
	}
	public UpgradeInfo GetUpgradeInfo(int level)
	{
		// Levels are 1-based. Level 0, or any level past the last tier, gives null, which callers
		// use to detect no upgrade or the maximum level.
		if (level == 0 || level > levels.Count)
		{
			return null;
		}
		return levels[level - 1];
	}
	private int GetIntPref(string subKey, int defaultValue = 0)
	{
		string key = BASE_KEY + "." + grenadeType + "." + subKey;
		return KeychainPrefs.GetInt(key, defaultValue);
	}
	private void SetIntPref(string subKey, int value)
	{
		string key = BASE_KEY + "." + grenadeType + "." + subKey;
		KeychainPrefs.SetInt(key, value);
	}
	public void Reset()
	{
		SetIntPref(LEVEL_KEY, 0);
		SetIntPref(LEVEL_KILLS_KEY, 0);
		currentLevel = 0;
		currentLevelKills = 0;
	}
}
