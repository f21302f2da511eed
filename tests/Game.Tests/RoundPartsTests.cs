/*
 * Tests of in-round parts, each inside a round started by Round.Start: HUD popups, weapon upgrades
 * earned by kills, the unlock dialogs, tutorial steps and drop items. Popups are checked by where
 * they land on the UI camera and by what they set on their label and textures. Upgrades are driven
 * by sending kill messages and read back from GrenadeUpgradeManager and KeychainPrefs.
 */
using UnityEngine;
using Xunit;
using Item = InventoryManager.ComsumableType;
using Weapon = GrenadeManager.GrenadeType;

public class HudPopupTests
{
    /// <summary>
    /// Builds a popup with a label, a special texture and tweens that start disabled, so they run
    /// only when the popup starts them. The frame lets the new components start.
    /// </summary>
    private static HudPopup MakePopup()
    {
        Round.Start();
        GameObject go = new GameObject("Popup");
        HudPopup popup = go.AddComponent<HudPopup>();
        popup.label = Build.Label("Text", go);
        popup.label.gameObject.AddComponent<TweenAlpha>().enabled = false;
        popup.specialText = Build.Comp<UITexture>("Special", go);
        go.AddComponent<TweenPosition>().enabled = false;
        go.AddComponent<TweenScale>().enabled = false;
        go.AddComponent<TweenRotation>().enabled = false;
        Engine.Frame();
        return popup;
    }

    [Fact]
    public void AMessageIsPlacedOverItsWorldPointAndClearedAfterItsTime()
    {
        HudPopup popup = MakePopup();
        Vector3 world = new Vector3(3f, 2f, 5f);
        Vector3 shown = popup.Show(world, "Hit!", 1f);
        // A world point goes through the game camera to viewport space, then through the UI camera
        // back to world space, with z set to 0.
        Vector3 expected = SceneManager.GetInstance.UICamera.ViewportToWorldPoint(GameController.instance.mainGameCamera.WorldToViewportPoint(world));
        Assert.Equal("Hit!", popup.label.text);
        Assert.Equal(new Vector3(expected.x, expected.y, 0f), shown);
        Vector3 up = popup.ShowAndFadeUp(world, "Up!");
        // The fade-up tween ends 60 units above the returned position.
        Assert.Equal(up.y + 60f, popup.GetComponent<TweenPosition>().to.y);
        // After 2.7 seconds the text is cleared to an empty string.
        Engine.Step(2.7f);
        Assert.Equal("", popup.label.text);
    }

    [Fact]
    public void APlusPopupFliesToTheScoreAndScoresItsPoints()
    {
        HudPopup popup = MakePopup();
        int score = GameController.instance.score;
        Vector3 world = new Vector3(3f, 2f, 5f);
        Vector3 expected = SceneManager.GetInstance.UICamera.ViewportToWorldPoint(GameController.instance.mainGameCamera.WorldToViewportPoint(world));
        Assert.Equal(new Vector3(expected.x, expected.y, 0f), popup.Show(world, "+40x"));
        // A second plus popup replaces the text and doubles the label scale. After 1.6 seconds the
        // score has grown by at least the 40 + 10.
        popup.Show(world, "+10x");
        Assert.Equal("+10x", popup.label.text);
        Assert.Equal(Vector3.one * 2f, popup.label.transform.localScale);
        Engine.Step(1.6f);
        Assert.InRange(GameController.instance.score - score, 50, 70);
    }

    [Fact]
    public void CriticalAndBullseyeShowTheirImages()
    {
        HudPopup popup = MakePopup();
        popup.Show(Vector3.zero, "Critical!");
        Assert.Equal("Critical", popup.specialText.mainTexture.name);
        Assert.True(popup.specialText.enabled);
        // Bullseye also sets the combo texture, which is disabled again within 1.1 seconds.
        popup.Show(Vector3.zero, "Bullseye!");
        Assert.Equal("Bullseye", popup.specialText.mainTexture.name);
        Assert.True(popup.specialText.enabled);
        Assert.Equal("Bullseye", Play.Get<UITexture>("ComboTexture").mainTexture.name);
        Engine.Step(1.1f);
        Assert.False(Play.Get<UITexture>("ComboTexture").enabled);
        popup.ShowTapMe(Vector3.zero, "Tap me!");
        Assert.Equal(Color.white, popup.label.color);
    }
}

