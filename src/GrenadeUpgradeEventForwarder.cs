/*
 * Forwards a kill reported through OnDestroyedWith to GrenadeUpgradeManager.BearKilled, using the
 * manager instance that Start caches.
 */
using UnityEngine;

public class GrenadeUpgradeEventForwarder : MonoBehaviour
{
	private GrenadeUpgradeManager grenadeUpgradeManager;
	private void Start()
	{
		grenadeUpgradeManager = GrenadeUpgradeManager.instance;
	}
	private void OnDestroyedWith(GrenadeManager.GrenadeType grenadeType)
	{
		grenadeUpgradeManager.BearKilled(grenadeType);
	}
}
