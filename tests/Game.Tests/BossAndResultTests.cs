/*
 * Drives the game end to end by clicking named interface objects, seeding saved values through
 * KeychainPrefs and advancing time with Engine.Step, then checks labels, sprites, inventory
 * counts, level states and the events recorded by DCAgent. BossTests covers the boss panel, the
 * normal and 100-diamond super starts, the pause panel, a won and a lost round, the drop roll and
 * the doubled grant. LevelResultTests covers first wins, replays, losses, retries, paid skips and
 * the next-level lookup. Every test begins with Play.StartGame. Steps of one second after a start,
 * or three after a win or loss, give the scene load or result panel time to appear before anything
 * is read.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Item = InventoryManager.ComsumableType;

public class BossTests
{
    /// <summary>
    /// Diamonds are written under the Bucks key before the panel opens; the tests later read the
    /// same count back as Item.Bucks.
    /// </summary>
    private static void OpenBossPanel(int diamonds)
    {
        Play.StartGame();
        KeychainPrefs.SetInt("Bucks", diamonds);
        Play.Click("btnBoss");
    }

    [Fact]
    public void CentringABossShowsItsNameSkillAndDrops()
    {
        OpenBossPanel(0);
        Assert.Equal("对眼红怪", Play.Text("lblBossName"));
        Play.Click("Boss3");
        Assert.Equal(BossType.BossBear_Mummy, SceneManager.GetInstance.CurrentBattleInfo.bossType);
        Assert.Equal("独眼僵尸", Play.Text("lblBossName"));
        Assert.Equal("没玩没了的召唤小怪，狗海战术", Play.Text("lblBossSkill"));
        Assert.Equal("diamond1", Play.Get<UISprite>("BossDrop1").spriteName);
        Assert.Equal("20", Play.Text("BossDrop1/BossDrop1Num"));
        Assert.Equal("skin_piece_3", Play.Get<UISprite>("BossDrop3").spriteName);
    }

    [Fact]
    public void StartSpendsAPointAndLoadsTheBossRound()
    {
        OpenBossPanel(0);
        // The double-drop flag is set beforehand so the test can show that a normal start clears
        // it back to 0.
        KeychainPrefs.SetInt("SupperBossLevelBattle", 1);
        Play.Click("btnBossStart");
        Engine.Step(1f);
        Assert.Equal("ChaseScene", Application.loadedLevelName);
        Assert.Equal(LevelSceneType.LevelScene_Boss, SceneManager.GetInstance.CurrentBattleInfo.type);
        Assert.Equal(0, KeychainPrefs.GetInt("SupperBossLevelBattle"));
        // Stamina starts at 10, as the super-start test shows, so one normal start leaves 9.
        Assert.Equal(9, Play.Count(Item.Tili));
    }

    [Fact]
    public void TheSuperStartCosts100DiamondsOrShowsTheNoMoneyPanel()
    {
        OpenBossPanel(99);
        // At 99 diamonds, one short of the price, nothing is spent: diamonds stay 99 and stamina
        // stays 10.
        Play.Click("btnSuperBossStart");
        Assert.Equal("钻石不足请充值！", Play.Text("lblNoMoney"));
        Assert.Equal(99, Play.Count(Item.Bucks));
        Assert.Equal(10, Play.Count(Item.Tili));
        KeychainPrefs.SetInt("Bucks", 100);
        // At exactly 100 the super start goes through: 100 − 100 leaves 0 diamonds and sets the
        // double-drop flag to 1.
        Play.Click("btnSuperBossStart");
        Engine.Step(1f);
        Assert.Equal(0, Play.Count(Item.Bucks));
        Assert.Equal(1, KeychainPrefs.GetInt("SupperBossLevelBattle"));
        Assert.Equal("ChaseScene", Application.loadedLevelName);
    }

    private static void PlayBossRound(int diamonds)
    {
        OpenBossPanel(diamonds);
        // 100 or more diamonds picks the super start, so such a round also carries the double-drop
        // flag.
        Play.Click(diamonds >= 100 ? "btnSuperBossStart" : "btnBossStart");
        Engine.Step(1f);
    }

    [Fact]
    public void ThePausePanelOfABossRoundShowsItsSkillAndDrops()
    {
        PlayBossRound(0);
        Play.Click("btnPause");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("持续回血，燃烧效果可以阻止其恢复生命", Play.Text("lblBossPauseSkill"));
        Assert.Equal("skin_piece_1", Play.Get<UISprite>("PauseDrop3/Icon").spriteName);
        Assert.Equal("2", Play.Text("PauseDrop2/Text"));
        List<BossDrop> drops = BossDataManager.Instance.GetAllBossDropItem();
        BossDrop third = drops[2];
        // The list from GetAllBossDropItem is changed in place, because the test needs the pause
        // panel, reopened, to show one entry fewer.
        drops.Remove(third);
        try
        {
            Play.Click("btnResume");
            Play.Click("btnPause");
            Assert.Equal("2", Play.Text("PauseDrop2/Text"));
            Assert.Null(Host.Find("PauseDrop3"));
        }
        finally
        {
            // Put back in finally so a failed assert cannot leave the shared drop list short for
            // later tests.
            drops.Add(third);
        }
    }

    [Fact]
    public void AWonBossRoundGrantsItsDropsTwiceOverAfterASuperStart()
    {
        PlayBossRound(100);
        Play.Get<Truck>("Truck").WinGame(true);
        Engine.Step(3f);
        Assert.Equal("BOSS掉落奖励：", Play.Text("lblBossResult"));
        // The super start already spent all 100 diamonds, so the 40 counted afterwards comes
        // entirely from the boss drops.
        Assert.Equal(40, Play.Count(Item.Bucks));
        Assert.Contains(Host.Show(), line => line.StartsWith("BossResultPanel/BossDrop") && line.EndsWith("/Text: 40"));
        // A won round clears the double-drop flag again.
        Assert.Equal(0, KeychainPrefs.GetInt("SupperBossLevelBattle"));
    }

    [Fact]
    public void ALostBossRoundSaysSoAndGrantsNothing()
    {
        PlayBossRound(0);
        // Ten OnAttackAnimation messages to Enemy1 are what these tests rely on to end the round
        // as lost.
        for (int i = 0; i < 10; i++) Host.Send("Enemy1", "OnAttackAnimation");
        Engine.Step(3f);
        Assert.Equal("挑战BOSS失败!", Play.Text("lblBossResult"));
        Assert.Null(Host.Find("BossDrop1"));
        Assert.Equal(0, Play.Count(Item.Bucks));
    }

    [Fact]
    public void TheDropRollAlwaysKeepsACertainDropAndSometimesAnUnlikelyOne()
    {
        Play.StartGame();
        SceneManager.GetInstance.CurrentBattleInfo = new BattleSceneInfo(LevelSceneType.LevelScene_Boss, 0, 0);
        SceneManager.GetInstance.CurrentBattleInfo.bossType = BossType.BossBear_Orc;
        int certain = 0, unlikely = 0;
        // With 300 rolls, a drop at probability 20 should turn up in about 60 of them; InRange(1,
        // 299) fails whether it never appears or appears every time, and the chance of zero hits,
        // 0.8 to the power 300, is vanishingly small.
        for (int i = 0; i < 300; i++)
        {
            List<BossDrop> drops = BossDataManager.Instance.GetBossDropItem();
            certain += drops.Exists(d => d.Probability == 100) ? 1 : 0;
            unlikely += drops.Exists(d => d.Probability == 20) ? 1 : 0;
        }
        Assert.Equal(300, certain);
        Assert.InRange(unlikely, 1, 299);
    }

    [Fact]
    public void TheDoubleDropLastsOneGrant()
    {
        Play.StartGame();
        SceneManager.GetInstance.CurrentBattleInfo = new BattleSceneInfo(LevelSceneType.LevelScene_Boss, 0, 0);
        List<BossDrop> drops = BossDataManager.Instance.GetAllBossDropItem();
        KeychainPrefs.SetInt("SupperBossLevelBattle", 1);
        // The test expects only the first grant to be doubled: two grants of the same drop must
        // total three single grants, 60 diamonds.
        BossDataManager.Instance.SendBossDropItemToInventory(drops.GetRange(0, 1));
        BossDataManager.Instance.SendBossDropItemToInventory(drops.GetRange(0, 1));
        Assert.Equal(60, Play.Count(Item.Bucks));
    }
}

public class LevelResultTests
{
    private static void PlayLevel(string level)
    {
        Play.StartGame();
        // The level is chosen by the name of its button, then started with the normal start.
        Play.Click(level);
        Play.Click("btnNormalStart");
        Engine.Step(1f);
    }

    private static void Win()
    {
        // WinGame(true) ends the round as won, and three seconds let the result panel appear.
        Play.Get<Truck>("Truck").WinGame(true);
        Engine.Step(3f);
    }

    private static void Lose()
    {
        for (int i = 0; i < 10; i++) Host.Send("Enemy1", "OnAttackAnimation");
        Engine.Step(3f);
    }

    [Fact]
    public void AFirstWinGrantsTheDropMarksTheLevelAndOpensTheNext()
    {
        PlayLevel("Level_0_0");
        int coins = Play.Count(Item.Coins);
        Win();
        Assert.Equal("win_title", Play.Get<UISprite>("Title").spriteName);
        Assert.Equal("200", Play.Text("DropNums"));
        Assert.Equal(coins + 200, Play.Count(Item.Coins));
        Assert.Equal(LevelState.Success, LevelTaskHolder.GetInstance.GetLevelState(0, 0));
        Assert.Equal(LevelState.Open, LevelTaskHolder.GetInstance.GetLevelState(0, 1));
        Assert.Contains("level.complete|0-0", DCAgent.events);
        // A level win leaves bestScore untouched at 0.
        Assert.Equal(0, KeychainPrefs.GetInt("bestScore"));
        Play.Click("btnNextInfo");
        Assert.Equal("消灭12只怪物", Play.Text("lblNextTask"));
        Assert.Equal("WeaponSlot_3", Play.Get<UISprite>("DropIcon").spriteName);
        Play.Click("btnNextLevel");
        Engine.Step(1f);
        Assert.Equal(1, SceneManager.GetInstance.CurrentBattleInfo.levelId);
        // Each start costs one stamina point: 10 at the start, 9 after the first level, 8 after
        // the next.
        Assert.Equal(8, Play.Count(Item.Tili));
        Win();
        Play.Click("btnReturnWin");
        Engine.Step(1f);
        Assert.Equal("LevelSelect", Application.loadedLevelName);
    }

    [Fact]
    public void AWinOfABeatenLevelGrantsNothing()
    {
        PlayLevel("Level_0_0");
        // Marking the level as beaten after it has started makes the win count as a replay, so
        // coins are unchanged and no drop is shown.
        LevelTaskHolder.GetInstance.SetLevelState(0, 0, LevelState.Success);
        int coins = Play.Count(Item.Coins);
        Win();
        Assert.Equal(coins, Play.Count(Item.Coins));
        Assert.Null(Host.Find("DropObject"));
    }

    [Fact]
    public void ALossOffersRetryAndSkipAndRetryReplaysTheLevel()
    {
        PlayLevel("Level_0_0");
        Lose();
        Assert.Equal("shibaibiao", Play.Get<UISprite>("Title").spriteName);
        Assert.Contains("level.fail|0-0|Fail", DCAgent.events);
        Assert.NotNull(Host.Find("btnSkipLevel"));
        Play.Click("btnRetry");
        Engine.Step(1f);
        // A retry is another start, so stamina goes 10 → 9 → 8.
        Assert.Equal(8, Play.Count(Item.Tili));
        Assert.Equal(0, SceneManager.GetInstance.CurrentBattleInfo.levelId);
        Assert.Null(Host.Find("FailObj"));
    }

    [Fact]
    public void SkippingCosts100DiamondsGrantsTheDropAndOpensTheNextLevel()
    {
        PlayLevel("Level_0_0");
        Lose();
        Play.Click("btnSkipLevel");
        // Without 100 diamonds the skip only shows the no-money message and the level stays Open.
        Assert.Equal("钻石不足请充值！", Play.Text("lblNoMoney"));
        Assert.Equal(LevelState.Open, LevelTaskHolder.GetInstance.GetLevelState(0, 0));
        KeychainPrefs.SetInt("Bucks", 100);
        int coins = Play.Count(Item.Coins);
        Play.Click("btnSkipLevel");
        // With exactly 100 diamonds the skip spends all of them, then grants the level's 200-coin
        // drop and opens level 0-1, as a first win does.
        Assert.Equal(0, Play.Count(Item.Bucks));
        Assert.Equal(coins + 200, Play.Count(Item.Coins));
        Assert.Equal(LevelState.Success, LevelTaskHolder.GetInstance.GetLevelState(0, 0));
        Assert.Equal(LevelState.Open, LevelTaskHolder.GetInstance.GetLevelState(0, 1));
        Assert.Equal("renwu", Play.Get<UISprite>("Title").spriteName);
        Assert.Equal("挑战成功！奖励已发放", Play.Text("CommonMessage"));
    }

    [Fact]
    public void TheLastLevelHasNoNextLevel()
    {
        Play.StartGame();
        SceneManager.GetInstance.CurrentBattleInfo = new BattleSceneInfo(LevelSceneType.LevelScene_ErWei, 9, 9);
        // Gate 9, level 9 has nothing after it, so both ids come back as −1.
        Assert.Equal(new[] { -1, -1 }, LevelSelectPanel.Instance.GetNextGateIdAndLevelId());
        SceneManager.GetInstance.CurrentBattleInfo = new BattleSceneInfo(LevelSceneType.LevelScene_SenLin, 2, 9);
        // After level 9 of gate 2 the next level is level 0 of gate 3.
        Assert.Equal(new[] { 3, 0 }, LevelSelectPanel.Instance.GetNextGateIdAndLevelId());
    }
}