public class UpgradeTests
{
    /// <summary>
    /// Sends the kill message to Enemy2 the given number of times, with TNTs passed as its int
    /// value.
    /// </summary>
    private static void Kill(int times)
    {
        GameObject enemy = Host.Find("Enemy2");
        for (int i = 0; i < times; i++) enemy.SendMessage("OnDestroyedWith", (int)Weapon.TNTs);
    }

    [Fact]
    public void KillsByAWeaponLevelItUpAt750()
    {
        Round.Start();
        Play.Get<EnemyCharacter>("Enemy1").Kill(Weapon.TNTs, false);
        // One real kill plus 748 messages makes 749, one short of 750. The 750th kill raises the
        // level to 1, and the level is saved under its key.
        Kill(748);
        GrenadeUpgrade upgrade = GrenadeUpgradeManager.instance.GetGrenadeUpgrade(Weapon.TNTs);
        Assert.Equal(0, upgrade.GetCurrentLevel());
        Assert.Equal("+749 XP", Play.Text("lblXP"));
        Assert.Equal(1, upgrade.KillsNeededToLevel());
        Kill(1);
        Assert.Equal(1, upgrade.GetCurrentLevel());
        Assert.Equal(1, KeychainPrefs.GetInt("GrenadeUpgrade.TNTs.Level"));
        Assert.Equal("LEVEL UP!", Play.Text("PreviewLeft/Label"));
    }

    [Fact]
    public void AtTheTopLevelKillsNoLongerLevelUp()
    {
        Play.Fresh();
        // Saved at level 4, with kills just below a level-up. Further kills leave the level at 4,
        // report no progress and price the next level at 0.
        KeychainPrefs.SetInt("GrenadeUpgrade.TNTs.Level", 4);
        KeychainPrefs.SetInt("GrenadeUpgrade.TNTs.LevelKills", 749);
        Round.Start(0, false);
        GrenadeUpgrade upgrade = GrenadeUpgradeManager.instance.GetGrenadeUpgrade(Weapon.TNTs);
        Kill(800);
        Assert.Equal(4, upgrade.GetCurrentLevel());
        Assert.Null(upgrade.GetCurrentLevelProgress());
        Assert.Equal(0, upgrade.GetUpgradePriceRubies());
    }

    [Fact]
    public void TheDisplayShowsLevelStarsProgressAndNextPrice()
    {
        Round.Start();
        // 750 kills reach level 1, and the 375 after that are half of the next 750. The one lit
        // star, the ring and the bar all show this: 375 / 750 = 0.5.
        Kill(750 + 375);
        GameObject go = new GameObject("UpgradeDisplay");
        go.SetActive(false);
        GrenadeUpgradeDisplay display = go.AddComponent<GrenadeUpgradeDisplay>();
        UILabel price = Build.Label("Price", go);
        display.unlockLevelPrice = price;
        // The fields are set by name while the object is inactive, so they are in place when it is
        // enabled.
        Build.Set(display, "nextLevelDescLabel", Build.Label("Desc", go));
        Build.Set(display, "grenadeType", Weapon.TNTs);
        UISprite[] stars = { Build.Sprite("S1", go), Build.Sprite("S2", go), Build.Sprite("S3", go), Build.Sprite("S4", go) };
        Build.Set(display, "filledStars", stars);
        UISprite ring2 = Build.Sprite("Ring2", go);
        Build.Set(display, "radialProgress2", ring2);
        UISlider bar = Build.Comp<UISlider>("Bar", go);
        Build.Set(display, "killsProgressBar", bar);
        go.SetActive(true);
        Engine.Frame();
        Assert.Equal("Level 2: more damage", Play.Text("UpgradeDisplay/Desc"));
        Assert.Equal("20", price.text);
        Assert.Equal(Color.red, price.color);
        Assert.Equal(new[] { true, false, false, false }, System.Array.ConvertAll(stars, s => s.enabled));
        Assert.Equal(0.5f, ring2.fillAmount);
        Assert.True(bar.gameObject.activeSelf);
        Assert.Equal(0.5f, bar.sliderValue);
    }

