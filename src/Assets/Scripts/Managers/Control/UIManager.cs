/*
 * Switches the game's panels: main, in-game, end-game, store tabs, tournament and secret unlock.
 * It also fills the in-game hit text and the end-of-match scoreboards. Button handlers here log
 * analytics and then call the game, gold, level, ads, purchase, store and character managers
 * through their static instances. Match results arrive through ScoreBoard, PlayerDeadScoreBoard
 * and PlayerWinScoreBoard. These compute gold and experience and keep the gold in
 * GameManager.lastEarnGold until ContinueButton credits it. The vibration choice persists in
 * PlayerPrefs under the key Vibration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using RollicGames.Advertisements;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts reach the UI through this field.
    /// </summary>
    public static UIManager uiManager;

    [Header("UIElements")] 
    public GameObject mainMenu;
    public GameObject inGameMenu; 
    public GameObject endGameMenu;
    public GameObject tutorial;
    public GameObject winner;
    public GameObject loser;
    public GameObject dailyReward;
    public GameObject lockedImages;
    public GameObject removeAdsButton;
    public GameObject tournamentPanel;
    public GameObject tournamentMainPanel;
    public GameObject secretCharacterUnlockMenu;

    public Text killName;
    public Text nickName;
    public Text killCount;
    public Text rank;
    public Text goldText;

    [Header("InGame")] 
    public Image stunImage;
    public Text killCountText;
    public TextMeshProUGUI hitText;
    public TextMeshProUGUI breakStunText;
    public GameObject ratePanel;

    [Header("EndGame")] 
    public Text placeText;
    public Image placeImage;
    public List<Sprite> placeImages;
    public List<Color32> placeColors;
    public List<string> placeTexts;
    public Text MultiplierText;
    public Text continueButtonText;
    public string continueButtonTextString;

    [Header("Settings")] 
    public bool settingsOn;
    public GameObject vibrationButton;
    public GameObject soundButton;
    public GameObject restoreIap;
    
    [Header("Vibration")]
    public Sprite openVibration;
    public Sprite closeVibration;
    public Image vibrationImage;
    
    [Header("StoreMenu")] 
    
    public GameObject storeMenu;
    public GameObject cosmeticsMenu;
    public GameObject ballsMenu;
    public GameObject dancesMenu;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public Image gameLogo;
    
    public Vector3 leftArrowRegularPosition;
    public Vector3 rightArrowRegularPosition;
    public Vector3 leftArrowStorePosition;
    public Vector3 rightArrowStorePosition;

    /// <summary>
    /// True from TurnStoreMenuOn until either store-closing method runs.
    /// </summary>
    public bool _storeOn;
    
    public Image tournamentButton;
    public Image tournamentImage;
    public Image tournamentTimeBackground;
    public TextMeshProUGUI tournamentTimeText;
    
    /// <summary>
    /// Index 3 of each list is the long-distance prefix. Short hits draw at random from the lower
    /// indices.
    /// </summary>
    public List<string> hitStrings = new List<string>();
    public List<string> killStrings = new List<string>();

    /// <summary>
    /// Holds the pending clear of hitText so that a newer hit can cancel it.
    /// </summary>
    private Coroutine _resetHitText;

    public GameObject skinPanel;
    public GameObject ballPanel;
    public GameObject dancePanel;

    public Texture chosenFrame;
    public Texture regularFrame;
    
    private void Awake()
    {
        uiManager = this;
    }

    private void Start()
    {
        // A missing key is treated as a first launch: vibration is stored as 1 and switched on.
        if (PlayerPrefs.HasKey("Vibration"))
        {
            if (PlayerPrefs.GetInt("Vibration") == 1)
            {
                GameManager.gameManager.isVibration = true;
                vibrationImage.sprite = openVibration;
            }
            else
            {
                vibrationImage.sprite = closeVibration;
                GameManager.gameManager.isVibration = false;
            }
        }
        else
        {
            PlayerPrefs.SetInt("Vibration",1);
            GameManager.gameManager.isVibration = true;
        }
        
        // Shows the rewarded multiplier with an x in front, so a multiplier of 3 reads x3.
        MultiplierText.text = "x" + GameManager.gameManager.rewardedMultiplierForGold;
        continueButtonText.text = continueButtonTextString;
    }

    public void VibrationButton()
    {
        AnalyticsManager.ButtonEvent("Vibration");
        // Flips the stored value and the icon. Switching vibration on also calls Vibration.Vibrate
        // with 200 as immediate feedback.
        if (GameManager.gameManager.isVibration)
        {
            PlayerPrefs.SetInt("Vibration",0);
            vibrationImage.sprite = closeVibration;
            GameManager.gameManager.isVibration = false;
        }
        else
        {
            PlayerPrefs.SetInt("Vibration",1);
            GameManager.gameManager.isVibration= true;
            vibrationImage.sprite = openVibration;
            Vibration.Vibrate(200);
        }
    }

    public void TurnInGameMenuOn()
    {
        mainMenu.SetActive(false);
        // Leaving the main menu also hides the locked images.
        lockedImages.SetActive(false);
        inGameMenu.SetActive(true);
    }

    public void TurnEndGameMenuOn()
    {
        StartCoroutine(TurnEndGameMenuOnCoroutine());
    }

    IEnumerator TurnEndGameMenuOnCoroutine()
    {
        // Delays the menu swap by a twentieth of dieShakeTime, so a value of 2 waits 0.1 seconds.
        yield return new WaitForSeconds(GameManager.gameManager.dieShakeTime/20);
        
        inGameMenu.SetActive(false);
        endGameMenu.SetActive(true);
    }

    public void TurnStunImageOn()
    {
        // The stun image's parent is what gets shown or hidden, and the fill restarts at zero each
        // time it is shown.
        stunImage.gameObject.transform.parent.gameObject.SetActive(true);
        stunImage.fillAmount = 0;
    }

    public void TurnStunImageOff()
    {
        stunImage.gameObject.transform.parent.gameObject.SetActive(false);
    }

    public void EndTutorial()
    {
        tutorial.SetActive(false);
    }

    public void SetKillCountText(int killCount)
    {
        killCountText.text = killCount.ToString();
    }

    public void SetHitText(int distance, int hitType)
    {
        // hitType 0 reads from hitStrings; any other value reads from killStrings.
        if (hitType == 0)// if hit
        {
            // Above 10, the entry at index 3 is followed by the distance, so 14 shows that entry
            // plus 14m. Otherwise a random entry from index 0 to Count - 3 is picked, because
            // Random.Range excludes its integer maximum.
            if (distance > 10)
            {
                hitText.text = hitStrings[3] + distance + "m";
            }
            else
            {
                hitText.text = hitStrings[Random.Range(0, hitStrings.Count - 2)];
            }        
        }
        else// if kill
        {
            if (distance > 10)
            {
                hitText.text = killStrings[3] + distance + "m";
            }
            else
            {
                hitText.text = killStrings[Random.Range(0, killStrings.Count - 2)];
            }        
        }
        
        
        // Restarting the clear keeps the text up for 1.5 seconds after the latest hit, not the
        // first.
        if (_resetHitText != null) StopCoroutine(_resetHitText);
        _resetHitText = StartCoroutine(ResetHitText());
    }

    IEnumerator ResetHitText()
    {
        yield return new WaitForSeconds(1.5f);
        hitText.text = "";
    }

    /// <summary>
    /// The names, name labels, score labels and kill counts are matched by index. The entry whose
    /// name equals the player's input field is highlighted, gets the place ribbon and feeds its
    /// score to the level system.
    /// </summary>
    public void ScoreBoard(List<Text> scoreNameList,List<String> scoreBoard,List<Text> scoreList,List<int> killScore)
    {
        // Stays -1 when the player's name is not on the board, so no entry grants level progress.
        int playerIndex = -1;
        for (int i = 0; i < scoreBoard.Count; i++)
        {
            String text = scoreBoard[i];
            if (GameManager.gameManager.playerNameInputField.text == text)
            {
                // Child 3 of the row is switched on and the row is tinted to mark the player's own
                // entry.
                scoreNameList[i].transform.parent.GetChild(3).gameObject.SetActive(true);
                scoreNameList[i].transform.parent.GetComponent<Image>().color = new Color32(102, 102, 153, 193);
                playerIndex = i;
                // The ribbon index counts back from 4, so entry 4 gets ribbon 0 and entry 0 gets
                // ribbon 4.
                SetPlaceRibbon(4 - i);
            }

            scoreNameList[i].text = text;
        }

        for (int i = 0; i < killScore.Count; i++)
        {
            // Each score is three per kill plus the position bonus i + 1, so two kills at index 4
            // give 11.
            scoreList[i].text = (killScore[i] * 3 + i + 1).ToString();
            if (i == playerIndex)
            {
                LevelManager.levelManager.IncreaseLevel(killScore[i] * 3 + i + 1);
            }
        }
    }

    public void PlayerDeadScoreBoard(string playerName,int count,string killer, int kill)
    {
        // The joystick is hidden first, and in a tournament the failed step is recorded before the
        // loser panel appears.
        GameManager.gameManager.joystick.gameObject.SetActive(false);
        if (GameManager.tournament)
        {
            TournamentManager.tournamentManager.FailStep();
        }
        loser.SetActive(true);
        nickName.text = playerName;
        killCount.text = kill.ToString();
        killName.text = killer;
        rank.text ="#"+ count.ToString();
        // count is the 1-based rank, so rank 1 uses placeColors[0].
        killName.color = placeColors[count - 1];
        rank.color = placeColors[count - 1];
        
        // Gold drops by one per rank: 2 kills at rank 3 give 6 + 6 - 3 = 9. The stored gold is 9 *
        // 3 * endGameGoldFactor, truncated. Experience uses the unmultiplied 9 times
        // endGameXpFactor.
        int goldEarn = kill * 3 + 6 - count;
        // Kept on GameManager until ContinueButton credits it.
        GameManager.lastEarnGold = (int) (goldEarn * 3 * GameManager.gameManager.endGameGoldFactor);
        LevelManager.levelManager.GainExp((int)(goldEarn*GameManager.gameManager.endGameXpFactor));
        goldText.text = "+" + GameManager.lastEarnGold;
    }

    public void PlayerWinScoreBoard(string playerName,int kill)
    {
        GameManager.gameManager.joystick.gameObject.SetActive(false);
        if (GameManager.tournament)
        {
            TournamentManager.tournamentManager.NextStep();
        }
        winner.SetActive(true);
        nickName.text = playerName;
        killCount.text = kill.ToString();
        rank.text ="#"+ 1;
        rank.color = placeColors[0];
        
        // A win uses the same formula with no rank penalty: 6 base plus 3 per kill.
        int goldEarn = kill * 3 + 6;
        GameManager.lastEarnGold = (int) (goldEarn * 3 * GameManager.gameManager.endGameGoldFactor);
        LevelManager.levelManager.GainExp((int)(goldEarn*GameManager.gameManager.endGameXpFactor));
        goldText.text = "+" + GameManager.lastEarnGold;
        // On every win count divisible by 3, including zero, with a network connection, the rate
        // prompt is reported. The panel itself shows only while no RateUs key has been saved.
        if(StatsManager.statsManager.playerStats.gamesWon % 3 == 0 && Application.internetReachability != NetworkReachability.NotReachable)
        {
            AnalyticsManager.OpenRateUs();
            print("a");
            if (!PlayerPrefs.HasKey("RateUs"))
            {
                ratePanel.SetActive(true);
            }
        }
        // At win counts 1, 5 and 15, holding a tournament ticket sets the static tournament flag.
        if(StatsManager.statsManager.playerStats.gamesWon == 1 || StatsManager.statsManager.playerStats.gamesWon == 5 || StatsManager.statsManager.playerStats.gamesWon == 15)
        {
            if (TournamentManager.ticket)
            {
                GameManager.tournament = true;
            }
        }
    }

    /// <summary>
    /// place indexes the sprite, colour and text lists together, so all three need an entry at that
    /// index.
    /// </summary>
    public void SetPlaceRibbon(int place)
    {
        placeImage.sprite = placeImages[place];
        placeImage.color = placeColors[place];
        placeText.text = placeTexts[place];
    }

    public void WatchRewardedForMultiplier()
    {
        AnalyticsManager.ButtonEvent("EndGameReward");
        // Nothing happens when no rewarded video is ready.
        if (RLAdvertisementManager.Instance.isRewardedVideoAvailable())
        {
            // The source is recorded before the video is shown, so whatever reads rewardedSource
            // afterwards sees a gold multiplier request.
            AdsManager.adsManager.rewardedSource = AdsManager.RewardedSource.goldMultiplier;
            RLAdvertisementManager.Instance.showRewardedVideo();
        }
    }

    public void ContinueButton()
    {
        AnalyticsManager.ButtonEvent("Continue");
        // Credits the gold stored by the scoreboard, then resets the game, then requests an
        // interstitial.
        GoldManager.goldManager.EarnGold(GameManager.lastEarnGold);
        GameManager.gameManager.Reset();
        AdsManager.adsManager.CallInterstitial();
    }

    public void SettingsButton()
    {
        // Scales 90 reference pixels to the screen height, so a 1920-pixel-high screen gives 160.
        float y = Screen.height / 1080f * 90f;
        if (settingsOn)
        {
            vibrationButton.GetComponent<RectTransform>().DOMoveY(vibrationButton.GetComponent<RectTransform>().position.y + y,0.4f);
            vibrationButton.GetComponent<Image>().DOColor(new Color(1,1,1,0),0.3f);
            vibrationButton.transform.GetChild(0).GetComponent<Image>().DOColor(new Color(1,1,1,0),0.3f);
            vibrationButton.GetComponent<Button>().enabled = false;
            
            soundButton.GetComponent<RectTransform>().DOMoveY(soundButton.GetComponent<RectTransform>().position.y + 2*y,0.4f);
            soundButton.GetComponent<Image>().DOColor(new Color(1,1,1,0),0.3f);
            soundButton.transform.GetChild(0).GetComponent<Image>().DOColor(new Color(1,1,1,0),0.3f);
            soundButton.GetComponent<Button>().enabled = false;
            
            restoreIap.GetComponent<RectTransform>().DOMoveY(restoreIap.GetComponent<RectTransform>().position.y + 3*y,0.4f);
            restoreIap.GetComponent<Image>().DOColor(new Color(1,1,1,0),0.3f);
            restoreIap.transform.GetChild(0).GetComponent<Image>().DOColor(new Color(1,1,1,0),0.3f);
            restoreIap.GetComponent<Button>().enabled = false;
        }
        else
        {
            vibrationButton.GetComponent<RectTransform>().DOMoveY(vibrationButton.GetComponent<RectTransform>().position.y - y,0.4f);
            vibrationButton.GetComponent<Image>().DOColor(new Color(1,1,1,1),0.3f);
            vibrationButton.transform.GetChild(0).GetComponent<Image>().DOColor(new Color(1,1,1,1),0.3f);
            vibrationButton.GetComponent<Button>().enabled = true;
            
            soundButton.GetComponent<RectTransform>().DOMoveY(soundButton.GetComponent<RectTransform>().position.y - 2*y,0.4f);
            soundButton.GetComponent<Image>().DOColor(new Color(1,1,1,1),0.3f);
            soundButton.transform.GetChild(0).GetComponent<Image>().DOColor(new Color(1,1,1,1),0.3f);
            soundButton.GetComponent<Button>().enabled = true;
            
            restoreIap.GetComponent<RectTransform>().DOMoveY(restoreIap.GetComponent<RectTransform>().position.y - 3*y,0.4f);
            restoreIap.GetComponent<Image>().DOColor(new Color(1,1,1,1),0.3f);
            restoreIap.transform.GetChild(0).GetComponent<Image>().DOColor(new Color(1,1,1,1),0.3f);
            restoreIap.GetComponent<Button>().enabled = true;
        }

        settingsOn = !settingsOn;
        AnalyticsManager.ButtonEvent("Setting");
    }

    public void RemoveAdsButton()
    {
        AnalyticsManager.ButtonEvent("RemoveAds");
        IAPManager.manager.RemoveAds();
    }

    public void RateUs()
    {
        AnalyticsManager.GoRating();
        // Saving this key keeps PlayerWinScoreBoard from showing the rate panel again.
        PlayerPrefs.SetString("RateUs","Rate");
        // Opens the store listing for this app's own identifier through the market scheme.
        Application.OpenURL("market://details?id=" + Application.identifier);
        ratePanel.SetActive(false);
    }

    public void RateCancel()
    {
        ratePanel.SetActive(false);
    }

    public void RestoreIAP()
    {
        IAPManager.manager.RestorePurchases();
    }

    public void TurnStoreMenuOn()
    {
        _storeOn = true;
        // Slides the store up to anchor (0,0), moves the camera to position 1, moves the arrows
        // and fades the logo out. It then opens the skins tab first.
        storeMenu.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0,0),0.5f);
        GameManager.gameManager.mainCamera.GetComponent<CameraManager>().ChangeCameraPosition(1);
        leftArrow.GetComponent<RectTransform>().DOAnchorPos(leftArrowStorePosition,0.5f);
        rightArrow.GetComponent<RectTransform>().DOAnchorPos(rightArrowStorePosition,0.5f);
        gameLogo.DOColor(Color.clear,0.25f);
        CharacterManager.characterManager.TurnLockedImagesOff();
        OpenCosmeticsMenu();
        AnalyticsManager.ButtonEvent("OpenStore");
    }
    public void TurnStoreMenuOff()
    {
        _storeOn = false;
        // Slides the store down to -1200 and restores the camera, arrows and logo. It then
        // reapplies the selected character to the preview and closes every tab, which marks an
        // open tab's new items as checked.
        storeMenu.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0,-1200),0.5f);
        GameManager.gameManager.mainCamera.GetComponent<CameraManager>().ChangeCameraPosition(0);
        leftArrow.GetComponent<RectTransform>().DOAnchorPos(leftArrowRegularPosition,0.5f);
        rightArrow.GetComponent<RectTransform>().DOAnchorPos(rightArrowRegularPosition,0.5f);
        StartCoroutine(TurnLogoColorOn());
        tournamentButton.GetComponent<Button>().enabled = true;
        
        CharacterManager.characterManager.SetCharacter(CharacterManager.characterManager.previewCharacter,CharacterManager.characterManager.characterList[CharacterManager.characterManager.listIndex]);

        skinPanel.SetActive(false);
        ballPanel.SetActive(false);
        dancePanel.SetActive(false);
        
        CloseCosmeticsMenu();
        CloseBallsMenu();
        CloseDancesMenu();
        CharacterManager.characterManager.SetCharacterToIdle();
    }
    public void TurnStoreMenuOffInstantly()
    {
        _storeOn = false;
        storeMenu.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0,-1200),0f);
        leftArrow.GetComponent<RectTransform>().DOAnchorPos(leftArrowRegularPosition,0f);
        rightArrow.GetComponent<RectTransform>().DOAnchorPos(rightArrowRegularPosition,0f);
        StartCoroutine(TurnLogoColorOn());
        tournamentButton.GetComponent<Button>().enabled = true;
        
        CharacterManager.characterManager.SetCharacter(CharacterManager.characterManager.previewCharacter,CharacterManager.characterManager.characterList[CharacterManager.characterManager.listIndex]);
        
        skinPanel.SetActive(false);
        ballPanel.SetActive(false);
        dancePanel.SetActive(false);

        CloseCosmeticsMenu();
        CloseBallsMenu();
        CloseDancesMenu();
        CharacterManager.characterManager.SetCharacterToIdle();
    }

    IEnumerator TurnLogoColorOn()
    {
        // Waits 0.25 seconds, the length of the logo fade-out, before fading the logo back to
        // white.
        yield return new WaitForSeconds(0.25f);
        gameLogo.DOColor(Color.white,0.25f);
    }

    /// <summary>
    /// Each Open method shows one tab and its panel and closes the other two tabs. Closing a tab
    /// that was open marks its new items as checked.
    /// </summary>
    public void OpenCosmeticsMenu()
    {
        cosmeticsMenu.SetActive(true);
        CloseBallsMenu();
        CloseDancesMenu();
        CharacterManager.characterManager.SetCharacterToIdle();
            
        skinPanel.SetActive(true);
        ballPanel.SetActive(false);
        dancePanel.SetActive(false);
            
        SkinManager.skinManager.TurnSkinUnlockMenuOffUI();
    }
    
    public void OpenBallsMenu()
    {
        CloseCosmeticsMenu();
        ballsMenu.SetActive(true);
        CloseDancesMenu();
        CharacterManager.characterManager.SetCharacterToIdle();
        
        skinPanel.SetActive(false);
        ballPanel.SetActive(true);
        dancePanel.SetActive(false);

        BallManager.ballManager.TurnBallUnlockMenuOff();
    }
    
    public void OpenDancesMenu()
    {
        CloseCosmeticsMenu();
        CloseBallsMenu();
        dancesMenu.SetActive(true);
            
        skinPanel.SetActive(false);
        ballPanel.SetActive(false);
        dancePanel.SetActive(true);
            
        DanceManager.danceManager.TurnDanceUnlockMenuOffUI();
    }

    public void CloseCosmeticsMenu()
    {
        // Acting only on an active tab means a closed tab never marks its items checked. Closing
        // skins also restores the selected character on the preview.
        if (cosmeticsMenu.activeInHierarchy)
        {
            StoreManager.storeManager.NewItemChecked(StoreManager.NewItemType.Skin);
            CharacterManager.characterManager.SetCharacter(CharacterManager.characterManager.previewCharacter,CharacterManager.characterManager.characterList[CharacterManager.characterManager.listIndex]);
            cosmeticsMenu.SetActive(false);
        }
    }
    
    public void CloseBallsMenu()
    {
        if (ballsMenu.activeInHierarchy)
        {
            StoreManager.storeManager.NewItemChecked(StoreManager.NewItemType.Ball);
            ballsMenu.SetActive(false);
        }
    }
    
    public void CloseDancesMenu()
    {
        if (dancesMenu.activeInHierarchy)
        {
            StoreManager.storeManager.NewItemChecked(StoreManager.NewItemType.Dance);
            dancesMenu.SetActive(false);
        }
    }

    public void OpenTournamentPanel()
    {
        // Grows the main panel back to full size, since closing shrinks it to zero.
        tournamentMainPanel.transform.DOScale(new Vector3(1, 1, 1), .2f);
        tournamentPanel.transform.GetComponent<Image>().DOColor(new Color(84f / 255, 77f / 255, 77f / 255, 139f / 255), .2f);
        tournamentPanel.SetActive(true);
        AnalyticsManager.ButtonEvent("OpenTournamentPanel");
    }

    public void CloseTournamentPanel(float time = .2f)
    {
        // A time of 0 hides the panel at once and logs nothing. Otherwise the backdrop fades, the
        // main panel shrinks to zero and the panel is hidden when the shrink completes.
        if (time == 0)
        {
            tournamentPanel.SetActive(false);
            return;
        }
        tournamentPanel.transform.GetComponent<Image>().DOColor(Color.clear, time);
        tournamentMainPanel.transform.DOScale(new Vector3(0, 0, 0), time).OnComplete(() => { tournamentPanel.SetActive(false); });
        AnalyticsManager.ButtonEvent("CloseTournamentPanel");
    }

    public void TurnSecretCharacterUnlockMenuOn()
    {
        // Hides the in-game and end-game menus while the unlock menu shows. Turning it off returns
        // to the end-game menu.
        secretCharacterUnlockMenu.SetActive(true);
        inGameMenu.SetActive(false);
        endGameMenu.SetActive(false);
    }
    
    public void TurnSecretCharacterUnlockMenuOff()
    {
        secretCharacterUnlockMenu.SetActive(false);
        endGameMenu.SetActive(true);
    }
    
}
