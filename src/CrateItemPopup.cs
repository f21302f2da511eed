/*
 * Plays the reward sequence after a crate drop, in one of three forms: a 3D crate that opens to
 * show the item, a 3D item with no crate, or a 2D icon on the HUD. The 3D paths first ask
 * GrenadeManager for an item object; if none comes back, they hand the drop to Hud.SetCrateSprite.
 * Each coroutine follows the same order: the object moves into place, the code waits for a click
 * or a timeout, the item is shown for timeToShowWeapon seconds, and then it flies toward a HUD
 * target. AfterWeaponAnimation then adds the items to the inventory and picks which HUD button to
 * show.
 */
using System;
using System.Collections;
using UnityEngine;

public class CrateItemPopup : MonoBehaviour
{
	public UITexture crateSprite;
	public UILabel numLabel;
	public TweenScale scaleTween;
	public TweenPosition moveInTween;
	public TweenPosition moveOutTween;
	/// <summary>
	/// Captured in Awake and restored before each sequence, so a popup that a tween moved starts
	/// again from the same place.
	/// </summary>
	private Vector3 initPosition;
	public GameObject spriteVisuals;
	/// <summary>
	/// Set when the click window opens and cleared by OnClick, which ends the wait loop early.
	/// </summary>
	private bool waitingForClick;
	private Spin crateSpin;
	/// <summary>
	/// Kept so Reset can stop the 2D sprite coroutine that MoveCrateSprite started.
	/// </summary>
	private IEnumerator spriteRoutine;
	/// <summary>
	/// Seconds the revealed item stays on screen before it flies toward the HUD.
	/// </summary>
	public float timeToShowWeapon = 1.5f;

	public void PlayAmmoSound()
	{
		SoundManager.instance.PlaySoundFromResources("Sounds/Game/SndGame_ammo_add", audio, false, 1f, false, false, 1f);
	}

	/// <summary>
	/// Starts hidden with the collider off, so no click is taken before a click window opens.
	/// </summary>
	private void Awake()
	{
		initPosition = transform.localPosition;
		collider.enabled = false;
		spriteVisuals.transform.localScale = Vector3.zero;
		numLabel.enabled = false;
	}

	/// <summary>
	/// Stops the 2D sprite sequence, hides the icon and rewinds its tweens, so a later
	/// MoveCrateSprite starts from a clean state.
	/// </summary>
	public void Reset()
	{
		StopCoroutine(spriteRoutine);
		crateSprite.enabled = false;
		moveOutTween.ResetToBeginning();
		scaleTween.ResetToBeginning();
		collider.enabled = false;
	}

	/// <summary>
	/// When PrepGrenadeForCrateDrop returns null there is no 3D object to animate, so the drop goes
	/// to the HUD sprite path instead.
	/// </summary>
	public void MoveCrate3DObj(GrenadeManager.GrenadeType weapon, bool isSuperWeapon, int countToAdd, Vector3 worldPos, bool rightSide, InventoryManager.ComsumableType weaponConsumableToAdd)
	{
		crateSprite.enabled = false;
		numLabel.enabled = false;
		Grenade grenade = GrenadeManager.instance.PrepGrenadeForCrateDrop(weapon, worldPos);
		if (grenade == null)
		{
			Hud.instance.SetCrateSprite(weapon, isSuperWeapon, worldPos, countToAdd, weaponConsumableToAdd, true);
		}
		else
		{
			crateSprite.transform.localScale = Vector3.zero;
			transform.localPosition = initPosition;
			StartCoroutine(MoveCrate3DObjRoutine(weapon, countToAdd, rightSide, grenade, weaponConsumableToAdd));
		}
	}

