/*
 * Exercises the menu and round shops, real-money payments, gifts, the treasure box, skins and the
 * daily login reward. StartWith seeds one item count in KeychainPrefs after the game starts, and
 * Play.Paid wraps a click so billing answers OK; without it the purchase fails. Restarts check
 * which results stay saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Item = InventoryManager.ComsumableType;

public class ShopTests
{
    private static void StartWith(Item type, int count)
    {
        Play.StartGame();
        // The prefs key is the item's enum name, such as Bucks.
        KeychainPrefs.SetInt(type.ToString(), count);
    }

    [Fact]
    public void ADiamondItemSpendsDiamondsAndTooFewOpenTheDiamondShop()
    {
        StartWith(Item.Bucks, 15);
        Play.Click("btnTili");
        // Tili5 costs 10 diamonds, taking 15 down to 5; the second click cannot pay, so Tili stays
        // 15 and the diamond shop replaces the Tili shop.
        Play.Click("btnBuyTili5");
        Assert.Equal(15, Play.Count(Item.Tili));
        Assert.Equal(5, Play.Count(Item.Bucks));
        Assert.Equal("5", Play.Text("lblZuanshi"));
        Play.Click("btnBuyTili5");
        Assert.Equal(15, Play.Count(Item.Tili));
        Assert.Null(Host.Find("TiliShop"));
        Assert.NotNull(Host.Find("ZuanShiShop"));
        Play.Click("btnZuanShiShopClose");
        Assert.Null(Host.Find("ZuanShiShop"));
    }

    [Fact]
    public void TheRoundsShopsPauseAndTooFewDiamondsOpenTheDiamondShop()
    {
        Round.Start();
        Play.Click("btnTopJinBi");
        // The round shop pauses time; closing the diamond shop that replaced it restores a time
        // scale of 1.
        Assert.Equal(0f, Time.timeScale);
        Play.Click("btnBuyRoundCoins1000");
        Assert.Null(Host.Find("RoundCoinShop"));
        Assert.NotNull(Host.Find("RoundZuanShiShop"));
        Play.Click("btnRoundZuanShiShopClose");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ARealMoneyItemIsGrantedOnlyWhenTheBillingSideAnswersOk()
    {
        StartWith(Item.Bucks, 0);
        Play.Click("btnZuanshi");
        // Without Play.Paid the purchase fails, with no diamonds and no wait overlay; inside it,
        // 100 diamonds arrive with a success message and a payment event.
        Play.Click("btnBuyZuanShi100");
        Assert.Equal("购买失败!", Play.Text("CommonMessage"));
        Assert.Equal(0, Play.Count(Item.Bucks));
        Assert.Null(Host.Find("PayWaitBg"));
        Play.Paid(() => Play.Click("btnBuyZuanShi100"));
        Assert.Equal(100, Play.Count(Item.Bucks));
        Assert.Equal("购买成功!", Play.Text("CommonMessage"));
        Assert.Contains("payment|test001|-|10|CNY|cmgame", DCAgent.events);
    }

    [Fact]
    public void ASecondPaymentWhileOneIsPendingIsIgnored()
    {
        Play.StartGame();
        int granted = 0;
        Play.Paid(() =>
        {
            PaymentHelper.Instance.PayPostFunc(505, () => granted += 1);
            Assert.NotNull(Host.Find("PayWaitBg"));
            // This second request while the first is pending is dropped, so granted ends at 1, not
            // 11.
            PaymentHelper.Instance.PayPostFunc(506, () => granted += 10);
            Engine.Frame();
        });
        Assert.Equal(1, granted);
        Assert.Null(Host.Find("PayWaitBg"));
    }

    [Fact]
    public void AGiftIsListedWithItsItemsAndGoesOnceBoughtUpToItsLimit()
    {
        Play.StartGame();
        Play.Click("btnGiftShop");
        Engine.Frame();
        // Gift ids in the list are prefixed with their row index.
        Assert.Equal("新手礼包", Play.Text("0gift_1/Name"));
        Assert.Equal("6.00", Play.Text("0gift_1/Price"));
        Assert.Equal("WeaponSlot_3", Play.Get<UISprite>("0gift_1/Item2").spriteName);
        Assert.Equal("10", Play.Text("0gift_1/Item2/Label"));
        Assert.Null(Host.Find("1gift_2/Item2"));
        Assert.Null(Host.Find("1gift_2/Item3"));
        int nukes = Play.Count(Item.Nukes);
        // A gift built from a raw data row is expected to add 3 Nukes.
        GiftShopDataManager.Instance.SendItemToPlayer(new GiftShopData(new List<object> { 509L, "x", "gift_3", 5L, 1L, 5L, 2L, "null", "null", 0L, 1.0 }));
        Assert.Equal(nukes + 3, Play.Count(Item.Nukes));
        int tnts = Play.Count(Item.TNTs);
        // Buying gift_1 adds 10 TNTs and 2 repair kits and removes it from the list, even after a
        // restart, while gift_2 stays.
        Play.Paid(() => Play.Click("0gift_1/btnBuyGift"));
        Engine.Frame();
        Assert.Equal(tnts + 10, Play.Count(Item.TNTs));
        Assert.Equal(2, Play.Count(Item.RepairKits));
        Assert.Null(Host.Find("0gift_1"));
        Play.Restart();
        Host.Start();
        Play.Click("btnGiftShop");
        Assert.Null(Host.Find("0gift_1"));
        Assert.NotNull(Host.Find("1gift_2"));
    }

    [Fact]
    public void TheTreasureBoxSpends500CoinsAndGrantsTheItemItShows()
    {
        StartWith(Item.Coins, 600);
        // Counts before opening, in the same order as ids and spent below.
        int[] before = Array.ConvertAll(new[] { 101, 102, 3, 5, 12, 103 }, id => InventoryManager.GetConsumableCount((GrenadeManager.GrenadeType)id));
        Play.Click("btnTreasure");
        Play.Click("btnTreasureOpen");
        Assert.Equal(100, Play.Count(Item.Coins));
        Engine.Step(1.6f);
        string icon = Play.Get<UISprite>("ResultIcon").spriteName;
        // The first two characters of the result label are skipped before the amount is parsed.
        int nums = int.Parse(Play.Text("ResultNums").Substring(2));
        int[] ids = { 101, 102, 3, 5, 12, 103 };
        // The prize is the id whose sprite name matches the shown icon; spent is what opening
        // takes from that item, and the 500 under the first id matches the coin drop from 600 to
        // 100.
        int index = Array.FindIndex(ids, id => SpriteNameHelper.GetSpriteName(id) == icon);
        int[] spent = { 500, 0, 0, 0, 0, 1 };
        Assert.Equal(before[index] - spent[index] + nums, InventoryManager.GetConsumableCount((GrenadeManager.GrenadeType)ids[index]));
    }

    [Fact]
    public void TheTreasureBoxWithFewerCoinsShowsTheNoMoneyPanel()
    {
        // 499 is one coin short of the 500 price, so nothing is spent.
        StartWith(Item.Coins, 499);
        Play.Click("btnTreasure");
        Play.Click("btnTreasureOpen");
        Assert.Equal("金币不足！", Play.Text("lblNoMoney"));
        Assert.Equal(499, Play.Count(Item.Coins));
    }

    [Fact]
    public void ASkinIsBoughtWithDiamondsThenSelectedAndSaved()
    {
        // 150 diamonds buy skin 402 exactly and select it; 403 then cannot be paid.
        StartWith(Item.Bucks, 150);
        SkinDataManager.Instance.CurrSelectSkin = 401;
        Play.Click("btnSkins");
        Assert.Equal("购买", Play.Text("Skin402/btnSkin402/Label"));
        Play.Click("btnSkin402");
        Assert.Equal(0, Play.Count(Item.Bucks));
        Assert.Equal(50, Play.Count(Item.Skin_2));
        Assert.Equal(402, KeychainPrefs.GetInt("Player_SkinNumbers"));
        Assert.NotNull(Host.Find("Skin402/Selected"));
        Assert.Equal("选择", Play.Text("Skin401/btnSkin401/Label"));
        Play.Click("btnSkin403");
        Assert.Equal("钻石不足请充值！", Play.Text("lblNoMoney"));
        Play.Click("btnNoMoneyClose");
        KeychainPrefs.SetInt("Bucks", 20);
        // Skin 401 is already owned, so selecting it spends none of the 20 diamonds.
        Play.Click("btnSkin401");
        Assert.Equal(20, Play.Count(Item.Bucks));
        Assert.Null(Host.Find("NoMoneyPanel"));
        Assert.Equal(401, KeychainPrefs.GetInt("Player_SkinNumbers"));
        Assert.Null(Host.Find("Skin402/Selected"));
    }

    [Fact]
    public void TheLoginRewardIsGrantedOncePerDayAndMovesOnTheNextDay()
    {
        Play.StartGame();
        // Day one gives 500 coins; a restart on the same day gives nothing and hides the calendar.
        Play.Click("SigeAnimation");
        Engine.Step(0.5f);
        Assert.NotNull(Host.Find("Day1/Tick"));
        Assert.Equal(500, Play.Count(Item.Coins));
        int tnts = Play.Count(Item.TNTs);
        Play.Restart();
        Host.Start();
        Assert.Equal(500, Play.Count(Item.Coins));
        Assert.Null(Host.Find("LoginCalendar"));
        // A last claim one day back makes the next start add 5 TNTs and save day 3.
        KeychainPrefs.SetString("lastGetLoginRewardTime", DateTime.Now.AddDays(-1).Ticks.ToString());
        Play.Restart();
        Host.Start();
        Engine.Step(0.5f);
        Assert.Equal(tnts + 5, Play.Count(Item.TNTs));
        Assert.Equal(3, KeychainPrefs.GetInt("lastGetLoginRewardDay"));
    }
}
