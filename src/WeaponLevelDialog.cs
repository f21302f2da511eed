/*
 * Shows the weapon info dialog for an unlock, a level-up, an info view or a found ruby. Opening it
 * pauses bear movement and spawning and lowers rendering. Each close path goes through
 * DialogClosed, which undoes this and restores the time scale saved on open. Weapons with upgrade
 * levels get four level rows of stars and bars; on level-up the new level's stars fly in one by
 * one, each calling StarStamped, and OK stays locked until they finish.
 */
using System.Collections;
using UnityEngine;

public class WeaponLevelDialog : Dialog {
  public UILabel level1Desc;
  public UILabel level2Desc;
  public UILabel level3Desc;
  public UILabel level4Desc;

  public UILabel subTitle;
  public UILabel tryMeLabel;
  public UISprite weaponIcon;

  public ParticleHelper levelUpParticles;
  public ParticleHelper levelUpParticles2;

  public UISprite[] lvl1StarFilled;
  public UISprite[] lvl2StarsFilled;
  public UISprite[] lvl3StarsFilled;
  public UISprite[] lvl4StarsFilled;

  public UISprite lvl1Bar;
  public UISprite lvl2Bar;
  public UISprite lvl3Bar;
  public UISprite lvl4Bar;
  public UISprite lvl1Bar2;
  public UISprite lvl2Bar2;
  public UISprite lvl3Bar2;
  public UISprite lvl4Bar2;

  public GameObject lvl1Group;
  public GameObject lvl2Group;
  public GameObject lvl3Group;
  public GameObject lvl4Group;

  public GameObject fbButton;
  public GameObject fbRubyButton;

  public static WeaponLevelDialog instance;
  public bool isActive = false;
  private bool isOkDialog;
	public bool isHighRes = false;

	private string weaponName;
	private int newLevel;
  private GrenadeManager.GrenadeType weaponShown;
  private float timeScaleOnOpen;
  /// <summary>
  /// starsToAnimate is the length of the row being animated, and starsStamped counts finished
  /// fly-ins; StarStamped compares the two.
  /// </summary>
  private int starsToAnimate;
  private int starsStamped;

  public Camera mainCameraLow;
	public Camera mainCameraHigh;
  public Camera mainCameraHigh2;
	public Texture blitTexture;
	public Material blitMaterial;
  private Color myBlue = new Color(0.58f,0.6f,1f,1f);
  public Vector3 initDescriptionPos;

  public void PlayWeaponLevelUpSound() {
    SoundManager.instance.PlaySoundFromResources("Sounds/GUI/SndGUI_level_up", audio, false);
  }

  public void PlayCheckmarkStamp() {
    SoundManager.instance.PlaySoundFromResources("Sounds/GUI/SndGUI_check_mark", audio, false);
  }

  /// <summary>
  /// Sets the static instance before the base Dialog setup runs.
  /// </summary>
  new void Awake() {
    instance = this;
    base.Awake();
  }

  /// <summary>
  /// Clearing the flag here keeps isActive from staying true if the object is disabled or destroyed
  /// without DialogClosed.
  /// </summary>
  void OnDisable() {
    isActive = false;
  }

  void OnDestroy() {
    isActive = false;
  }

