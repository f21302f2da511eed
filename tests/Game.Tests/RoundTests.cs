/*
 * Drives the round scene through its player-facing controls and checks driving, damage, healing,
 * repair, weapon buttons and crate pickups. Each test begins with Round.Start, which resets saved
 * state, starts the host, sets the coin balance and enters level 0_0 for one simulated second, so
 * the truck and HUD exist. Tests then act by clicks, direct component calls and Engine.Step, and
 * read results from inventory counts, labels and scene lookups.
 */
using UnityEngine;
using Xunit;
using Item = InventoryManager.ComsumableType;
using Weapon = GrenadeManager.GrenadeType;

/// <summary>The round scene, reached from level select as a player does.</summary>
public static class Round
{
    /// <summary>
    /// Setting GaveStartCoins keeps the first-game 500-coin gift out, so Coins holds just the
    /// requested amount. Passing fresh as false skips Play.Fresh, for callers that prepare state
    /// after their own reset.
    /// </summary>
    public static Truck Start(int coins = 0, bool fresh = true)
    {
        if (fresh)
        {
            Play.Fresh();
        }
        Host.Start();
        KeychainPrefs.SetInt("GaveStartCoins", 1);
        KeychainPrefs.SetInt("Coins", coins);
        Play.Click("Level_0_0");
        Play.Click("btnNormalStart");
        Engine.Step(1f);
        return Truck.instance;
    }
}

public class TruckTests
{
    [Fact]
    public void TheTruckDrivesAtItsSpeedAndScoresTheDistance()
    {
        Truck truck = Round.Start();
        float x = truck.transform.position.x;
        float distance = GameController.instance.distance;
        Engine.Step(1f);
        // About 25 units of x travel in one second score only 7 to 11 distance, so distance is not
        // raw x travel.
        Assert.InRange(truck.transform.position.x - x, 24f, 26f);
        Assert.InRange(GameController.instance.distance - distance, 7f, 11f);
        Assert.Equal(GameController.instance.score.ToString(), Play.Text("lblScore"));
    }

    [Fact]
    public void DamageWarnsAtLowHealthAndEndsTheRoundAtZero()
    {
        Truck truck = Round.Start();
        Host.Send("Enemy1", "OnAttackAnimation");
        // One attack costs 10 health; the slider at 0.9 for 90 health implies a maximum of 100.
        Assert.Equal(90, truck.health);
        Assert.Equal(0.9f, Play.Get<UISlider>("HealthBar").sliderValue, 3);
        Assert.Null(Host.Find("DeadWarning"));
        truck.SetHealth(3);
        // At 3 health one point of damage shows the warning, and 5 more then stop at 0, not below.
        truck.TakeDamage(1);
        Assert.NotNull(Host.Find("DeadWarning"));
        truck.TakeDamage(5);
        Assert.Equal(0, truck.health);
        Engine.Step(2.5f);
        Assert.Equal("挑战失败！", Play.Text("lblGameOver"));
        Assert.NotNull(Host.Find("FailObj"));
    }

    [Fact]
    public void HealingRestoresFullHealthAndTurnsDamageAwayMeanwhile()
    {
        Truck truck = Round.Start();
        truck.SetHealth(90);
        truck.HealToMax();
        // Health stays 90 after 50 damage, so damage is ignored while the heal runs; health is
        // full 2.5 seconds later.
        truck.TakeDamage(50);
        Assert.Equal(90, truck.health);
        Engine.Step(2.5f);
        Assert.True(truck.IsMaxHealth());
        Assert.Equal(1f, Play.Get<UISlider>("HealthBar").sliderValue);
    }

    [Fact]
    public void AnExplosionHurtsByItsDistance()
    {
        Truck truck = Round.Start();
        Vector3 p = truck.transform.position;
        Grenade.ExplosionInfo blast = new Grenade.ExplosionInfo();
        blast.x = p.x + 4f;
        blast.z = p.z;
        blast.power = 40f;
        // Power 40 at 4 units away takes 20 health, from 100 down to 80.
        truck.ApplyDamageFromExplosion(blast);
        Assert.Equal(80, truck.health);
    }