	/// <summary>
	/// Same fallback as MoveCrate3DObj, but the item itself grows into place with no crate and no
	/// click wait.
	/// </summary>
	public void Move3DObjNoCrate(GrenadeManager.GrenadeType weapon, bool isSuperWeapon, int countToAdd, Vector3 worldPos, bool rightSide, InventoryManager.ComsumableType weaponConsumableToAdd)
	{
		crateSprite.enabled = false;
		numLabel.enabled = false;
		Grenade grenade = GrenadeManager.instance.PrepGrenadeForCrateDrop(weapon, worldPos);
		if (grenade == null)
		{
			Hud.instance.SetCrateSprite(weapon, isSuperWeapon, worldPos, countToAdd, weaponConsumableToAdd, true);
		}
		else
		{
			crateSprite.transform.localScale = Vector3.zero;
			transform.localPosition = initPosition;
			StartCoroutine(Move3DObjNoCrateRoutine(weapon, countToAdd, rightSide, grenade, weaponConsumableToAdd));
		}
	}

	/// <summary>
	/// Ends the click window opened by the crate coroutines.
	/// </summary>
	private void OnClick()
	{
		waitingForClick = false;
		collider.enabled = false;
	}

	private IEnumerator MoveCrate3DObjRoutine(GrenadeManager.GrenadeType weapon, int countToAdd, bool rightSide, Grenade grenadeObj, InventoryManager.ComsumableType weaponConsumableToAdd)
	{
		float dur = TweenCrateIntoPosition(grenadeObj.transform.localPosition);
		yield return new WaitForSeconds(dur);
		// Counts 0.1-second ticks, so the crate waits up to 40 ticks (about 4 seconds) or until
		// OnClick clears waitingForClick.
		int secondTenths = 0;
		waitingForClick = true;
		collider.enabled = true;
		while (secondTenths < 40 && waitingForClick)
		{
			yield return new WaitForSeconds(0.1f);
			secondTenths++;
		}
		collider.enabled = false;
		Vector3 tweenGrenadeSizeTo = Vector3.one;
		// Nukes grow to only half size.
		if (weapon == GrenadeManager.GrenadeType.Nuke)
		{
			tweenGrenadeSizeTo = new Vector3(0.5f, 0.5f, 0.5f);
		}
		// The tweens are added disabled so they do not start on the frame they are added. They are
		// set up first and then played, or left for the later fly-out.
		TweenPosition tweenPos = grenadeObj.gameObject.AddComponent<TweenPosition>();
		tweenPos.enabled = false;
		TweenScale tweenScale = grenadeObj.gameObject.AddComponent<TweenScale>();
		tweenScale.enabled = false;
		tweenPos.duration = 0.8f;
		tweenPos.from = new Vector3(0f, 1.7f, 0f);
		tweenPos.to = new Vector3(0f, -0.5f, 0f);
		tweenPos.ResetToBeginning();
		// Matches tweenPos.from, which is the raised point (0, 1.7, 0) that TweenCrateIntoPosition
		// moves the crate to, so the item appears where the crate opened.
		grenadeObj.transform.localPosition = new Vector3(0f, 1.7f, 0f);
		tweenScale.duration = 0.8f;
		tweenScale.from = Vector3.zero;
		tweenScale.to = tweenGrenadeSizeTo;
		tweenScale.ResetToBeginning();
		tweenScale.Play(true);
		// The fuse runs only while the item is on display; StopFuse is called after the fly-out
		// finishes.
		grenadeObj.StartFuse();
		Spin weaponSpin = grenadeObj.gameObject.AddComponent<Spin>();
		weaponSpin.rotationsPerSecond = new Vector3(0f, 0.65f, 0f);
		yield return new WaitForSeconds(0.1f);
		PopupCrate.instance.Explode();
		if (weapon == GrenadeManager.GrenadeType.Bucks)
		{
			yield return new WaitForSeconds(0.3f);
			SoundManager.instance.PlaySoundFromResources("Sounds/Game/SndGame_gem", true, 1f, false);
		}
		yield return new WaitForSeconds(timeToShowWeapon);
		if (weapon == GrenadeManager.GrenadeType.Bucks)
		{
			// The ruby widget's screen x, as a fraction of screen width, sets the target z from
			// -2.5 to 2.5. For example, 0.8 gives -2.5 + 5 × 0.8 = 1.5. The y target rises from
			// -0.5 to 3.5.
			Vector3 rubyWidgetPos = Hud.instance.hudCamera.WorldToScreenPoint(Hud.instance.rubyWidget.transform.position);
			float percentWidth = rubyWidgetPos.x / Screen.width;
			tweenPos.to.y += 4f;
			tweenPos.to.z = -2.5f + 5f * percentWidth;
		}
		else if (rightSide)
		{
			tweenPos.to.z += 1f;
		}
		else
		{
			tweenPos.to.z -= 1f;
		}
		tweenPos.Play(true);
		// Plays the grow tween in reverse, so the item shrinks to zero while it moves.
		tweenScale.Play(false);
		yield return new WaitForSeconds(tweenPos.duration + 0.1f);
		grenadeObj.StopFuse();
		// The inventory is updated after the animation ends. The object then goes back to
		// GrenadeManager without its temporary tweens and spin, and its scale is reset to one
		// because the reverse tween left it at zero.
		AfterWeaponAnimation(weapon, rightSide, countToAdd, weaponConsumableToAdd);
		grenadeObj.alreadyCollected = false;
		GrenadeManager.instance.CollectGrenade(grenadeObj);
		Destroy(tweenPos);
		Destroy(tweenScale);
		Destroy(weaponSpin);
		grenadeObj.transform.localScale = Vector3.one;
		ItemCollectMission.ItemCollect collect = default(ItemCollectMission.ItemCollect);
		collect.Type = weapon;
		collect.Amount = countToAdd;
		// DontRequireReceiver lets the broadcast go through even when no mission handles
		// OnItemCollect.
		MissionManager.Singleton.BroadcastMessage("OnItemCollect", collect, SendMessageOptions.DontRequireReceiver);
	}