  public bool ShowWeaponDialog(GrenadeManager.GrenadeType weaponType, bool onLevelUp, bool fromInfo) {
    // The level-up path stores no focus, so clearing it here keeps DoNoClick from restoring a
    // selection saved by an earlier opening.
    focusHistory = null;
    timeScaleOnOpen = Time.timeScale;
    var iconName = GrenadeManager.IconFor(weaponType);
    weaponIcon.spriteName = iconName;
    weaponIcon.MakePixelPerfect();
    weaponShown = weaponType;
  
    // Subtitle precedence: fromInfo beats onLevelUp, which beats the unlocked text. A ruby
    // overrides all three below.
    if (fromInfo) {
      subTitle.text = "DETAILS";
    } else if (onLevelUp) {
      subTitle.text = "LEVEL UP!";
    } else {
      subTitle.text = "UNLOCKED!";
    }

    string wdesc = string.Empty;
    GrenadeUpgrade weapon = null;
    if(weaponType == GrenadeManager.GrenadeType.Bucks) {
        subTitle.text = "Ruby Found!";
        weaponName = "Ruby";
        wdesc = "Rubies can be used to unlock new zones and zany weapons! They can also be used to skip missions and unlock new bears! You can request and share Rubies with your friends too!";
    }else{   
        weapon = GrenadeUpgradeManager.instance.GetGrenadeUpgrade(weaponType);
        // An unknown weapon returns false before anything is paused, so the caller knows no dialog
        // is shown.
        if (weapon == null) {
            return false;
        }
        weaponName = weapon.grenadeName;
        wdesc = weapon.grenadeDescription;
    }
    EnemyManager.instance.pauseBearMovement = true;
    EnemyManager.instance.pauseBearSpawning = true;
    isActive = true;

    QualitySet.instance.SetRenderNull();
    bool needFBButton = false;

    tryMeLabel.text = "Try Now?";

    if (weapon == null || !weapon.hasUpgradeLevels) {
      tryMeLabel.enabled = true;
      // Generic dialog. Use OK button? Like for rubies.
      if(InventoryManager.GetConsumableCount(GrenadeManager.instance.grenadeToConsumable[weaponType]) > 0 && (weaponType == GrenadeManager.GrenadeType.FlameBale || weaponType == GrenadeManager.GrenadeType.Mallet || weaponType == GrenadeManager.GrenadeType.ElectFence)){
        isOkDialog = false;
      	focusHistory = UICamera.selectedObject;
        ShowYesNo(weaponName, wdesc, "YES", "NO", DoYesClick, DoNoClick, true);
      }else{
      	tryMeLabel.enabled = false;
      isOkDialog = true;
      focusHistory = UICamera.selectedObject;
      ShowOk(weaponName, wdesc, "OK", DoNoClick, true);
      }
      DisableLevelsStuff();
    } else {
      // Back on after a generic dialog turned them off.
      lvl1Group.SetActiveRecursively(true);
      lvl2Group.SetActiveRecursively(true);
      lvl3Group.SetActiveRecursively(true);
      lvl4Group.SetActiveRecursively(true);
		bodyLabel.cachedTransform.localPosition = initDescriptionPos;
      int currentLevel = weapon.GetCurrentLevel();
      newLevel = currentLevel + 1;
      var grenadeUpgLevel1 = weapon.GetUpgradeInfo(1);
      var grenadeUpgLevel2 = weapon.GetUpgradeInfo(2);
      var grenadeUpgLevel3 = weapon.GetUpgradeInfo(3);
      var grenadeUpgLevel4 = weapon.GetUpgradeInfo(4);
      level1Desc.text = grenadeUpgLevel1.dialogDescription;
      level2Desc.text = grenadeUpgLevel2.dialogDescription;
      level3Desc.text = grenadeUpgLevel3.dialogDescription;
      level4Desc.text = grenadeUpgLevel4.dialogDescription;
      // All bars start grey, and EnableStars and StarStamped turn the reached ones blue.
      lvl1Bar.color = Color.gray;
      lvl2Bar.color = Color.gray;
      lvl3Bar.color = Color.gray;
      lvl4Bar.color = Color.gray;
      lvl1Bar2.color = Color.gray;
      lvl2Bar2.color = Color.gray;
      lvl3Bar2.color = Color.gray;
      lvl4Bar2.color = Color.gray;
      // The level-up form shows an OK button labelled YES that stays disabled and not dismissable
      // until the star animation ends.
      if (onLevelUp) {
        canDismiss = false;
        tryMeLabel.enabled = false;
        isOkDialog = true;
        ShowOk(weapon.grenadeName, weapon.grenadeDescription, "YES", DoNoClick, true);
        SetOkEnabled(false);
        // Turn on particles
        if (levelUpParticles != null) {
          levelUpParticles.ActivateAndPlay();
          levelUpParticles2.ActivateAndPlay();
          PlayWeaponLevelUpSound();
        }
        // Enable stars and animate onto screen
        EnableStars(lvl1StarFilled, (currentLevel > 1), 1);
        EnableStars(lvl2StarsFilled, (currentLevel > 2), 2);
        EnableStars(lvl3StarsFilled, (currentLevel > 3), 3);
        EnableStars(lvl4StarsFilled, (currentLevel > 4), 4);
        // Only levels 1 to 4 start an animation, and with it the coroutine that re-enables OK and
        // dismissal.
        if (currentLevel == 1) {
        	EnableAnimateStars(lvl1StarFilled);
        }else if (currentLevel == 2) {
            EnableAnimateStars(lvl2StarsFilled);          
        }else if (currentLevel == 3) {
        	EnableAnimateStars(lvl3StarsFilled);
        }else if (currentLevel == 4) {
        	EnableAnimateStars(lvl4StarsFilled);
        } 
        needFBButton = true;
      } else {
        EnableStars(lvl1StarFilled, (currentLevel >= 1), 1);
        EnableStars(lvl2StarsFilled, (currentLevel >= 2), 2);
        EnableStars(lvl3StarsFilled, (currentLevel >= 3), 3);
        EnableStars(lvl4StarsFilled, (currentLevel >= 4), 4);
        // Offering YES/NO needs the weapon to map to a consumable the player holds. The
        // ContainsKey check keeps the lookup from failing for weapons with no consumable.
        if (GrenadeManager.instance.grenadeToConsumable.ContainsKey(weaponType) && InventoryManager.GetConsumableCount(GrenadeManager.instance.grenadeToConsumable[weaponType]) > 0) {
          tryMeLabel.enabled = true;
          isOkDialog = false;
          focusHistory = UICamera.selectedObject;
          ShowYesNo(weapon.grenadeName, weapon.grenadeDescription, "YES", "NO", DoYesClick, DoNoClick, true);
        } else {
          tryMeLabel.enabled = false;
          isOkDialog = true;
          focusHistory = UICamera.selectedObject;
          ShowOk(weapon.grenadeName, weapon.grenadeDescription, "OK", DoNoClick, true);
        }
        needFBButton = false;
      }
    }

	  // The ruby share button appears only for rubies, and the plain share button only on
	  // level-up. A hideAllFB value of 1 hides both.
	  if(weaponType == GrenadeManager.GrenadeType.Bucks)
		  NGUITools.SetActive(fbRubyButton,true);
	  else
	  	NGUITools.SetActive(fbRubyButton,false);
    if (needFBButton)
      NGUITools.SetActive(fbButton,true);
    else
      NGUITools.SetActive(fbButton,false);
    if (GameParameters.hideAllFB == 1) {
      NGUITools.SetActive(fbButton,false);
      NGUITools.SetActive(fbRubyButton,false);
    }

	  // Puts the time scale back to its value on entry, whatever the dialog calls in between set
	  // it to.
	  Time.timeScale = timeScaleOnOpen;
    return true;
  }

