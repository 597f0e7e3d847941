/*
 * Sends game events to several analytics services at once through static methods, so any script
 * can report an event without holding a reference to this component. Most methods build an event
 * name from their arguments and send it three ways: to GameAnalytics as a design event, to
 * Firebase Analytics as one or two LogEvent calls, and to the Facebook SDK as an app event with a
 * parameter dictionary. Some methods also track an Adjust event. The static methods keep no state
 * of their own, so they can be called in any order. The one MonoBehaviour instance only activates
 * the Facebook app on wake and on resume, and it keeps itself alive across scene loads as the
 * shared instance.
 */
using System.Collections.Generic;
using UnityEngine;
using GameAnalyticsSDK;
using Facebook.Unity;
using Firebase.Analytics;
using com.adjust.sdk;

public class AnalyticsManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance whose Start runs. Any later instance destroys its own GameObject,
    /// so this field keeps pointing to the one that survives scene loads.
    /// </summary>
    public static AnalyticsManager analyticsManager;

    /// <summary>
    /// Runs on every instance, including a duplicate that Start is about to destroy. If the
    /// Facebook SDK is not ready yet, ActivateApp is moved into the FB.Init completion callback, so
    /// it runs only after init has finished.
    /// </summary>
    private void Awake()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            //Handle FB.Init
            FB.Init(() =>
            {
                FB.ActivateApp();
            });
        }
    }

    /// <summary>
    /// The singleton check is done here rather than in Awake, so Awake's Facebook activation has
    /// already run on a duplicate before that duplicate is destroyed.
    /// </summary>
    public void Start()
    {
        
        if (analyticsManager == null)
        {
            analyticsManager = this;
            // Keeps the whole GameObject, and with it the pause hook below, across scene changes.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        
      
    }

    /// <summary>
    /// Unity passes false when the app returns to the foreground. Only that case re-activates the
    /// Facebook app, with the same init-or-activate logic as Awake.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {

        if (!pauseStatus)
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                //Handle FB.Init
                FB.Init(() =>
                {
                    FB.ActivateApp();
                });
            }
        }
    }

    /// <summary>
    /// Firebase gets the time twice: once as a float and once as a truncated integer string. For
    /// example, 12.7 gives secondFloat 12.7 and secondString "12". The int cast truncates toward
    /// zero.
    /// </summary>
    public static void GameTimeEvent(float time)
    {
        print("time " + time);
        GameAnalytics.NewDesignEvent("GameTime", time);

        FirebaseAnalytics.LogEvent("GameTime", "secondFloat", time);
        FirebaseAnalytics.LogEvent("GameTime", "secondString", ((int)time).ToString());

        var parameters = new Dictionary<string, object>();
        parameters["time"] = time;
        FB.LogAppEvent("GameTime", null, parameters);
    }
    /// <summary>
    /// The caller's name becomes the GameAnalytics event id, the Firebase parameter name and the
    /// Facebook event name. For example, name "Kills" with count 4 prints "Kills4" and logs
    /// PlayerData with Kills=4 and KillsString="4".
    /// </summary>
    public static void PlayerEvent(string name, int count)
    {
        print(name + count);
        GameAnalytics.NewDesignEvent(name, count);

        FirebaseAnalytics.LogEvent("PlayerData", name, count);
        FirebaseAnalytics.LogEvent("PlayerData", name + "String", count.ToString());

        var parameters = new Dictionary<string, object>();
        parameters["count"] = count;
        FB.LogAppEvent(name, null, parameters);
    }
    /// <summary>
    /// The sign of count chooses the flow. A positive count is a Source with category "GameEnd".
    /// Zero or a negative count goes to the Sink branch.
    /// </summary>
    public static void EarnGoldEvent(int count)
    {
        if (count > 0)
        {
            GameAnalytics.NewDesignEvent("GoldSource", count);
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Gold", count, "GameEnd", "0");
            var parameters = new Dictionary<string, object>();
            parameters["gold"] = count;
            FB.LogAppEvent("GoldEarn", null, parameters);
        }
        else
        {
            // A sink amount is negated before it goes to the resource event. For example, -50 is
            // recorded as a sink of 50, while the design event and the Facebook parameter below
            // keep -50. Zero gives a sink of 0.
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Gold", count*-1, "Character", "1");
            GameAnalytics.NewDesignEvent("GoldSink", count);
            var parameters = new Dictionary<string, object>();
            parameters["gold"] = count;
            FB.LogAppEvent("Gold Sink", null, parameters);
        }



    }
    /// <summary>
    /// Sends a single-level "Level" progression with no level number, so every start is counted
    /// under the same progression.
    /// </summary>
    public static void LevelStart()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level");
    }
    public static void LevelComplete()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Level");


    }
    /// <summary>
    /// Besides the event, sets the Firebase current screen so later Firebase events are attributed
    /// to it. The Facebook event carries an empty parameter dictionary.
    /// </summary>
    public static void NormalGame()
    {
        GameAnalytics.NewDesignEvent("NormalGame");


        FirebaseAnalytics.LogEvent("NormalGame");
        FirebaseAnalytics.SetCurrentScreen("normalGame", "NormalGame");
        var parameters = new Dictionary<string, object>();
        FB.LogAppEvent("NormalGame", null, parameters);
    }
    public static void TournamentGame()
    {
        GameAnalytics.NewDesignEvent("TournamentGame");

        FirebaseAnalytics.LogEvent("TournamentGame");
        FirebaseAnalytics.SetCurrentScreen("tournamentGame", "TournamentGame");

        var parameters = new Dictionary<string, object>();
        FB.LogAppEvent("TournamentGame", null, parameters);
    }
    /// <summary>
    /// Only sets the Firebase screen. No event goes to GameAnalytics or Facebook.
    /// </summary>
    public static void TutorialGame()
    {
        FirebaseAnalytics.SetCurrentScreen("tutorialGame", "TutorialGame");
    }
    /// <summary>
    /// The step is appended after a colon in the GameAnalytics id, so step 3 becomes
    /// "TutorialGameFinish:3" and each step is counted separately.
    /// </summary>
    public static void TutorialGameStepFinish(int step)
    {
        GameAnalytics.NewDesignEvent("TutorialGameFinish:" + step);

        FirebaseAnalytics.LogEvent("TutorialGameFinish", "step", step);
        FirebaseAnalytics.LogEvent("TutorialGameFinish", "StepString", step.ToString());

        var parameters = new Dictionary<string, object>();
        parameters["step"] = step;
        FB.LogAppEvent("TutorialGameFinish", null, parameters);
    }
    /// <summary>
    /// Same float-plus-truncated-string pattern as GameTimeEvent. For example, 30.9 logs
    /// secondFloat 30.9 and secondString "30".
    /// </summary>
    public static void TutorialGameTimeFinish(float time)
    {
        GameAnalytics.NewDesignEvent("TutorialGameTime", time);

        FirebaseAnalytics.LogEvent("TutorialGameTime", "secondFloat", time);
        FirebaseAnalytics.LogEvent("TutorialGameTime", "secondString",((int) time).ToString());

        var parameters = new Dictionary<string, object>();
        parameters["TutorialGameTime"] = time;
        FB.LogAppEvent("TutorialGameTime", null, parameters);
    }
    public static void MainMenu()
    {
        FirebaseAnalytics.SetCurrentScreen("mainMenu", "MainMenu");

    }
    /// <summary>
    /// The status becomes the Firebase parameter name. For example, status "Win" with step 2 gives
    /// GameAnalytics "TournamentGameFinish:Win:2" and Firebase parameters Win=2 and WinString="2".
    /// </summary>
    public static void TournamentGameFinish(int step, string status)
    {
        GameAnalytics.NewDesignEvent("TournamentGameFinish:" + status + ":" + step);

        FirebaseAnalytics.LogEvent("TournamentGameFinish", status, step);
        FirebaseAnalytics.LogEvent("TournamentGameFinish", status + "String", step.ToString());

        var parameters = new Dictionary<string, object>();
        parameters["status"] = status;
        parameters["step"] = step;
        FB.LogAppEvent("TournamentGameFinish", null, parameters);
    }
    public static void TournamentWin()
    {
        GameAnalytics.NewDesignEvent("TournamentWin", 1);

        FirebaseAnalytics.LogEvent("TournamentWin");
        var parameters = new Dictionary<string, object>();
        FB.LogAppEvent("TournamentWin", null, parameters);
    }
    /// <summary>
    /// Every call first logs Firebase "Rewarded" with RewardedAll=0, whatever the source, then runs
    /// at most one branch. The source and result enums are turned into text by string
    /// concatenation, for example "InMenu:" followed by the result name. The Facebook event is
    /// logged after all branches with whatever was added to the dictionary, so a source that
    /// matches no branch sends an empty one.
    /// </summary>
    public static void RewardedAdsEvent(AdsManager.RewardedSource source, RollicGames.Advertisements.RLRewardedAdResult result)
    {
        FirebaseAnalytics.LogEvent("Rewarded", "RewardedAll", 0);

        var parameters = new Dictionary<string, object>();
        if (source == AdsManager.RewardedSource.InMenu)
        {
            GameAnalytics.NewDesignEvent("RewardAds:" + source + ":" + result, 1);

            FirebaseAnalytics.LogEvent("Rewarded", source + ":" + result,1);
            parameters["source"] = source;
            parameters["result"] = result;
            // Reads the character selected at call time from the CharacterManager singleton, which
            // must already exist when this branch runs.
            parameters["id"] = CharacterManager.characterManager.currentCharacter.id;


            AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN_REWARDED_MENU");
            Adjust.trackEvent(adjustEvent);
        }
        else if (source == AdsManager.RewardedSource.goldMultiplier)
        {
            GameAnalytics.NewDesignEvent("RewardAds:" + source + ":" + result, 1);

            FirebaseAnalytics.LogEvent("Rewarded", source + ":" + result, 1);
            parameters["source"] = source;
            parameters["result"] = result;
            // Sends the gold value GameManager holds at call time, so it describes the most recent
            // earning only if that was set before this call.
            parameters["gold"] = GameManager.lastEarnGold;

            AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN_REWARDED_GOLD_MULTIPLIER");
            Adjust.trackEvent(adjustEvent);
        }
        else if (source == AdsManager.RewardedSource.buyBall)
        {

            AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN_REWARDED_BUY_BALL");
            Adjust.trackEvent(adjustEvent);

            GameAnalytics.NewDesignEvent("RewardAds:" + source + ":" + result, 1);

            FirebaseAnalytics.LogEvent("Rewarded", source + ":" + result, 1);
            parameters["source"] = source;
            parameters["result"] = result;
            // Takes the id from the BallManager singleton's current purchase; the Dance branch
            // below does the same through DanceManager.
            parameters["id"] = BallManager.ballManager.buyingBall;
        }
        else if (source == AdsManager.RewardedSource.buyDance)
        {
            AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN_REWARDED_BUY_DANCE");
            Adjust.trackEvent(adjustEvent);

            GameAnalytics.NewDesignEvent("RewardAds:" + source + ":" + result, 1);

            FirebaseAnalytics.LogEvent("Rewarded", source + ":" + result, 1);
            parameters["source"] = source;
            parameters["result"] = result;
            parameters["id"] = DanceManager.danceManager.buyingDance;
        }
        else if (source == AdsManager.RewardedSource.tournamentTicket)
        {

            AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN_REWARDED_TOURNAMENT");
            Adjust.trackEvent(adjustEvent);

            GameAnalytics.NewDesignEvent("RewardAds:" + source + ":" + result, 1);

            FirebaseAnalytics.LogEvent("Rewarded", source + ":" + result, 1);
            parameters["source"] = source;
            parameters["result"] = result;
        }
        else if (source == AdsManager.RewardedSource.tournamentRematch)
        {
            AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN_REWARDED_TOURNAMENT");
            Adjust.trackEvent(adjustEvent);

            GameAnalytics.NewDesignEvent("RewardAds:" + source + ":" + result, 1);
            FirebaseAnalytics.LogEvent("Rewarded", source + ":" + result, 1);
            parameters["source"] = source;
            parameters["result"] = result;
        }
        else if (source == AdsManager.RewardedSource.tryCharacter)
        {

            AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN_REWARDED_TRY_CHARACTER");
            Adjust.trackEvent(adjustEvent);



            GameAnalytics.NewDesignEvent("RewardAds:" + source + ":" + result, 1);
            FirebaseAnalytics.LogEvent("Rewarded", source + ":" + result, 1);
            parameters["source"] = source;
            parameters["result"] = result;
            parameters["id"] = CharacterManager.characterManager.currentCharacter.id;
        }
        else if (source == AdsManager.RewardedSource.unlockSecretCharacter)
        {

            GameAnalytics.NewDesignEvent("RewardAds:" + source + ":" + result, 1);
            FirebaseAnalytics.LogEvent("Rewarded", source + ":" + result, 1);
            parameters["source"] = source;
            parameters["result"] = result;
        }
        FB.LogAppEvent("RewardAds", null, parameters);



    }
    /// <summary>
    /// The Facebook event name here is "Interstitial", while GameAnalytics and Firebase use
    /// "InterstitialAds".
    /// </summary>
    public static void InterstitialEvent()
    {
        GameAnalytics.NewDesignEvent("InterstitialAds", 1);

        FirebaseAnalytics.LogEvent("InterstitialAds", "Ads", 1);
        var parameters = new Dictionary<string, object>();
        FB.LogAppEvent("Interstitial", null, parameters);

    }
    /// <summary>
    /// The button name is used as the Firebase parameter name and as the Facebook event name. For
    /// example, "Play" sends GameAnalytics "button:Play" and Firebase Buttons with Play=0.
    /// </summary>
    public static void ButtonEvent(string buttonName)
    {
        GameAnalytics.NewDesignEvent("button:" + buttonName);

        FirebaseAnalytics.LogEvent("Buttons", buttonName,0);
        var parameters = new Dictionary<string, object>();
        FB.LogAppEvent(buttonName, null, parameters);

    }
    /// <summary>
    /// The id goes both into the GameAnalytics event id, so each character has its own counter, and
    /// into the Firebase and Facebook values.
    /// </summary>
    public static void PlayCharacter(int id)
    {
        GameAnalytics.NewDesignEvent("PlayCharacter:" + id, 1);

        FirebaseAnalytics.LogEvent("PlayCharacter", "PlayCharacter", id);

        var parameters = new Dictionary<string, object>();
        parameters["id"] = id;
        FB.LogAppEvent("PlayCharacter", null, parameters);
    }
    public static void UnlockCharacter(int id)
    {
        GameAnalytics.NewDesignEvent("UnlockCharacter:" + id, 1);
        FirebaseAnalytics.LogEvent("UnlockCharacter", "UnlockCharacter", id);
        FirebaseAnalytics.LogEvent("UnlockCharacter", "UnlockCharacterString", id.ToString());
        var parameters = new Dictionary<string, object>();
        parameters["id"] = id;
        FB.LogAppEvent("UnlockCharacter", null, parameters);


    }
    /// <summary>
    /// Reports only to Adjust. The other services hear about the unlock through UnlockCharacter,
    /// which takes the id.
    /// </summary>
    public static void UnlockCharacterWithGold()
    {

        AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN_UNLOCK_CHARACTER_GOLD");
        Adjust.trackEvent(adjustEvent);
    }
    public static void UnlockCharacterWithRewarded()
    {
        AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN_UNLOCK_CHARACTER_REWARDED");
        Adjust.trackEvent(adjustEvent);
    }
    public static void TryCharacter(int id)
    {
        GameAnalytics.NewDesignEvent("TryCharacter:" + id, 1);

        FirebaseAnalytics.LogEvent("TryCharacter", "TryCharacterString", id.ToString());
        FirebaseAnalytics.LogEvent("TryCharacter", "TryCharacter", id);

        var parameters = new Dictionary<string, object>();
        parameters["id"] = id;
        FB.LogAppEvent("TryCharacter", null, parameters);
    }
    /// <summary>
    /// The character id is put into the Firebase parameter name. For example, characterId 2 with
    /// skin 5 gives GameAnalytics "UnlockSkin:CharacterID2:skinId5" and Firebase
    /// CharacterIdString2="5" and CharacterId2=5. An Adjust event follows as well.
    /// </summary>
    public static void UnlockSkin(int characterId, int id)
    {
        GameAnalytics.NewDesignEvent("UnlockSkin:" + "CharacterID" + characterId + ":" + "skinId" + id, 1);
        FirebaseAnalytics.LogEvent("UnlockSkin", "CharacterIdString" + characterId, id.ToString());
        FirebaseAnalytics.LogEvent("UnlockSkin", "CharacterId" + characterId, id);

        var parameters = new Dictionary<string, object>();
        parameters["CharacterId"] = characterId;
        parameters["id"] = id;
        FB.LogAppEvent("UnlockSkin", null, parameters);


        AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN_UNLOCK_SKIN");
        Adjust.trackEvent(adjustEvent);
    }
    public static void SelectSkin(int characterId, int id)
    {
        GameAnalytics.NewDesignEvent("SelectSkin:" + "CharacterID" + characterId + ":" + "skinId" + id, 1);

        FirebaseAnalytics.LogEvent("SelectSkin", "SelectSkinString" + characterId, id.ToString());
        FirebaseAnalytics.LogEvent("SelectSkin", "SelectSkin" + characterId, id);

        var parameters = new Dictionary<string, object>();
        parameters["CharacterId"] = characterId;
        parameters["id"] = id;
        FB.LogAppEvent("SelectSkin", null, parameters);
    }
    /// <summary>
    /// Uses the same Firebase parameter names as SelectSkin and differs only in the event name. The
    /// Ball and Dance Lock methods below follow the same pattern.
    /// </summary>
    public static void LockSelectSkin(int characterId, int id)
    {
        GameAnalytics.NewDesignEvent("LockSelectSkin:" + "CharacterID" + characterId + ":" + "skinId" + id, 1);
        FirebaseAnalytics.LogEvent("LockSelectSkin", "SelectSkinString" + characterId, id.ToString());
        FirebaseAnalytics.LogEvent("LockSelectSkin", "SelectSkin" + characterId, id);

        var parameters = new Dictionary<string, object>();
        parameters["CharacterId"] = characterId;
        parameters["id"] = id;
        FB.LogAppEvent("LockSelectSkin", null, parameters);
    }
    /// <summary>
    /// Same pattern as UnlockCharacter. Each ball id gets its own GameAnalytics counter, and the
    /// payment path is reported separately by the two methods that follow.
    /// </summary>
    public static void UnlockBall(int id)
    {
        GameAnalytics.NewDesignEvent("UnlockBall:" + id, 1);
        FirebaseAnalytics.LogEvent("UnlockBall", "UnlockBallString", id.ToString());
        FirebaseAnalytics.LogEvent("UnlockBall", "UnlockBall", id);

        var parameters = new Dictionary<string, object>();
        parameters["id"] = id;
        FB.LogAppEvent("UnlockBall", null, parameters);
    }
    public static void UnlockBallWithGold()
    {
        AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN_UNLOCK_BALL_GOLD");
        Adjust.trackEvent(adjustEvent);
    }
    public static void UnlockBallWithRewarded()
    {
        AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN_UNLOCK_BALL_REWARDED");
        Adjust.trackEvent(adjustEvent);
    }
    public static void SelectBall(int id)
    {
        GameAnalytics.NewDesignEvent("SelectBall:" + id, 1);
        FirebaseAnalytics.LogEvent("SelectBall", "SelectBallString", id.ToString());
        FirebaseAnalytics.LogEvent("SelectBall", "SelectBall", id);

        var parameters = new Dictionary<string, object>();
        parameters["id"] = id;
        FB.LogAppEvent("SelectBall", null, parameters);
    }
    public static void LockSelectBall(int id)
    {
        GameAnalytics.NewDesignEvent("LockSelectBall:" + id, 1);
        FirebaseAnalytics.LogEvent("LockSelectBall", "SelectBallString", id.ToString());
        FirebaseAnalytics.LogEvent("LockSelectBall", "SelectBall", id);

        var parameters = new Dictionary<string, object>();
        parameters["id"] = id;
        FB.LogAppEvent("LockSelectBall", null, parameters);
    }
    /// <summary>
    /// Same pattern as UnlockBall, applied to dances.
    /// </summary>
    public static void UnlockDance(int id)
    {
        GameAnalytics.NewDesignEvent("UnlockDance:" + id, 1);
        FirebaseAnalytics.LogEvent("UnlockDance", "UnlockDanceString", id.ToString());
        FirebaseAnalytics.LogEvent("UnlockDance", "UnlockDance", id);
        var parameters = new Dictionary<string, object>();
        parameters["id"] = id;
        FB.LogAppEvent("UnlockDance", null, parameters);
    }
    public static void UnlockDanceWithGold()
    {
        AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN_UNLOCK_DANCE_GOLD");
        Adjust.trackEvent(adjustEvent);
    }
    public static void UnlockDanceWithRewarded()
    {
        AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN_UNLOCK_DANCE_REWARDED");
        Adjust.trackEvent(adjustEvent);
    }
    public static void SelectDance(int id)
    {
        GameAnalytics.NewDesignEvent("SelectDance:" + id, 1);
        FirebaseAnalytics.LogEvent("SelectDance", "SelectDanceString", id.ToString());
        FirebaseAnalytics.LogEvent("SelectDance", "SelectDance", id);

        var parameters = new Dictionary<string, object>();
        parameters["id"] = id;
        FB.LogAppEvent("SelectDance", null, parameters);
    }
    public static void LockSelectDance(int id)
    {
        GameAnalytics.NewDesignEvent("LockSelectDance:" + id, 1);
        FirebaseAnalytics.LogEvent("LockSelectDance", "SelectDanceString", id.ToString());
        FirebaseAnalytics.LogEvent("LockSelectDance", "SelectDance", id);

        var parameters = new Dictionary<string, object>();
        parameters["id"] = id;
        FB.LogAppEvent("LockSelectDance", null, parameters);
    }
    /// <summary>
    /// The GameAnalytics id includes the level, so level 4 becomes "LevelUp:4".
    /// </summary>
    public static void LevelUp(int level)
    {
        print("level"+level);
        GameAnalytics.NewDesignEvent("LevelUp:" + level);
        FirebaseAnalytics.LogEvent("LevelUp", "LevelUp", level);
        FirebaseAnalytics.LogEvent("LevelUp", "LevelUpString", level.ToString());
        // Adjust events fire only for levels 2, 3, 5, 7 and 10. Any other level sends nothing to
        // Adjust.
        if (level==2)
        {
            AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN_LEVEL_2");
            Adjust.trackEvent(adjustEvent);
        }
        if (level == 3)
        {
            AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN_LEVEL_3");
            Adjust.trackEvent(adjustEvent);
        }
        if (level == 5)
        {
            AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN_LEVEL_5");
            Adjust.trackEvent(adjustEvent);
        }
        if (level == 7)
        {
            AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN_LEVEL_7");
            Adjust.trackEvent(adjustEvent);
        }
        if (level == 10)
        {
            AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN_LEVEL_10");
            Adjust.trackEvent(adjustEvent);
        }
        var parameters = new Dictionary<string, object>();
        parameters["level"] = level;
        FB.LogAppEvent("LevelUp", null, parameters);
        // Multiples of three also get a Firebase event named by concatenation. For example, 6 logs
        // "LevelUp6". Level 3 triggers both this event and its Adjust event. Level 0 also passes
        // the check and logs "LevelUp0", and so does a negative multiple such as -3, because C#
        // gives -3 % 3 == 0.
        if (level % 3 == 0)
        {
            FirebaseAnalytics.LogEvent("LevelUp"+level);
        }

    }
    /// <summary>
    /// Reports to all four services, including Adjust, with no parameters.
    /// </summary>
    public static void RemoveAds()
    {
        GameAnalytics.NewDesignEvent("RemoveAds", 1);
        FirebaseAnalytics.LogEvent("RemoveAds");
        var parameters = new Dictionary<string, object>();
        FB.LogAppEvent("RemoveAds", null, parameters);

        AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN_REMOVE_ADS");
        Adjust.trackEvent(adjustEvent);
    }

    /// <summary>
    /// The price arrives in minor currency units. Facebook receives it divided by 100, so 199
    /// becomes 1.99, along with one fixed custom parameter holding a package identifier.
    /// GameAnalytics receives the integer unchanged, together with the receipt and signature.
    /// </summary>
    public static void LogPurchased(int priceAmount, string priceCurrency, string itemType, string itemId, string cardType, string receipt, string signature)
    {
        //Facebook
        var fb_params = new Dictionary<string, object>();
        fb_params["mygame_packagename"] = "com.melmenix.dodgeball";
        FB.LogPurchase(priceAmount / 100f, priceCurrency, fb_params);

        //GameAnalytics
        GameAnalytics.NewBusinessEventGooglePlay(priceCurrency, priceAmount, itemType, itemId, cardType, receipt, signature);

        
    }

    /// <summary>
    /// Sent only to GameAnalytics, with both numbers in the event id. For example, gameCount 10 and
    /// rank 3 give "GameCountRank:10:3".
    /// </summary>
    public static void AllGamePlayRank(int gameCount, int rank)  //Hangi oyun sayısında nasıl bir sıralamaya gelmiş
    {
        GameAnalytics.NewDesignEvent("GameCountRank:" +gameCount+":"+rank, 1);
    }

    /// <summary>
    /// Same three-service pattern, with no parameters. GoRating below differs only in its event
    /// name.
    /// </summary>
    public static void OpenRateUs()
    {
        GameAnalytics.NewDesignEvent("OpenRateUs", 1);
        FirebaseAnalytics.LogEvent("OpenRateUs");
        var parameters = new Dictionary<string, object>();
        FB.LogAppEvent("OpenRateUs", null, parameters);
    }
    public static void GoRating()
    {
        GameAnalytics.NewDesignEvent("GoRating", 1);
        FirebaseAnalytics.LogEvent("GoRating");
        var parameters = new Dictionary<string, object>();
        FB.LogAppEvent("GoRating", null, parameters);
    }
}