	private IEnumerator Move3DObjNoCrateRoutine(GrenadeManager.GrenadeType weapon, int countToAdd, bool rightSide, Grenade grenadeObj, InventoryManager.ComsumableType weaponConsumableToAdd)
	{
		// The tweens are added before Tween3DObjIntoPosition because that method finds them with
		// GetComponent.
		TweenPosition tweenPos = grenadeObj.gameObject.AddComponent<TweenPosition>();
		TweenScale tweenScale = grenadeObj.gameObject.AddComponent<TweenScale>();
		Spin weaponSpin = grenadeObj.gameObject.AddComponent<Spin>();
		float dur = Tween3DObjIntoPosition(grenadeObj.transform, grenadeObj.transform.localPosition);
		yield return new WaitForSeconds(dur);
		Vector3 tweenGrenadeSizeTo = Vector3.one;
		if (weapon == GrenadeManager.GrenadeType.Nuke)
		{
			tweenGrenadeSizeTo = new Vector3(0.5f, 0.5f, 0.5f);
		}
		weaponSpin.rotationsPerSecond = new Vector3(0f, 0.65f, 0f);
		if (weapon == GrenadeManager.GrenadeType.Bucks)
		{
			yield return new WaitForSeconds(0.3f);
			SoundManager.instance.PlaySoundFromResources("Sounds/Game/SndGame_gem", true, 1f, false);
		}
		yield return new WaitForSeconds(timeToShowWeapon);
		// Here tweenPos.to is still (0, 1.7, 0) from Tween3DObjIntoPosition, so y becomes 5.7; z
		// follows the same 0..1 to -2.5..2.5 mapping.
		if (weapon == GrenadeManager.GrenadeType.Bucks)
		{
			Vector3 rubyWidgetPos = Hud.instance.hudCamera.WorldToScreenPoint(Hud.instance.rubyWidget.transform.position);
			float percentWidth = rubyWidgetPos.x / Screen.width;
			tweenPos.to.y += 4f;
			tweenPos.to.z = -2.5f + 5f * percentWidth;
		}
		else if (rightSide)
		{
			tweenPos.to = new Vector3(0f, -0.5f, 1f);
		}
		else
		{
			tweenPos.to = new Vector3(0f, -0.5f, -1f);
		}
		// Starts the fly-out from wherever the item is now, not from a fixed point.
		tweenPos.from = grenadeObj.transform.localPosition;
		tweenPos.ResetToBeginning();
		tweenPos.Play(true);
		// Shrinks from full size to zero with a forward play. This path does not reuse the grow
		// tween in reverse.
		tweenScale.from = Vector3.one;
		tweenScale.to = Vector3.zero;
		tweenScale.ResetToBeginning();
		tweenScale.Play(true);
		yield return new WaitForSeconds(tweenPos.duration + 0.1f);
		AfterWeaponAnimation(weapon, rightSide, countToAdd, weaponConsumableToAdd);
		grenadeObj.alreadyCollected = false;
		GrenadeManager.instance.CollectGrenade(grenadeObj);
		Destroy(tweenPos);
		Destroy(tweenScale);
		Destroy(weaponSpin);
		grenadeObj.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// The argument is used as a local position under Truck.grenadeSpawnPoint, not as a world
	/// position. The crate moves from there to (0, 1.7, 0) while growing from zero. The method
	/// returns the 0.8-second duration so callers can wait for the tween to finish.
	/// </summary>
	private float TweenCrateIntoPosition(Vector3 worldPos)
	{
		PopupCrate.instance.transform.parent = Truck.instance.grenadeSpawnPoint;
		PopupCrate.instance.transform.localPosition = worldPos;
		TweenPosition moveTween = PopupCrate.instance.gameObject.GetComponent<TweenPosition>();
		TweenScale growTween = PopupCrate.instance.gameObject.GetComponent<TweenScale>();
		crateSpin = PopupCrate.instance.gameObject.GetComponent<Spin>();
		moveTween.duration = 0.8f;
		moveTween.from = PopupCrate.instance.transform.localPosition;
		moveTween.to = new Vector3(0f, 1.7f, 0f);
		moveTween.ResetToBeginning();
		growTween.duration = 0.8f;
		growTween.from = Vector3.zero;
		growTween.to = Vector3.one;
		growTween.ResetToBeginning();
		PopupCrate.instance.Show();
		moveTween.Play(true);
		growTween.Play(true);
		return moveTween.duration;
	}

	/// <summary>
	/// Moves the item itself under the spawn point and grows it from zero while it moves to (0,
	/// 1.7, 0). It uses the tweens already on the object and returns their 0.8-second duration.
	/// </summary>
	private float Tween3DObjIntoPosition(Transform obj, Vector3 worldPos)
	{
		obj.parent = Truck.instance.grenadeSpawnPoint;
		obj.localPosition = worldPos;
		obj.localScale = Vector3.zero;
		TweenPosition moveTween = obj.GetComponent<TweenPosition>();
		TweenScale growTween = obj.GetComponent<TweenScale>();
		moveTween.duration = 0.8f;
		moveTween.from = obj.localPosition;
		moveTween.to = new Vector3(0f, 1.7f, 0f);
		growTween.duration = 0.8f;
		growTween.from = Vector3.zero;
		growTween.to = Vector3.one;
		moveTween.Play(true);
		growTween.Play(true);
		return moveTween.duration;
	}

	/// <summary>
	/// The 2D path: loads the icon for the weapon type, sets the count label and starts the crate
	/// sequence with the icon as the reveal.
	/// </summary>
	public void MoveCrateSprite(GrenadeManager.GrenadeType weapon, int countToAdd, Vector3 worldSpawnPos, Vector3 target1Pos, Vector3 target2Pos, bool rightSide, InventoryManager.ComsumableType weaponConsumableToAdd)
	{
		crateSprite.transform.localScale = new Vector3(1f, 1f, 1f);
		crateSprite.mainTexture = (Resources.Load(GrenadeManager.IconFor(weapon)) as Texture2D);
		numLabel.text = countToAdd.ToString();
		transform.localPosition = initPosition;
		moveOutTween.from = target1Pos;
		scaleTween.from = Vector3.zero;
		scaleTween.ResetToBeginning();
		spriteVisuals.transform.localScale = Vector3.zero;
		spriteRoutine = MoveCrateSpriteRoutine(weapon, countToAdd, rightSide, worldSpawnPos, weaponConsumableToAdd);
		StartCoroutine(spriteRoutine);
	}

	private IEnumerator MoveCrateSpriteRoutine(GrenadeManager.GrenadeType weapon, int countToAdd, bool rightSide, Vector3 worldSpawnPos, InventoryManager.ComsumableType weaponConsumableToAdd)
	{
		// Converted to the spawn point's local space, where TweenCrateIntoPosition places the crate.
		Vector3 localSpawnPos = Truck.instance.grenadeSpawnPoint.InverseTransformPoint(worldSpawnPos);
		float dur = TweenCrateIntoPosition(localSpawnPos);
		yield return new WaitForSeconds(dur);
		int secondTenths = 0;
		waitingForClick = true;
		collider.enabled = true;
		while (secondTenths < 40 && waitingForClick)
		{
			yield return new WaitForSeconds(0.1f);
			secondTenths++;
		}
		collider.enabled = false;
		// The icon replaces the 3D item as what is revealed when the crate explodes.
		crateSprite.enabled = true;
		scaleTween.Play(true);
		PopupCrate.instance.Explode();
		yield return new WaitForSeconds(timeToShowWeapon);
		if (weapon == GrenadeManager.GrenadeType.Bucks)
		{
			// Turns the HUD element's world position into this popup's local space, which is the
			// space the tween uses.
			moveOutTween.to = transform.InverseTransformPoint(Hud.instance.coinsLabel.transform.position);
		}
		else if (rightSide)
		{
			moveOutTween.to = transform.InverseTransformPoint(Hud.instance.rightToolbox.transform.position);
		}
		else
		{
			moveOutTween.to = transform.InverseTransformPoint(Hud.instance.leftToolbox.transform.position);
		}
		// Drops the target 200 local units below the HUD element.
		moveOutTween.to.y -= 200f;
		moveOutTween.Play(true);
		scaleTween.Play(false);
		yield return new WaitForSeconds(moveOutTween.duration + 0.1f);
		AfterWeaponAnimation(weapon, rightSide, countToAdd, weaponConsumableToAdd);
		crateSprite.enabled = false;
		ItemCollectMission.ItemCollect collect = default(ItemCollectMission.ItemCollect);
		collect.Type = weapon;
		collect.Amount = countToAdd;
		MissionManager.Singleton.BroadcastMessage("OnItemCollect", collect, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Reads a per-icon counter from KeychainPrefs, with 0 when no value is stored.
	/// </summary>
	private int NumTimesSeenBefore(GrenadeManager.GrenadeType weapon)
	{
		string key = GrenadeManager.IconFor(weapon);
		return KeychainPrefs.GetInt(key + "_seenCrateDrop", 0);
	}

	private void AfterWeaponAnimation(GrenadeManager.GrenadeType weapon, bool rightSide, int numWeaponsToAdd, InventoryManager.ComsumableType weaponConsumableToAdd)
	{
		InventoryManager.instance.AddItemCount(weaponConsumableToAdd, numWeaponsToAdd, InventoryManager.TransactionType.EarnedLevel);
		spriteVisuals.transform.localScale = Vector3.zero;
		int timesSeen = NumTimesSeenBefore(weapon);
		// The counter stops at 2, so later drops only tell "first time" (0) apart from "seen
		// before".
		if (timesSeen < 2)
		{
			string key = GrenadeManager.IconFor(weapon);
			KeychainPrefs.SetInt(key + "_seenCrateDrop", timesSeen + 1);
		}
		PlayAmmoSound();
		if (weapon == GrenadeManager.GrenadeType.Bucks)
		{
			LifetimeStatsTracker.instance.IncrementEarnedRubies(1);
			RoundStatsTracker.instance.IncrementEarnedRubies(1);
			// Only the first ruby drop queues an unlock with EnemyManager.
			if (timesSeen == 0)
			{
				EnemyManager.instance.AddPendingUnlock(GrenadeManager.GrenadeType.Bucks);
			}
		}
		else
		{
			if (rightSide)
			{
				if (timesSeen == 0)
				{
					// A first-time drop leaves the preview button up. Later drops either activate
					// and throb the powerup button (Nuke, RepairKit) or offer an equip button.
					Hud.instance.previewButtonRight.ActivateAndLeaveUp(weapon, false, false);
				}
				else
				{
					switch (weapon)
					{
					case GrenadeManager.GrenadeType.Nuke:
						PowerupActive.ActivateButton(InventoryManager.ComsumableType.Nukes);
						PowerupManager.instance.Throb(InventoryManager.ComsumableType.Nukes);
						break;
					case GrenadeManager.GrenadeType.RepairKit:
						PowerupActive.ActivateButton(InventoryManager.ComsumableType.RepairKits);
						PowerupManager.instance.Throb(InventoryManager.ComsumableType.RepairKits);
						break;
					default:
						ShowWeaponButtonIfNecessary(Hud.instance.previewButtonRight, weapon);
						break;
					}
				}
			}
			else if (timesSeen == 0)
			{
				Hud.instance.previewButtonLeft.ActivateAndLeaveUp(weapon, false, false);
			}
			else
			{
				ShowWeaponButtonIfNecessary(Hud.instance.previewButtonLeft, weapon);
			}
			// Only drops seen before schedule clearing of the toolbox overrides; first-time
			// preview buttons stay up.
			if (timesSeen != 0)
			{
				StartCoroutine(CleanupPreviewButton(5f));
			}
		}
	}

	private void ShowWeaponButtonIfNecessary(WeaponPreviewButton button, GrenadeManager.GrenadeType droppedType)
	{
		// Mallet, ElectFence and FlameBale have their own "already in use" checks: a Big mallet,
		// an active fence, or FlameBale as the current weapon. Any other type is offered for equip
		// only when it is not the current weapon.
		if ((MalletManagerFix.instance.currMalletType != Mallet.MalletType.Big && droppedType == GrenadeManager.GrenadeType.Mallet) || (!ElectricFence.instance.IsActive() && droppedType == GrenadeManager.GrenadeType.ElectFence) || (GrenadeManager.instance.CurrentWeapon != GrenadeManager.GrenadeType.FlameBale && droppedType == GrenadeManager.GrenadeType.FlameBale))
		{
			button.ActivateForEquip(droppedType, false, false, 6f);
			button.SetForEquip();
		}
		else if (droppedType != GrenadeManager.instance.CurrentWeapon && droppedType != GrenadeManager.GrenadeType.ElectFence && droppedType != GrenadeManager.GrenadeType.Mallet && droppedType != GrenadeManager.GrenadeType.FlameBale)
		{
			button.ActivateForEquip(droppedType, false, false, 6f);
			button.SetForEquip();
		}
	}

	/// <summary>
	/// After the given delay, clears both toolbox overrides on the HUD.
	/// </summary>
	private IEnumerator CleanupPreviewButton(float lifetime)
	{
		yield return new WaitForSeconds(lifetime);
		Hud.instance.rightToolboxOverride = null;
		Hud.instance.leftToolboxOverride = null;
	}
}