    [Fact]
    public void TheFirstGameGivesTheStartCoinsOnce()
    {
        // Without Round.Start, GaveStartCoins is unset, so the first round adds the 500 start
        // coins to a zero balance.
        Play.StartGame();
        KeychainPrefs.SetInt("Coins", 0);
        Play.Click("Level_0_0");
        Play.Click("btnNormalStart");
        Engine.Step(1f);
        Assert.Equal(500, Play.Count(Item.Coins));
        Play.Get<Truck>("Truck").WinGame(true);
        Engine.Step(3f);
        Play.Click("btnNextInfo");
        Play.Click("btnNextLevel");
        Engine.Step(1f);
        // 200 more after the win, not another 500, shows the start gift is given once.
        Assert.Equal(700, Play.Count(Item.Coins));
    }

    [Fact]
    public void RepairBuysTheRepairWithCoinsAndHealsOrDoesNothingWithout()
    {
        Truck truck = Round.Start(99);
        truck.SetHealth(95);
        // 99 coins cannot pay; at 100 the repair spends all of them, so it costs 100.
        Play.Click("btnRepair");
        Assert.Equal(99, Play.Count(Item.Coins));
        KeychainPrefs.SetInt("Coins", 100);
        Play.Click("btnRepair");
        Engine.Step(1.5f);
        Assert.Equal(0, Play.Count(Item.Coins));
        Assert.True(truck.IsMaxHealth());
        Assert.Null(Host.Find("RightToolbox"));
    }
}

public class WeaponButtonTests
{
    [Fact]
    public void AButtonShowsItsCountAndSwitchesTheWeapon()
    {
        Round.Start();
        // A fresh round holds 100 TNTs, and count labels follow inventory changes at once.
        Assert.Equal("100", Play.Text("btnWeaponTNTs/Count"));
        InventoryManager.instance.AddItemCount(Item.Molotovs, 2, InventoryManager.TransactionType.Gift);
        Assert.Equal("2", Play.Text("btnWeaponMolotovs/Count"));
        Play.Click("btnWeaponMolotovs");
        Assert.Equal(Weapon.Molotov, GrenadeManager.instance.CurrentWeapon);
        Assert.Equal(2, Play.Count(Item.Molotovs));
        InventoryManager.instance.AddItemCount(Item.Bombs, 4, InventoryManager.TransactionType.Gift);
        Assert.Equal("4", Play.Text("WeaponNewBombs/Count"));
        KeychainPrefs.SetInt("UnlockBombs", 1);
        Play.Get<WeaponButtonNew>("WeaponNewBombs").UpdateLock();
        Assert.False(Play.Get<UISprite>("WeaponNewBombs/Lock").enabled);
    }

    [Fact]
    public void ActionsRunWithoutSpendingOnClick()
    {
        Round.Start();
        InventoryManager.instance.AddItemCount(Item.Nukes, 1, InventoryManager.TransactionType.Gift);
        // Nukes wait for a second click on the prompt, which spends the nuke and kills the enemy.
        Play.Click("btnWeaponNukes");
        Assert.NotNull(Host.Find("PowerupNukes"));
        Play.Click("PowerupNukes");
        Assert.Equal(0, Play.Count(Item.Nukes));
        Assert.True(Play.Get<EnemyCharacter>("Enemy1").isDying);
        InventoryManager.instance.AddItemCount(Item.OilBarrel, 1, InventoryManager.TransactionType.Gift);
        InventoryManager.instance.AddItemCount(Item.FlameBale, 1, InventoryManager.TransactionType.Gift);
        Play.Click("btnWeaponOil");
        Assert.NotNull(Host.Find("Slick"));
        Assert.Equal(0, Play.Count(Item.OilBarrel));
        // The oil barrel is spent on click, and its slick is gone just after slickSeconds.
        Engine.Step(OilBarrel.instance.slickSeconds + 0.1f);
        Assert.Null(Host.Find("Slick"));
        Play.Click("btnWeaponFlameBale");
        Assert.Equal(Weapon.FlameBale, GrenadeManager.instance.CurrentWeapon);
    }