  public void ShareClicked() {
    Debug.Log("Share clicked, weapon name = " + weaponName);
  }

  private void DisableLevelsStuff() {
    lvl1Group.SetActiveRecursively(false);
    lvl2Group.SetActiveRecursively(false);
    lvl3Group.SetActiveRecursively(false);
    lvl4Group.SetActiveRecursively(false);
  }

  private void EnableStars(UISprite[] stars, bool turnOn, int lvl) {
    foreach (var s in stars) {
      s.enabled = turnOn;
    }

    // Turning stars off leaves the bar colours alone; ShowWeaponDialog greys all bars beforehand.
    if (turnOn) {
      if (lvl == 1) {
        lvl1Bar.color = myBlue;
      }
      if (lvl == 2) {
        lvl2Bar.color = myBlue;
      }
      if (lvl == 3) { 
        lvl3Bar.color = myBlue;
      }
      if (lvl == 4) { 
        lvl4Bar.color = myBlue;
      }
      if (lvl == 1) {
        lvl1Bar2.color = myBlue;
      }
      if (lvl == 2) {
        lvl2Bar2.color = myBlue;
      }
      if (lvl == 3) { 
        lvl3Bar2.color = myBlue;
      }
      if (lvl == 4) { 
        lvl4Bar2.color = myBlue;
      }
    }
  }

  /// <summary>
  /// Each star's TweenPosition calls this when the star lands. After the last one, the bars of the
  /// level equal to the stamp count turn blue: after the second stamp of a two-star row, the level
  /// 2 bars.
  /// </summary>
  public void StarStamped() {
    starsStamped++;
    PlayCheckmarkStamp();
    if (starsStamped == starsToAnimate) {
      // Animate end of bar filling in
      if (starsStamped == 1) {
        lvl1Bar.color = myBlue;
        lvl1Bar2.color = myBlue;
      } else if (starsStamped == 2) {
        lvl2Bar.color = myBlue;
        lvl2Bar2.color = myBlue;
      } else if (starsStamped == 3) { 
        lvl3Bar.color = myBlue;
        lvl3Bar2.color = myBlue;
      } else if (starsStamped == 4) { 
        lvl4Bar.color = myBlue;
        lvl4Bar2.color = myBlue;
      }
    }
  }

