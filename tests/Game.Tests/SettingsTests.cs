/*
 * Checks sound switches, quitting, render quality, developer sliders, dialogs, cached remote
 * settings and analytics events through the same Play, Host and Engine helpers as the round tests.
 * Settings.Cache writes a settings file and stores its MD5 in PlayerPrefs, so the remote-settings
 * tests can hand the game a matching or a tampered cache before the host starts. Where a value
 * must survive, a test restarts and reads it back.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Item = InventoryManager.ComsumableType;

public class SoundAndQuitTests
{
    [Fact]
    public void TheLevelSelectSwitchesTurnMusicAndSoundOffAndKeepThem()
    {
        Play.StartGame();
        Assert.True(SoundManager.instance.musicSource.isPlaying);
        Play.Click("btnMusic");
        Play.Click("btnSound");
        Assert.Equal("musicClose", Play.Get<UISprite>("MusicSpr").spriteName);
        Assert.Equal("关", Play.Text("SoundText"));
        Assert.False(SoundManager.instance.musicSource.isPlaying);
        Assert.False(SoundManager.instance.SoundEnabled());
        // After a restart the sound sprite still shows off, and music stays stopped until btnMusic
        // is clicked, so both choices are saved.
        Play.Restart();
        Host.Start();
        Assert.Equal("jingyin", Play.Get<UISprite>("SoundSpr").spriteName);
        Assert.False(SoundManager.instance.musicSource.isPlaying);
        Play.Click("btnMusic");
        Assert.True(SoundManager.instance.musicSource.isPlaying);
    }

    [Fact]
    public void TheRoundsTogglesSwitchMusicAndEverySoundSource()
    {
        Round.Start();
        Play.Click("btnSettings");
        Play.Click("btnSettingSound");
        Assert.Equal("关", Play.Text("SettingSoundText"));
        // Turning sound off mutes the enemy's source and stops the truck's.
        Assert.True(Play.Get<AudioSource>("Enemy1").mute);
        Assert.False(Play.Get<AudioSource>("Truck").isPlaying);
        SoundManager.instance.musicSource.Stop();
        Play.Click("btnToggleMusic");
        Assert.False(SoundManager.instance.MusicEnabled());
        Assert.True(Play.Get<UISprite>("btnToggleMusic/Slash").enabled);
        // After btnToggleMusic turned music off, two btnSettingMusic clicks turn it on and off
        // again, ending disabled.
        Play.Click("btnSettingMusic");
        SoundManager.instance.musicSource.Stop();
        Play.Click("btnSettingMusic");
        Assert.False(SoundManager.instance.MusicEnabled());
        Assert.Equal("关", Play.Text("SettingMusicText"));
        Play.Click("btnToggleSounds");
        Assert.True(SoundManager.instance.SoundEnabled());
        Assert.False(Play.Get<AudioSource>("Enemy1").mute);
    }

    [Fact]
    public void QuitSavesPrefsAndEndsTheGame()
    {
        Play.StartGame();
        KeychainPrefs.SetInt("Coins", 1234);
        Play.Click("btnQuit");
        Engine.Frame();
        Assert.True(Engine.QuitRequested);
        // The coins must survive deleting every PlayerPrefs key, so KeychainPrefs is expected to
        // keep them elsewhere.
        PlayerPrefs.DeleteAll();
        Application.persistentDataPath = Application.persistentDataPath;
        Assert.Equal(1234, KeychainPrefs.GetInt("Coins"));
    }
}

public class QualityTests
{
    [Fact]
    public void SetNextSwitchesBetweenHighAndLowAndKeepsTheChoice()
    {
        Round.Start();
        Assert.Equal("Quality: High", Play.Text("lblQuality"));
        Assert.True(RenderSettings.fog);
        Play.Click("btnQuality");
        // Low turns off fog and the decoration renderer and saves QualSet 0; going back to High
        // needs Yes in a confirming dialog and saves 1.
        Assert.Equal("Quality: Low", Play.Text("lblQuality"));
        Assert.Equal("Low settings activated!", Play.Text("Dialog/Body"));
        Assert.False(RenderSettings.fog);
        Assert.False(Play.Get<Renderer>("Decoration").enabled);
        Assert.Equal(0, KeychainPrefs.GetInt("QualSet"));
        Play.Click("Dialog_ok");
        Play.Click("btnQuality");
        Play.Click("Dialog_yes");
        Assert.Equal("Quality: High", Play.Text("lblQuality"));
        Assert.True(Play.Get<Renderer>("Decoration").enabled);
        Assert.Equal(1, KeychainPrefs.GetInt("QualSet"));
    }

    [Fact]
    public void AGpuOnTheBlacklistForcesLowQuality()
    {
        Play.Fresh();
        // The blacklist is a pipe-separated list in the cached settings; the host's GPU is
        // expected to match the first list and not the second. fresh is false so that no reset
        // follows the cache write.
        Settings.Cache("{\"GPUBlacklist\":\"Adreno 200|stand-in  GPU\"}");
        Round.Start(0, false);
        Assert.Equal("Quality: Low", Play.Text("lblQuality"));
        Play.Fresh();
        Settings.Cache("{\"GPUBlacklist\":\"Stand-in Vendor Mali\"}");
        Round.Start(0, false);
        Assert.Equal("Quality: High", Play.Text("lblQuality"));
    }

    [Fact]
    public void DeveloperSettingsApplyEachSliderAndHide()
    {
        Round.Start();
        Play.Click("btnDevSettings");
        Play.Get<UISlider>("DevTruckSpeed").sliderValue = 0.5f;
        Play.Click("btnDevApply");
        // With the speed slider at 0.5, Apply saves 25, the untouched enemy count saves 10, and a
        // label clone shows the value; the panel is gone 1.2 seconds later.
        Assert.Equal(25f, KeychainPrefs.GetFloat("DevTruckSpeed"));
        Assert.Equal(10, KeychainPrefs.GetInt("DevEnemyCount"));
        Assert.Equal(0, GameController.instance.score);
        Assert.Contains("SettingsManager/DevLabels/DevLabel(Clone): DevTruckSpeed: 25", Host.Show());
        Engine.Step(1.2f);
        Assert.Null(Host.Find("DevPanel"));
        Play.Click("btnDevSettings");
        Play.Get<UISlider>("DevEnemyCount").sliderValue = 1f;
        Play.Click("btnDevReset");
        // Reset puts a moved slider back to 0.5.
        Assert.Equal(0.5f, Play.Get<UISlider>("DevEnemyCount").sliderValue);
    }
}

public class DialogTests
{
    [Fact]
    public void YesNoRunsTheChosenCallbackAfterClosingAndAQueuedOkFollows()
    {
        Round.Start();
        string chosen = null;
        // The yes callback records yes, not open, so it runs after the dialog closes; the queued
        // OK dialog shows 0.3 seconds later, and its callback appends to the result.
        Dialog.Instance.ShowYesNo("T", "Body", "Y", "N", () => chosen = Dialog.Instance.IsShowing() ? "open" : "yes", () => chosen = "no", false);
        Dialog.Instance.ShowOk("Second", "Queued", "OK", () => chosen += "+ok", false);
        Assert.Equal("Body", Play.Text("Dialog/Body"));
        // While the yes/no dialog shows, the OK button is absent.
        Assert.Null(Host.Find("Dialog_ok"));
        Play.Click("Dialog_yes");
        Assert.Equal("yes", chosen);
        Engine.Step(0.3f);
        Assert.Equal("Queued", Play.Text("Dialog/Body"));
        Play.Click("Dialog_ok");
        Assert.Equal("yes+ok", chosen);
        Dialog.Instance.ShowNoButtons("Wait", "Loading");
        Assert.Null(Host.Find("Dialog_yes"));
        Assert.Null(Host.Find("Dialog_ok"));
        Dialog.Instance.ShowLoading("Again", "Closes");
        // ShowLoading after ShowNoButtons leaves no dialog showing.
        Assert.False(Dialog.Instance.IsShowing());
        Assert.Null(Host.Find("Dialog/Body"));
    }

    [Fact]
    public void TheInputDialogReturnsTheTypedLevelAndTheOptionsPanelCloses()
    {
        Round.Start();
        InputDialog input = Build.MakeDialog<InputDialog>("InputDialog");
        input.inputField = Build.Comp<UIInput>("Input", input.gameObject);
        RubyGiftingPanel options = Build.MakeDialog<RubyGiftingPanel>("Options");
        // Both dialogs are built first, and Build.Finish runs before either is shown.
        Build.Finish();
        int level = -1;
        // GetLevel parses the typed text, so 42 comes back through the yes callback.
        input.ShowInputDialog(() => level = input.GetLevel(), null);
        input.inputField.text = "42";
        Play.Click("InputDialog_yes");
        Assert.Equal(42, level);
        options.Show();
        Assert.Equal("Options", Play.Text("Options/Title"));
        options.CloseOnBack();
        Assert.Null(Host.Find("Options/Title"));
    }

    [Fact]
    public void ResetCoinsEmptiesCoinsAndEveryCountAfterYes()
    {
        Round.Start(300);
        Play.Click("btnResetCoins");
        Play.Click("Dialog_no");
        // No keeps the 300 coins; yes zeroes the coins, the TNTs and the TNT button label.
        Assert.Equal(300, Play.Count(Item.Coins));
        Play.Click("btnResetCoins");
        Play.Click("Dialog_yes");
        Assert.Equal(0, Play.Count(Item.Coins));
        Assert.Equal(0, Play.Count(Item.TNTs));
        Assert.Equal("0", Play.Text("btnWeaponTNTs/Count"));
    }
}

/// <summary>The remote settings: a cached copy, and the local file server stand-in.</summary>
public static class Settings
{
    public static string CacheFile { get { return Path.Combine(Application.persistentDataPath, "settings.txt"); } }

    /// <summary>
    /// Writes the file and stores the MD5 of the same text as FetchSettingsSignature; changing the
    /// file afterwards breaks the match, which the tamper test relies on.
    /// </summary>
    public static void Cache(string contents)
    {
        File.WriteAllText(CacheFile, contents);
        PlayerPrefs.SetString("FetchSettingsSignature", Md5(contents));
    }

    public static string Md5(string text)
    {
        // Hashes the UTF-8 bytes into 16 bytes and returns 32 lowercase hex characters, the form
        // compared with the signature the game stores after a download.
        byte[] hash = System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(text));
        return Convert.ToHexString(hash).ToLowerInvariant();
    }
}

public class RemoteSettingsTests
{
    [Fact]
    public void ADownloadFromTheServerIsParsedCachedAndReadBackNextStart()
    {
        using (FileServer server = Play.Server())
        {
            Play.Online(server.Url, Play.StartGame);
        }
        // The download is expected to set truck speed 30 and file version 2, and to cache a file
        // whose MD5 is the stored signature; after a restart the 800 start coins come from that
        // cache.
        Assert.Equal(30f, (float)GameParameters.truckSpeed);
        Assert.Equal(2, PlayerPrefs.GetInt("FileVersionsFetchSettings"));
        Assert.Equal(Settings.Md5(File.ReadAllText(Settings.CacheFile)), PlayerPrefs.GetString("FetchSettingsSignature"));
        Play.Restart();
        Host.Start();
        Assert.Equal(800, (int)GameParameters.coinStartValue);
    }

    [Fact]
    public void ATamperedCacheFallsBackToTheGamesOwnSettings()
    {
        Play.Fresh();
        Settings.Cache("{\"truckSpeed\":40}");
        // One appended space changes the MD5, so the cache is rejected, and the game's own values,
        // speed 25 and 500 start coins, replace the cached 40.
        File.AppendAllText(Settings.CacheFile, " ");
        Host.Start();
        Assert.Equal(25f, (float)GameParameters.truckSpeed);
        Assert.Equal(500, (int)GameParameters.coinStartValue);
    }

    [Fact]
    public void AFailedDownloadKeepsTheValuesAndAMissingSettingTakesItsDefault()
    {
        Play.Fresh();
        Settings.Cache("{\"truckSpeed\":40,\"FileVersions\":{\"FetchSettings\":5}}");
        // Port 1 on loopback gives a failed download: the cached speed of 40 stays, the start
        // coins missing from the cache read 0, and no file version is saved.
        Play.Online("http://127.0.0.1:1/", Host.Start);
        Assert.Equal(40f, (float)GameParameters.truckSpeed);
        Assert.Equal(0, (int)GameParameters.coinStartValue);
        Assert.Equal(-1, PlayerPrefs.GetInt("FileVersionsFetchSettings", -1));
    }
}

public class AnalyticsTests
{
    [Fact]
    public void InventoryChangesReachTheAnalyticsWithTheirChineseNames()
    {
        Play.StartGame();
        // Clearing after start leaves only the five events below, which are compared in order.
        DCAgent.events.Clear();
        // Losing 5 of the 500 start coins logs the balance 495; TNTs +2 as Spent log a buy, and -1
        // as EarnedLevel log a consume of 1.
        InventoryManager.instance.AddItemCount(Item.Coins, -5, InventoryManager.TransactionType.Spent);
        InventoryManager.instance.AddItemCount(Item.TNTs, 2, InventoryManager.TransactionType.Spent);
        InventoryManager.instance.AddItemCount(Item.TNTs, -1, InventoryManager.TransactionType.EarnedLevel);
        InventoryManager.instance.AddItemCount(Item.Bucks, 3, InventoryManager.TransactionType.Gift);
        InventoryManager.instance.AddItemCount(Item.Molotovs, 3, InventoryManager.TransactionType.Treasure);
        Assert.Equal(new[]
        {
            "coin.lost|商城|金币|5|495",
            "item.buy|TNT炸弹|金币|2|0||商城",
            "item.consume|TNT炸弹|金币|1|普通关卡",
            "coin.gain|礼包|钻石|3|3",
            "item.get|BBQ燃烧瓶|金币|3|开宝箱"
        }, DCAgent.events);
    }

    [Fact]
    public void CoinsPerMinuteAreReportedInBucketsOfTen()
    {
        Play.StartGame();
        CoinsStatTracker tracker = new GameObject("CoinsStats").AddComponent<CoinsStatTracker>();
        string log = Play.Log(() =>
        {
            tracker.StartTracking();
            tracker.AddCoins(470);
            // 470 coins over 300 seconds is 94 a minute, which falls in the 90-99 bucket; the
            // pause sends the report.
            Engine.Frame(300f);
            tracker.gameObject.SendMessage("OnApplicationPause", true);
        });
        Assert.Contains("CoinsPerMinuteReport CoinsPerMinute=90-99", log);
    }
}