    [Fact]
    public void AnEmptyButtonWhilePausedOffersAPackWhosePurchaseActivatesIt()
    {
        Round.Start(500);
        // While the game runs, an empty button does nothing; once paused it opens the buy panel,
        // whose 200-coin pack leaves 300 of 500 and adds 5 Molotovs.
        Play.Click("btnWeaponMolotovs");
        Assert.Null(Host.Find("BuyWeaponPanel"));
        GameController.PauseTimeScale();
        Play.Click("btnWeaponMolotovs");
        Assert.Equal("200", Play.Text("lblBuyWeaponPrice"));
        Play.Click("btnBuyWeapon");
        Assert.Equal(5, Play.Count(Item.Molotovs));
        Assert.Equal(300, Play.Count(Item.Coins));
        Assert.Equal(Weapon.Molotov, GrenadeManager.instance.CurrentWeapon);
        Assert.Null(Host.Find("BuyWeaponPanel"));
        ConsumableItem pack = new ConsumableItem { consumableType = Item.Bombs, numberOfConsumables = 5, consumableType2 = Item.Nukes, numberOfConsumables2 = 2 };
        // The second item type of a pack is granted too.
        InventoryManager.instance.PurchaseItem(pack, InventoryManager.PurchaseType.InGameCurrency);
        Assert.Equal(2, Play.Count(Item.Nukes));
    }
}

public class CrateTests
{
    [Fact]
    public void ACrateSpriteAddsTheItemAndShowsTheFirstFindAndATapSkipsTheWait()
    {
        Round.Start();
        Assert.Null(Host.Find("PopupCrate"));
        CrateItemPopup popup = Hud.instance.crateItemPopup;
        // A Molotov uses the WeaponSlot_1 texture; a tap after 0.9 seconds skips the wait, and the
        // 3 Molotovs land within 3.2 seconds more.
        popup.MoveCrateSprite(Weapon.Molotov, 3, Vector3.zero, Vector3.zero, Vector3.one, true, Item.Molotovs);
        Assert.Equal("WeaponSlot_1", popup.crateSprite.mainTexture.name);
        Engine.Step(0.9f);
        Play.Click("CrateItemPopup");
        Engine.Step(3.2f);
        Assert.Equal(3, Play.Count(Item.Molotovs));
        Assert.Equal("NEW!", Play.Text("PreviewRight/Label"));
        Assert.Equal("WeaponSlot_1", Play.Get<UISprite>("PreviewRight/Icon").spriteName);
        MissionManager.Singleton.SaveActiveMissionsProgress();
        Assert.Equal(3, KeychainPrefs.GetInt("Mission.ItemsCollected"));
        popup.MoveCrateSprite(Weapon.Molotov, 2, Vector3.zero, Vector3.zero, Vector3.one, true, Item.Molotovs);
        // Reset right after a second drop cancels its 2 Molotovs and hides the sprite.
        popup.Reset();
        Engine.Step(6f);
        Assert.Equal(3, Play.Count(Item.Molotovs));
        Assert.False(popup.crateSprite.enabled);
    }

    [Fact]
    public void APooled3DWeaponIsShownThenReturnedAndALaterFindOffersTheEquip()
    {
        Round.Start();
        Hud.instance.crateItemPopup.MoveCrate3DObj(Weapon.Nuke, true, 1, Vector3.zero, true, Item.Nukes);
        Engine.Step(0.9f);
        Play.Click("CrateItemPopup");
        Engine.Step(0.15f);
        // 0.15 seconds after the tap, the pooled Nuke is within 2 units of the truck's grenade
        // spawn point.
        Assert.InRange(Vector3.Distance(Play.Get<Grenade>("Grenade_Nuke").transform.position, Truck.instance.grenadeSpawnPoint.position), 0f, 2f);
        Engine.Step(3.5f);
        // With TNTs marked as seen and another weapon selected, the later TNT find offers EQUIP.
        KeychainPrefs.SetInt(GrenadeManager.IconFor(Weapon.TNTs) + "_seenCrateDrop", 1);
        GrenadeManager.instance.SwitchWeapon(Weapon.Molotov);
        Hud.instance.crateItemPopup.Move3DObjNoCrate(Weapon.TNTs, false, 4, Vector3.zero, false, Item.TNTs);
        Grenade grenade = Play.Get<Grenade>("Grenade_TNTs");
        Assert.False(grenade.alreadyCollected);
        Engine.Step(3.5f);
        // The 4 found TNTs on top of the starting 100 give 104.
        Assert.Equal(104, Play.Count(Item.TNTs));
        Assert.True(grenade.alreadyCollected);
        Assert.Equal("EQUIP", Play.Text("PreviewLeft/Label"));
    }
}