  private void EnableAnimateStars(UISprite[] stars) {
    // stars are expected unchecked.
    var startWait = 0.5f;
    var animTime = 0.6f;
    var starCount = 0;
    starsToAnimate = stars.Length;
    starsStamped = 0;
    // The tweens of an earlier animation go before new ones are added.
    CleanupStars(stars);
    foreach (var s in stars) {
      s.enabled = false;
      var ts = s.gameObject.AddComponent<TweenScale>();
      ts.method = UITweener.Method.EaseIn;
      ts.enabled = false;
      ts.from = new Vector3(450,450,1);
      ts.to = s.cachedTransform.localScale;
      ts.delay = startWait;
      // The sprite stays hidden until its own delay passes, so it is not seen at its start pose
      // before its tweens begin.
      StartCoroutine(DelayedActivateStar(s, startWait));
      ts.duration = animTime;
      var tp = s.gameObject.AddComponent<TweenPosition>();
      tp.to = s.cachedTransform.localPosition;
      tp.method = UITweener.Method.EaseIn;
      var from = tp.to;
      // Each star drops from 550 units above its resting place. The x offset depends on its index:
      // -150 for the first, none for the second, +150 for the third and +250 for the fourth.
      from.y += 550;
      if (starCount == 0) {
        from.x -= 150;
      } else if (starCount == 2) {
        from.x += 150;
      } else if (starCount == 3) {
        from.x += 250;
      }
      tp.from = from;
      tp.delay = startWait;
      tp.duration = animTime;
      tp.eventReceiver = gameObject;
      tp.callWhenFinished = "StarStamped";
      tp.Play(true);
      s.cachedTransform.localScale = ts.from;
      s.cachedTransform.localPosition = tp.from;
      ts.Play(true);
      startWait += 0.7f;
      starCount++;
    }
    // After the loop, startWait is 0.5 plus 0.7 per star. For three stars that is 2.6, so OK
    // unlocks at 3.1 seconds, after the last landing at 2.5.
    StartCoroutine(DelayedActivateDismiss(startWait));
  }

  IEnumerator DelayedActivateDismiss(float del) {
    yield return new WaitForSeconds(del + 0.5f);
    SetOkEnabled(true);
    canDismiss = true;
  }
  IEnumerator DelayedActivateStar(UISprite s, float del) {
    yield return new WaitForSeconds(del);
    s.enabled = true;
  }

  private void CleanupStars(UISprite[] stars) {
    foreach (var s in stars) {
      var ts = s.GetComponent<TweenScale>();
      Destroy(ts);
      var tp = s.GetComponent<TweenPosition>();
      Destroy(tp);
    }
  }

  void DoYesClick() {
    // Trying the weapon equips it and refreshes the power-up buttons.
    // GameController.ResetTimeScale runs after DialogClosed, so its time scale replaces the one
    // restored there.
    GrenadeManager.instance.SwitchWeapon(weaponShown);
    Debug.LogError("XXXXXXXXXXXXXXXXXXXXXXXXXXX");
    PowerupActive.Refresh();
    DialogClosed();
    GameController.ResetTimeScale();
  }

  void DoNoClick() {
    // Hands UI focus back to whatever was selected when the dialog opened.
    if (focusHistory != null) {
      UICamera.selectedObject = focusHistory;
    }
    DialogClosed();
  }

  /// <summary>
  /// Undoes what ShowWeaponDialog set on open: the enemy pause, the active flag, the time scale and
  /// the render quality.
  /// </summary>
  void DialogClosed() {
    if (levelUpParticles != null) {
      levelUpParticles.Deactivate();
      levelUpParticles2.Deactivate();
    }
    EnemyManager.instance.pauseBearMovement = false;
    EnemyManager.instance.pauseBearSpawning = false;
    isActive = false;
    Time.timeScale = timeScaleOnOpen;
    QualitySet.instance.ResetQuality();
    PowerupActive.ActivateAvailButtons();
  }

  public void CloseOnBack() {
    // The back key maps to the only button of an OK dialog, or to NO on a YES/NO dialog.
    if (isOkDialog) {
      OkClicked();
    } else {
      NoClicked();
    }
  }
}
