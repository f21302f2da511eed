/*
 * Tests of the inventory, stamina, level select and scene loading, each started on emptied prefs
 * through Play.Fresh, StartGame or StartAway. Counts are written and read back through
 * KeychainPrefs, and the UI is read through labels found by path. Several tests call Play.Restart
 * followed by Host.Start, which keeps the saved prefs, to check what a second start does with
 * values the first start saved.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using Tili = InventoryManager.ComsumableType;

public class InventoryTests
{
    [Fact]
    public void AddedCountIsReadBackThroughKeychainPrefsAndShownOnTheRegisteredLabels()
    {
        Play.StartGame();
        InventoryManager.instance.AddItemCount(Tili.Bucks, 250, InventoryManager.TransactionType.EarnedLevel);
        // The weapon-type overload adds to the same "Bucks" count, so 250 − 50 reads back as 200.
        InventoryManager.instance.AddItemCount(GrenadeManager.GrenadeType.Bucks, -50, InventoryManager.TransactionType.Spent);
        Assert.Equal(200, KeychainPrefs.GetInt("Bucks"));
        InventoryManager.instance.RegisterConsumableText(Tili.Bucks, Play.Get<UILabel>("lblZuanshi"));
        // Once the label is registered, the later gift of 5 is written to it at once: 200 + 5
        // shows as "205".
        InventoryManager.instance.AddItemCount(Tili.Bucks, 5, InventoryManager.TransactionType.Gift);
        Assert.Equal("205", Play.Text("lblZuanshi"));
    }

    [Fact]
    public void FirstRunGrantsTntsAndFullStaminaOnlyOnce()
    {
        Play.StartGame();
        Assert.Equal(100, Play.Count(Tili.TNTs));
        Assert.Equal(SYNONIAGameParameters.MaxTiLi, Play.Count(Tili.Tili));
        // The counts are overwritten, and the restart keeps them. A second Host.Start must leave 3
        // and 0 as they are instead of granting the first-run amounts again.
        KeychainPrefs.SetInt("TNTs", 3);
        KeychainPrefs.SetInt("Tili", 0);
        Play.Restart();
        Host.Start();
        Assert.Equal(3, Play.Count(Tili.TNTs));
        Assert.Equal(0, Play.Count(Tili.Tili));
    }

    [Fact]
    public void EquipStateComesFromTheStoresEquipableItems()
    {
        Play.StartGame();
        StoreItem classic = StoreManager.instance.GetProductList()["Truck_Classic"];
        StoreItem space = StoreManager.instance.GetProductList()["Truck_Space"];
        // With nothing equipped yet, the default is the same StoreItem object found in the store's
        // product list, not a copy.
        Assert.Same(classic, InventoryManager.instance.GetCurrentlyEquipped(StoreManager.EquipType.Truck));
        InventoryManager.instance.EquipItem(space, true);
        Assert.Equal("Truck_Space", KeychainPrefs.GetString("EQUIPPED.Truck"));
        InventoryManager.instance.EquipDefault(StoreManager.EquipType.Truck);
        Assert.True(InventoryManager.instance.IsEquipped(classic));
    }
}

public class StaminaTests
{
    /// <summary>
    /// Uses the panel's own clock conversion so that the saved times below are in the same whole
    /// seconds the countdown arithmetic uses.
    /// </summary>
    private static int Now()
    {
        return LevelSelectPanel.ConvertDateTimeInt(DateTime.Now);
    }

    /// <summary>
    /// Saves a stamina count, a last-save time secondsAway in the past and the seconds left on the
    /// countdown, then starts the host so that it reads all three.
    /// </summary>
    private static void StartAway(int tili, int secondsAway, int nextTime)
    {
        Play.Fresh();
        KeychainPrefs.SetInt("Tili", tili);
        KeychainPrefs.SetInt("LastTime", Now() - secondsAway);
        KeychainPrefs.SetInt("NextTime", nextTime);
        Host.Start();
    }

    [Fact]
    public void PointsComeBackForTheTimeAwayAndTheRemainderShortensTheCountdown()
    {
        // Of the 750 seconds away, 300 finish the running countdown (6) and 300 more give another
        // point (7). The 150 that remain leave 300 − 150 = 150 on the new countdown, and the range
        // allows a tick.
        StartAway(5, 750, 300);
        Assert.Equal(7, Play.Count(Tili.Tili));
        Assert.Equal("7/10", Play.Text("lblTili"));
        Assert.InRange(KeychainPrefs.GetInt("NextTime"), 149, 150);
    }

    [Fact]
    public void PointsComeBackNoFurtherThanTheCap()
    {
        // 900 seconds would give three points from 9, but the count stops at 10. The countdown
        // goes back to a full 300, and no countdown label is active.
        StartAway(9, 900, 300);
        Assert.Equal(10, Play.Count(Tili.Tili));
        Assert.Equal(300, KeychainPrefs.GetInt("NextTime"));
        Assert.Null(Host.Find("lblOffTime"));
    }

    [Fact]
    public void APointGrantedWhileOpenSavesItsTimeSoTheNextStartDoesNotGrantItAgain()
    {
        Play.StartGame();
        LevelSelectPanel panel = LevelSelectPanel.Instance;
        InventoryManager.instance.AddItemCount(Tili.Tili, -5, InventoryManager.TransactionType.None);
        panel.lastTime = Now() - 300;
        // m_next is private, so it is set by reflection. Setting it to now makes the very next
        // frame grant a point.
        typeof(LevelSelectPanel).GetField("m_next", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, Now());
        Engine.Frame();
        Assert.Equal(6, Play.Count(Tili.Tili));
        // After the grant the countdown restarts at 300 seconds, which shows as 05:00.
        Assert.Equal("05:00", Play.Text("lblOffTime"));
        Assert.InRange(KeychainPrefs.GetInt("LastTime"), Now() - 2, Now());
        Play.Restart();
        // Starting again must give nothing extra for the 300 seconds, because the grant saved
        // LastTime as now.
        Host.Start();
        Assert.Equal(6, Play.Count(Tili.Tili));
    }

    [Fact]
    public void WithNoStaminaLeftALevelDoesNotStart()
    {
        Play.Fresh();
        KeychainPrefs.SetInt("Tili", 0);
        Host.Start();
        Play.Click("Level_0_0");
        Play.Click("btnNormalStart");
        Engine.Step(1);
        // The message appears, no scene is loaded and the count stays at 0.
        Assert.Equal("体力不足", Play.Text("CommonMessage"));
        Assert.Equal("LevelSelect", Application.loadedLevelName);
        Assert.Equal(0, Play.Count(Tili.Tili));
    }
}

public class LevelSelectTests
{
    [Fact]
    public void ALevelShowsItsTaskAndOnlyAnOpenLevelItsDrop()
    {
        Play.StartGame();
        Play.Click("Level_0_1");
        Assert.Equal("消灭12只怪物", Play.Text("lblTaskContent"));
        // Level_0_1 shows its task but no drop item. The open Level_0_0 shows its drop sprite and
        // amount.
        Assert.Null(Host.Find("TaskItem"));
        Play.Click("Level_0_0");
        Assert.Equal("行驶500米", Play.Text("lblTaskContent"));
        Assert.Equal("gold_1", Play.Get<UISprite>("TaskItemsSprite").spriteName);
        Assert.Equal("200", Play.Text("TaskItemNums"));
    }

    [Fact]
    public void StartSpendsAPointAndLoadsTheRoundForThatLevel()
    {
        Play.StartGame();
        Play.Click("Level_2_3");
        Play.Click("btnNormalStart");
        Engine.Step(1);
        Assert.Equal("ChaseScene", Application.loadedLevelName);
        Assert.Equal(9, Play.Count(Tili.Tili));
        BattleSceneInfo info = SceneManager.GetInstance.CurrentBattleInfo;
        // The gate and level ids come from the button name Level_2_3.
        Assert.Equal(new[] { 2, 3 }, new[] { info.gateId, info.levelId });
        Assert.Equal(LevelSceneType.LevelScene_SenLin, info.type);
    }

    [Fact]
    public void EndlessStartsFromItsPanelAndTheBossButtonOpensTheBossPanel()
    {
        Play.StartGame();
        Play.Click("btnBoss");
        Assert.NotNull(Host.Find("BossPanel"));
        Play.Click("btnEndless");
        Play.Click("btnEndlessStart");
        Engine.Step(1);
        Assert.Equal("ChaseScene", Application.loadedLevelName);
        Assert.Equal(LevelSceneType.LevelScene_Endless, SceneManager.GetInstance.CurrentBattleInfo.type);
        Assert.Equal(9, Play.Count(Tili.Tili));
        // Winning, then letting 3 seconds pass, makes the round score positive. On fresh prefs it
        // becomes the saved best score.
        Play.Get<Truck>("Truck").WinGame(true);
        Engine.Step(3f);
        Assert.True(GameController.instance.score > 0);
        Assert.Equal(GameController.instance.score, KeychainPrefs.GetInt("bestScore"));
    }

    [Fact]
    public void LoadingShowsThePanelAndIgnoresASecondRequest()
    {
        Play.StartGame();
        SceneManager.GetInstance.CurrentBattleInfo = new BattleSceneInfo(LevelSceneType.LevelScene_ShaMo, 1, 0);
        SceneManager.GetInstance.LoadToScene(SceneType.SceneType_NormalLevel);
        // Partway into the first load, the second request must change neither the loading panel
        // nor the scene that finally loads.
        Engine.Step(0.2f);
        SceneManager.GetInstance.LoadToScene(SceneType.SceneType_LevelSelect);
        Assert.NotNull(Host.Find("LoadingPanel"));
        Assert.InRange(Play.Get<UISlider>("LoadingSlider").sliderValue, 0.5f, 1f);
        Engine.Step(1);
        Assert.Equal("ChaseScene", Application.loadedLevelName);
        Assert.Null(Host.Find("LoadingPanel"));
        Assert.Equal(SceneType.SceneType_NormalLevel, SceneManager.GetInstance.GetCurrentScene());
    }
}
