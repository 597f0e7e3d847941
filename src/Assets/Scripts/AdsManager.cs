using RollicGames.Advertisements;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager adsManager;

    private readonly string[] _bannerAdUnits ={
            "YOUR_BANNER_AD_UNIT_ID"
    };

    private readonly string[] _interstitialAdUnits = {
            "YOUR_INTERSTITIAL_AD_UNIT_ID"
    };

    private readonly string[] _rewardedVideoAdUnits = {
            "YOUR_REWARDED_VIDEO_AD_UNIT_ID"
    };

    private readonly string[] _rewardedRichMediaAdUnits = {
            "YOUR_REWARDED_RICH_MEDIA_AD_UNIT_ID"
    };


    public enum RewardedSource
    {
        characterUnlock,
        goldMultiplier,
        tournamentRematch,
        tournamentTicket,
        trySkin,
        buyBall,
        buyDance,
        tryCharacter,
        unlockSecretCharacter,
        InMenu
    }

    public RewardedSource rewardedSource;

    public float interstitialTimer;

    public void Awake()
    {
        if (adsManager == null)
        {
            RLAdvertisementManager.Instance.init(_rewardedVideoAdUnits, _bannerAdUnits, _interstitialAdUnits);
            RLAdvertisementManager.Instance.rewardedAdResultCallback = RewardedAdResultCallback;
            adsManager = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void RewardedAdResultCallback(RLRewardedAdResult result)
    {
        AnalyticsManager.RewardedAdsEvent(rewardedSource, result);

        switch (result)
        {
            case RLRewardedAdResult.Finished:
                interstitialTimer = Time.realtimeSinceStartup;
                switch (rewardedSource)
                {
                    case RewardedSource.characterUnlock:
                        CharacterManager.characterManager.WatchedRewarded();
                        break;
                    case RewardedSource.goldMultiplier:
                        GoldManager.goldManager.EarnGold(GameManager.lastEarnGold * GameManager.gameManager.rewardedMultiplierForGold);
                        GameManager.gameManager.Reset();
                        break;
                    case RewardedSource.tournamentRematch:
                        TournamentManager.tournamentManager.RematchSuccessAds();
                        break;
                    case RewardedSource.tournamentTicket:
                        TournamentManager.tournamentManager.TicketSuccessAds();
                        break;
                    case RewardedSource.trySkin:
                        SkinManager.skinManager.RewardedSuccessful();
                        break;
                    case RewardedSource.buyBall:
                        BallManager.ballManager.RewardedSuccessful();
                        break;
                    case RewardedSource.buyDance:
                        DanceManager.danceManager.RewardedSuccessful();
                        break;
                    case RewardedSource.tryCharacter:
                        CharacterManager.characterManager.RewardedSuccessful();
                        break;
                    case RewardedSource.unlockSecretCharacter:
                        SecretCharacterUnlock.secretCharacterUnlock.RewardedSuccessful();
                        break;
                    default:
                        break;
                }
                break;
            case RLRewardedAdResult.Skipped:
                switch (rewardedSource)
                {
                    case RewardedSource.tournamentRematch:
                        TournamentManager.tournamentManager.RematchFailAds();
                        break;
                }
                break;
            case RLRewardedAdResult.Failed:
                interstitialTimer = Time.realtimeSinceStartup;
                switch (rewardedSource)
                {
                    case RewardedSource.characterUnlock:
                        CharacterManager.characterManager.WatchedRewarded();
                        break;
                    case RewardedSource.goldMultiplier:
                        GoldManager.goldManager.EarnGold(GameManager.lastEarnGold * GameManager.gameManager.rewardedMultiplierForGold);
                        GameManager.gameManager.Reset();
                        break;
                    case RewardedSource.tournamentRematch:
                        TournamentManager.tournamentManager.RematchSuccessAds();
                        break;
                    case RewardedSource.tournamentTicket:
                        TournamentManager.tournamentManager.TicketSuccessAds();
                        break;
                    case RewardedSource.trySkin:
                        SkinManager.skinManager.RewardedSuccessful();
                        break;
                    case RewardedSource.buyBall:
                        BallManager.ballManager.RewardedSuccessful();
                        break;
                    case RewardedSource.buyDance:
                        DanceManager.danceManager.RewardedSuccessful();
                        break;
                    case RewardedSource.tryCharacter:
                        CharacterManager.characterManager.RewardedSuccessful();
                        break;
                    case RewardedSource.unlockSecretCharacter:
                        SecretCharacterUnlock.secretCharacterUnlock.RewardedSuccessful();
                        break;
                    default:
                        break;
                }
                break;
        }

    }

    public void CallInterstitial()
    {
        if (GameManager.removeAds)
            return;

        if (Time.realtimeSinceStartup - interstitialTimer > GameManager.gameManager.minSecondsBetweenInterstitials)
        {
            interstitialTimer = Time.realtimeSinceStartup;
            if (RLAdvertisementManager.Instance.isInterstitialReady())
            {
                AnalyticsManager.InterstitialEvent();
                RLAdvertisementManager.Instance.showInterstitial();
            }
        }
    }

    public void CloseBanner()
    {
#if UNITY_ANDROID
        MoPubAndroid.DestroyBanner("YOUR_BANNER_AD_UNIT_ID");
#elif UNITY_IOS
        MoPubiOS.DestroyBanner("YOUR_BANNER_AD_UNIT_ID");
#endif
    }
}