    [Fact]
    public void PendingUnlocksShowTheWeaponDialogInTurnAndResetZeroesUpgrades()
    {
        Round.Start();
        Kill(750);
        WeaponLevelDialog.instance.ShowWeaponDialog(Weapon.Bucks, false, false);
        // The first dialog is closed before the pending unlock is queued and its dialog runs.
        Play.Click("WeaponLevelDialog_ok");
        EnemyManager.instance.AddPendingUnlock(Weapon.TNTs);
        EnemyManager.instance.StartCoroutine(EnemyManager.instance.PlayUnlockLevelDialogs());
        Assert.Equal("UNLOCKED!", Play.Text("WeaponLevelDialog/SubTitle"));
        Assert.Equal("WeaponSlot_3", Play.Get<UISprite>("WeaponLevelDialog/WeaponIcon").spriteName);
        Assert.NotNull(Host.Find("WeaponLevelDialog/Level1Group/Bar"));
        Assert.True(EnemyManager.instance.pauseBearMovement);
        GrenadeManager.instance.SwitchWeapon(Weapon.Molotov);
        // Saying yes closes the dialog and switches from Molotov to the unlocked TNTs.
        Play.Click("WeaponLevelDialog_yes");
        Assert.False(WeaponLevelDialog.instance.isActive);
        Assert.Equal(Weapon.TNTs, GrenadeManager.instance.CurrentWeapon);
        Play.Click("btnResetUpgrades");
        Play.Click("Dialog_yes");
        Assert.Equal(0, GrenadeUpgradeManager.instance.GetGrenadeUpgrade(Weapon.TNTs).GetCurrentLevel());
    }
}

public class TutorialAndDropTests
{
    [Fact]
    public void TutorialStepsShowTheirHintsInTurn()
    {
        Round.Start();
        UITutorialPanel tutorial = UITutorialPanel.Instance;
        Assert.True(tutorial.IsTutorial);
        // Step 0 stops time and shows its hint. Each later step removes or keeps hints as
        // asserted, and StepOver removes the overlay.
        tutorial.Step0Func();
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Host.Find("TutorialStep0"));
        tutorial.Step1Func();
        Assert.Null(Host.Find("TutorialStep0"));
        Assert.NotNull(Host.Find("TutorialStep1/Sprite"));
        // Step 2 runs with the weapon select dialog open.
        WeaponSelectDialog.Instance.gameObject.SetActive(true);
        tutorial.Step2Func();
        Assert.NotNull(Host.Find("DragHint"));
        Assert.NotNull(Host.Find("TutorialStep1/Background"));
        tutorial.Step3Func();
        Assert.NotNull(Host.Find("TutorialStep3"));
        tutorial.StepOver();
        Assert.Null(Host.Find("TutorialOverlay"));
    }

    [Fact]
    public void ADropItemSpawnsDropsAndIsCollected()
    {
        Round.Start();
        // Includes inactive children, so an item parked under CoinManager is found. Spawn parents
        // it to the truck.
        GameDropItem item = CoinManager.instance.GetComponentsInChildren<GameDropItem>(true)[0];
        item.Spawn(1f, Truck.instance.transform.position);
        Assert.Same(Truck.instance.transform, item.transform.parent);
        item.DropWithForces();
        // Once collected, the item gives one coin, turns itself off and goes back under
        // CoinManager. The script-driven drop then gives a second coin.
        Engine.Step(0.5f);
        Engine.Step(2f);
        Assert.Equal(1, Play.Count(Item.Coins));
        Assert.False(item.gameObject.activeSelf);
        Assert.Same(CoinManager.instance.transform, item.transform.parent);
        item.Spawn(1f, Vector3.zero);
        item.DropWithScript();
        Engine.Step(1.5f);
        Assert.Equal(2, Play.Count(Item.Coins));
    }
}
