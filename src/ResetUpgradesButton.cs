/*
 * Asks for confirmation and, on yes, resets all grenade upgrades through GrenadeUpgradeManager; no
 * does nothing.
 */
using UnityEngine;

public class ResetUpgradesButton : MonoBehaviour {
	void OnClick () {
		Dialog.Instance.ShowYesNo("Reset Upgrades?", "Do you wish to reset all your weapon upgrades?", "Yes", "No", delegate() { GrenadeUpgradeManager.instance.ResetAllUpgrades(); }, delegate() { }, true);
	}
}
