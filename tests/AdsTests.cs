/*
 * Drives the game through Game's command strings and checks the recording ad and analytics stubs.
 * One test follows rewarded ads from the ball store and from the tournament rematch, then the
 * pacing of interstitials after a match; the other checks that play events reach four analytics
 * services. Each test starts from Game.FirstStartInMenu, which resets engine, statics and
 * recorders on a fresh PlayerPrefs file.
 */
using RollicGames.Advertisements;
using UnityEngine;
using Xunit;

public class AdsTests
{
    [Fact]
    public void RewardedResultsAreRoutedPerSourceAndInterstitialsArePaced()
    {
        Game.FirstStartInMenu();
        Game.Do("click UIManager.TurnStoreMenuOn", "wait 0.1", "click UIManager.OpenBallsMenu", "click BallManager.ChooseBall 3");
        // With no ad available the rewarded call shows nothing and the ball stays locked, while a
        // failed ad still grants the unlock.
        Game.Do("ads none", "click BallManager.UnlockBallWithRewarded");
        Assert.Equal(0, RLAdvertisementManager.Instance.rewardedShown);
        Assert.False(BallManager.ballManager.balls[3].unlocked);
        Game.Do("ads failed", "click BallManager.UnlockBallWithRewarded");
        Assert.True(BallManager.ballManager.balls[3].unlocked);

        TournamentManager.stepCount = 2;
        Game.Do("click UIManager.TurnStoreMenuOff", "click UIManager.OpenTournamentPanel", "click GameManager.TournamentStartGame", "wait 240");
        Game.Do("ads skipped", "click TournamentManager.RematchAdsClick");
        Assert.False(TournamentManager.ticket);
        Assert.Equal(0, TournamentManager.stepCount);
        Assert.False(Game.Active(UIManager.uiManager.tournamentPanel));

        Game.Do("click UIManager.ContinueButton", "wait 0.1");
        Assert.Equal(1, RLAdvertisementManager.Instance.interstitialShown);
        AdsManager.adsManager.CallInterstitial();
        Assert.Equal(1, RLAdvertisementManager.Instance.interstitialShown);
        // Right after the first interstitial a second call shows nothing, and 31 seconds later one
        // goes through, so the pacing gap lies between those two times.
        Game.Do("wait 31");
        AdsManager.adsManager.CallInterstitial();
        Assert.Equal(2, RLAdvertisementManager.Instance.interstitialShown);
    }

    [Fact]
    public void EventsReachAllFourAnalyticsServices()
    {
        Game.FirstStartInMenu();
        Assert.Contains(com.adjust.sdk.Adjust.Recorded, line => line.Contains("UNLOCK_SKIN"));
        Game.Do("click GameManager.StartGame", "wait 4");
        Assert.Contains(GameAnalyticsSDK.GameAnalytics.Recorded, line => line.Contains("PlayCharacter:0"));
        Assert.Contains(Firebase.Analytics.FirebaseAnalytics.Recorded, line => line.Contains("NormalGame"));
        Assert.Contains(Facebook.Unity.FB.Recorded, line => line.Contains("GoldEarn"));
    }
}
