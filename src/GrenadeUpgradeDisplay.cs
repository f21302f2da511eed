/*
 * Shows one grenade type's upgrade state in an NGUI panel: the next tier's description, the next
 * price coloured against the player's Bucks, a kills progress bar, one radial fill per level and a
 * row of level stars. In Start it looks up its GrenadeUpgrade through GrenadeUpgradeManager.
 * UpdateDisplay redraws on start, on a type switch, when the panel becomes active, and, if
 * liveUpdating is set, whenever the manager reports a change for this type.
 */
using UnityEngine;

public class GrenadeUpgradeDisplay : MonoBehaviour
{
	[SerializeField]
	private UIButton unlockLevelButton;
	[SerializeField]
	private UILabel nextLevelDescLabel;
	[SerializeField]
	public UILabel unlockLevelPrice;
	[SerializeField]
	private GrenadeManager.GrenadeType grenadeType;
	[SerializeField]
	private bool liveUpdating;
	[SerializeField]
	private UISlider killsProgressBar;
	[SerializeField]
	private UISprite[] filledStars;
	[SerializeField]
	private UISprite radialProgress1;
	[SerializeField]
	private UISprite radialProgress2;
	[SerializeField]
	private UISprite radialProgress3;
	[SerializeField]
	private UISprite radialProgress4;
	public bool showUpgradeButton;
	private GrenadeUpgrade upgrade;
	private void Start()
	{
		upgrade = GrenadeUpgradeManager.instance.GetGrenadeUpgrade(grenadeType);
		UpdateDisplay();
		if (liveUpdating)
		{
			// Only live displays subscribe. OnDestroy removes the callback regardless, and
			// removing a delegate that was never added does nothing.
			GrenadeUpgradeManager.instance.AddObserver(OnUpgradeUpdated);
		}
		showUpgradeButton = true;
	}
	private void OnDestroy()
	{
		GrenadeUpgradeManager.instance.RemoveObserver(OnUpgradeUpdated);
	}
	public void SwitchGrenadeType(GrenadeManager.GrenadeType newGrenadeType)
	{
		grenadeType = newGrenadeType;
		upgrade = GrenadeUpgradeManager.instance.GetGrenadeUpgrade(grenadeType);
		if (upgrade != null)
		{
			NGUITools.SetActiveChildren(gameObject, true);
			UpdateDisplay();
		}
		else
		{
			// When no upgrade exists for this type, the panel's children are hidden instead of
			// showing stale values.
			NGUITools.SetActiveChildren(gameObject, false);
		}
	}
	public GrenadeUpgrade GetUpgradeDetails()
	{
		return upgrade;
	}
	private void OnPanelActiveChanged(bool isActive)
	{
		if (isActive)
		{
			UpdateDisplay();
		}
	}
	private void OnUpgradeUpdated(GrenadeManager.GrenadeType upgradedGrenadeType)
	{
		if (upgradedGrenadeType == grenadeType)
		{
			UpdateDisplay();
		}
	}
	public void HideUpgradeButton()
	{
		showUpgradeButton = false;
	}
	public void UpdatePriceLabelColors()
	{
		if (unlockLevelPrice == null)
		{
			return;
		}
		// The price is compared with the Bucks consumable count, and red marks a price above it.
		// At max level the price is 0, which shows white.
		if (GetUpgradePriceRubies() > InventoryManager.GetConsumableCount(InventoryManager.ComsumableType.Bucks))
		{
			unlockLevelPrice.color = Color.red;
		}
		else
		{
			unlockLevelPrice.color = Color.white;
		}
	}
	public string GetNextUpgradeDescription()
	{
		if (upgrade != null)
		{
			int currentLevel = upgrade.GetCurrentLevel();
			// Returns the description of the tier one above the current level. At level 3 with no
			// fourth tier, or at level 4, it falls through to the fixed max-level message.
			switch (currentLevel)
			{
			case 0:
				return upgrade.GetUpgradeInfo(1).dialogDescription;
			case 1:
				return upgrade.GetUpgradeInfo(2).dialogDescription;
			case 2:
				return upgrade.GetUpgradeInfo(3).dialogDescription;
			case 3:
				if (upgrade.GetUpgradeInfo(4) != null)
				{
					return upgrade.GetUpgradeInfo(4).dialogDescription;
				}
				break;
			}
			return "该道具已升至最高等级!";
		}
		return string.Empty;
	}
	public int GetUpgradePriceRubies()
	{
		if (upgrade != null)
		{
			return upgrade.GetUpgradePriceRubies();
		}
		return 0;
	}
	public bool isMaxedOut()
	{
		// A missing upgrade counts as maxed.
		return (upgrade != null) ? (upgrade.GetCurrentLevel() >= GrenadeUpgradeManager.WEAPON_LEVELS) : true;
	}
	public void UpdateDisplay()
	{
		if (upgrade != null)
		{
			if (nextLevelDescLabel != null)
			{
				nextLevelDescLabel.text = GetNextUpgradeDescription();
			}
			if (unlockLevelPrice != null)
			{
				unlockLevelPrice.text = GetUpgradePriceRubies().ToString();
			}
			UpdatePriceLabelColors();
			if (filledStars != null)
			{
				// Null means there is no next tier: the bar is hidden and every fill defaults to
				// 1, which is full.
				float? currentLevelProgress = upgrade.GetCurrentLevelProgress();
				if (killsProgressBar != null)
				{
					NGUITools.SetActive(killsProgressBar.gameObject, currentLevelProgress.HasValue);
					killsProgressBar.sliderValue = currentLevelProgress.GetValueOrDefault(1f);
				}
				// Only the radial for the current level shows progress, and the others are
				// emptied. Example: level 1 with 375 of 750 kills fills radialProgress2 to 0.5 and
				// sets the rest to 0.
				int currentLevel = upgrade.GetCurrentLevel();
				if (currentLevel == 0 && radialProgress1 != null)
				{
					radialProgress1.fillAmount = currentLevelProgress.GetValueOrDefault(1f);
				}
				else if (radialProgress1 != null)
				{
					radialProgress1.fillAmount = 0f;
				}
				if (currentLevel == 1 && radialProgress2 != null)
				{
					radialProgress2.fillAmount = currentLevelProgress.GetValueOrDefault(1f);
				}
				else if (radialProgress2 != null)
				{
					radialProgress2.fillAmount = 0f;
				}
				if (currentLevel == 2 && radialProgress3 != null)
				{
					radialProgress3.fillAmount = currentLevelProgress.GetValueOrDefault(1f);
				}
				else if (radialProgress3 != null)
				{
					radialProgress3.fillAmount = 0f;
				}
				if (currentLevel == 3 && radialProgress4 != null)
				{
					radialProgress4.fillAmount = currentLevelProgress.GetValueOrDefault(1f);
				}
				else if (radialProgress4 != null)
				{
					radialProgress4.fillAmount = 0f;
				}
				// Star i lights when the level exceeds i, so level 2 lights the first two of four.
				// The length check skips stars the array lacks.
				for (int i = 0; i < GrenadeUpgradeManager.WEAPON_LEVELS; i++)
				{
					if (filledStars.Length >= i + 1 && filledStars[i] != null)
					{
						filledStars[i].enabled = currentLevel > i;
					}
				}
			}
			else
			{
				// Reached when filledStars is unassigned, even if a bar is set. The labels are
				// already updated, but the bar, radials and stars keep their old state.
				Debug.LogError("Attempting to update GrenadeUpgradeDisplay progress without progress bar OR 2 filled stars attached! " + grenadeType);
				Debug.LogError("filled stars == null? " + (filledStars == null));
				Debug.LogError("filled stars count = " + ((filledStars != null) ? filledStars.Length : 0));
			}
		}
		else
		{
			NGUITools.SetActiveChildren(gameObject, false);
		}
		if (upgrade == null && killsProgressBar != null)
		{
			NGUITools.SetActive(killsProgressBar.gameObject, false);
		}
	}
}
