/*
 * Tests of the main menu's saved state, daily reward, settings, ad removal and debug shortcuts.
 * Each test drives the game through the shared Game helper: it starts from a fresh install, issues
 * input as "click", "key", "type" and "wait" command strings, then inspects manager singletons and
 * PlayerPrefs. Game.Restart sits between the steps, so the assertions after it check what the game
 * restored from PlayerPrefs rather than what it held in memory. Static flags such as
 * Debug.isDebugBuild and StoreStandIn.bought are set inside a test, and the latter is cleared in a
 * finally block.
 */
using System.Linq;
using RollicGames.Advertisements;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests
{
    [Fact]
    public void FirstRunSavesTheDataAndALaterRunRestoresIt()
    {
        // A fresh install must write every one of these save keys and show the banner at the top,
        // before the player does anything.
        Game.FirstStart();
        foreach (string key in new[] { "CharacterData", "SkinData", "ChosenSkins", "BallData", "DanceData", "PlayerStats", "CharacterStats", "StoreData", "SecretUnlockProgress" })
        {
            Assert.True(PlayerPrefs.HasKey(key), key);
        }
        Assert.Equal(RLBannerPosition.TOP, RLAdvertisementManager.Instance.banner);

        // The Q key only adds gold in a development build, as the last test shows, so the flag is
        // set before the input sequence.
        Debug.isDebugBuild = true;
        // Claims the reward, adds debug gold, types a name, turns vibration and sound off, then
        // starts a match; each of these is checked again after the restart.
        Game.Do("click DailyRewardManager.Claim", "key Q", "type Ann", "click UIManager.SettingsButton", "click UIManager.VibrationButton", "click AudioManager.ToggleVolume", "click GameManager.StartGame");
        // Gold is read before the restart, so the checks below compare the restored value and its
        // label against it.
        int gold = GoldManager.goldManager.goldAmount;
        Game.Restart();

        Assert.Equal(gold, GoldManager.goldManager.goldAmount);
        Assert.Equal(gold.ToString(), GoldManager.goldManager.goldAmountText.text);
        Assert.Equal("Ann", GameManager.gameManager.playerNameInputField.text);
        Assert.False(GameManager.gameManager.isVibration);
        // Sound was toggled off once above, so the restored volume is 0, not 1.
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(PlayerPrefs.GetInt("CurrentSkin"), CharacterManager.characterManager.currentCharacter.id);
        // The reward was claimed before the restart, so the same day shows the main menu and not
        // the daily panel.
        Assert.True(Game.Active(UIManager.uiManager.mainMenu));
        Assert.False(Game.Active(UIManager.uiManager.dailyReward));
    }

    [Fact]
    public void SkinsSavedBeforeAnUpdateAddedSkinsAndCharactersStillLoad()
    {
        Game.FirstStartInMenu();
        SkinProgressData saved = JsonUtility.FromJson<SkinProgressData>(PlayerPrefs.GetString("SkinData"));
        // Keeps two characters and drops the last skin of the first one, shaping the data like a
        // save made before more skins and characters existed.
        saved.characterSkins.RemoveRange(2, saved.characterSkins.Count - 2);
        saved.characterSkins[0].skins.RemoveAt(saved.characterSkins[0].skins.Count - 1);
        // The unlock and the chosen index 2 are marks that must survive loading the shorter save.
        saved.characterSkins[1].skins[2].unlocked = true;
        PlayerPrefs.SetString("SkinData", JsonUtility.ToJson(saved));
        PlayerPrefs.SetString("ChosenSkins", "{ \"chosenSkins\": [ 0, 2 ] }");
        // With the flag at 1 the loader has to merge the old data; the second restart expects it
        // raised to 2.
        PlayerPrefs.SetInt("SkinInitialization", 1);
        Game.Restart();
        Assert.True(SkinManager.skinManager.skins[1].skins[2].unlocked);
        Assert.Equal(2, SkinManager.skinManager.chosenSkins[1]);

        Game.Restart();
        Assert.Equal(2, PlayerPrefs.GetInt("SkinInitialization"));
        // The two-entry chosen list is padded, so there is one choice per character entry.
        Assert.Equal(SkinManager.skinManager.skins.Count, SkinManager.skinManager.chosenSkins.Count);
        Assert.Equal(2, SkinManager.skinManager.chosenSkins[1]);
    }

    [Fact]
    public void DailyRewardOpensOnceADayAndDayFiveUnlocksCharacter20()
    {
        Game.FirstStart();
        // The first day's claim pays earnGolds[0] and moves Day to 2.
        DailyRewardManager daily = Game.Find<DailyRewardManager>();
        Assert.True(Game.Active(UIManager.uiManager.dailyReward));
        int gold = GoldManager.goldManager.goldAmount;
        Game.Do("click DailyRewardManager.Claim");
        Assert.Equal(gold + daily.earnGolds[0], GoldManager.goldManager.goldAmount);
        Assert.Equal(2, PlayerPrefs.GetInt("Day"));

        Game.Restart();
        Assert.False(Game.Active(UIManager.uiManager.dailyReward));

        // A stored date other than today's makes the panel open again on the next start.
        PlayerPrefs.SetString("DailyReward", "yesterday");
        // Day 5 is the claim that unlocks character 20; afterwards Day wraps back to 1.
        PlayerPrefs.SetInt("Day", 5);
        Game.Restart();
        Assert.True(Game.Active(UIManager.uiManager.dailyReward));
        Assert.False(CharacterManager.characterManager.CharacterUnlocked(20));
        // The short wait lets the unlock finish before it is checked.
        Game.Do("click DailyRewardManager.Claim", "wait 0.1");
        Assert.True(CharacterManager.characterManager.CharacterUnlocked(20));
        Assert.Equal(1, PlayerPrefs.GetInt("Day"));
    }

    [Fact]
    public void SettingsToggleVibrationAndSoundAndRateUsOpensTheStorePage()
    {
        Game.FirstStartInMenu();
        // The first click turns vibration off (pref 0), the second turns it back on (pref 1) and
        // plays a 200 vibration.
        Game.Do("click UIManager.SettingsButton", "click UIManager.VibrationButton");
        Assert.Equal(0, PlayerPrefs.GetInt("Vibration"));
        Game.Do("click UIManager.VibrationButton");
        Assert.Equal(1, PlayerPrefs.GetInt("Vibration"));
        Assert.Equal(200, Vibration.last);

        Game.Do("click AudioManager.ToggleVolume");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Game.Do("click AudioManager.ToggleVolume");
        Assert.Equal(1, AudioListener.volume);

        // The panel is shown by hand; cancelling must not record RateUs, while rating opens the
        // store page, records it and hides the panel.
        UIManager.uiManager.ratePanel.SetActive(true);
        Game.Do("click UIManager.RateCancel");
        Assert.False(PlayerPrefs.HasKey("RateUs"));
        UIManager.uiManager.ratePanel.SetActive(true);
        Game.Do("click UIManager.RateUs");
        Assert.Equal("market://details?id=com.melmenix.dodgeball", Application.openedURL);
        Assert.True(PlayerPrefs.HasKey("RateUs"));
        Assert.False(Game.Active(UIManager.uiManager.ratePanel));
    }

    [Fact]
    public void RemoveAdsChangesNothingUnpaidAndRemovesAdsForGoodOnceBought()
    {
        Game.FirstStartInMenu();
        // Nothing is bought yet, so neither the purchase nor the restore may change the flag, the
        // button or the saved key.
        Game.Do("click UIManager.RemoveAdsButton", "click UIManager.RestoreIAP");
        Assert.False(GameManager.removeAds);
        Assert.True(Game.Active(UIManager.uiManager.removeAdsButton));
        Assert.False(PlayerPrefs.HasKey("RemoveAds"));

        // A product in this static set counts as bought; it is cleared in finally so no later test
        // inherits the purchase.
        StoreStandIn.bought.Add(IAPManager.manager.removeAdsProductId);
        try
        {
            Game.Do("click UIManager.RemoveAdsButton");
            Assert.True(GameManager.removeAds);
            Assert.False(Game.Active(UIManager.uiManager.removeAdsButton));
            Assert.Contains(GameAnalyticsSDK.GameAnalytics.Recorded, line => line.Contains("RemoveAds"));

            // The banner is cleared before the restart, so a null afterwards shows that loading
            // with ads removed does not create it again.
            RLAdvertisementManager.Instance.banner = null;
            Game.Restart();
            Assert.True(GameManager.removeAds);
            Assert.Null(RLAdvertisementManager.Instance.banner);
            // With ads removed, an interstitial request shows nothing.
            AdsManager.adsManager.CallInterstitial();
            Assert.Equal(0, RLAdvertisementManager.Instance.interstitialShown);
        }
        finally
        {
            StoreStandIn.bought.Clear();
        }
    }

    [Fact]
    public void DebugKeysGiveGoldAndTheTournamentRewardOnlyInADevelopmentBuildAndTheFlagUnlocksEverything()
    {
        Game.FirstStart();
        int gold = GoldManager.goldManager.goldAmount;
        // Without the development flag, Q and N change neither the gold nor the tournament reward.
        Game.Do("key Q", "key N", "wait 0.1");
        Assert.Equal(gold, GoldManager.goldManager.goldAmount);
        Assert.False(TournamentManager.reward);

        Debug.isDebugBuild = true;
        Game.Do("key Q");
        // In a development build, Q adds exactly 5000 gold.
        Assert.Equal(gold + 5000, GoldManager.goldManager.goldAmount);

        Game.Do("key N", "wait 0.1");
        Assert.True(TournamentManager.reward);
        Assert.True(Game.Active(UIManager.uiManager.tournamentPanel));

        // Scene 1 is rebuilt with unlockEverything set before it loads, so every character, ball,
        // dance and skin must be unlocked once it has started.
        Engine.RegisterScene(1, () => { Scenes.BuildMenu(); Game.Find<GameManager>().unlockEverything = true; });
        Engine.LoadScene(1);
        Game.Do("wait 0.2");
        Assert.All(CharacterManager.characterManager.characterList, c => Assert.True(c.unlocked));
        Assert.All(BallManager.ballManager.balls, b => Assert.True(b.unlocked));
        Assert.All(DanceManager.danceManager.dances, d => Assert.True(d.unlocked));
        Assert.All(SkinManager.skinManager.skins.SelectMany(s => s.skins), s => Assert.True(s.unlocked));
    }
}
