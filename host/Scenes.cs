// The game's two scenes, built in code with the objects and the values the Unity editor's scene files would hold.
// Scene 0 is the tutorial, scene 1 the main menu with the match. Art is a blank placeholder from Resources.Load.
// Creation order is wake order: RemoteManager before GameManager; SkinManager and UIManager before CharacterManager;
// in the tutorial TutorialManager before CharacterManager.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Static builder for both scenes. Each Build method creates the scene objects, wires the managers'
/// fields by hand, and records button targets in ButtonTargets. Register must run before
/// Engine.LoadScene, because the loader only knows the indices registered here.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Sets PlatformInfo.radius. It also places the edge marker at x = 12 + 0.5 = 12.5, just
    /// outside the arena's rim.
    /// </summary>
    public const float ArenaRadius = 12f;
    /// <summary>
    /// Sets the loop count in FillCharacters, FillSkins and FillStats. The character list, the skin
    /// list, chosenSkins and the stats list are therefore all 21 long, and index equals character
    /// id in each.
    /// </summary>
    public const int CharacterCount = 21;
    /// <summary>
    /// Sets the number of skins per character in FillSkins. It also sets the number of 3D frames in
    /// SkinPanel and the number of Skin buttons in the store, so skin index i lines up across all
    /// three.
    /// </summary>
    public const int SkinCount = 5;
    /// <summary>
    /// Sets the ball's trail children, the BallPanel frames, the store buttons and the BallData
    /// entries. FillBalls' two arrays and ItemUnlockTypes have exactly nine entries, so a larger
    /// value indexes past their ends.
    /// </summary>
    public const int BallCount = 9;
    /// <summary>
    /// DanceCount also indexes ItemUnlockTypes and FillDances' nine-entry arrays, so it is bounded
    /// by their length just as BallCount is.
    /// </summary>
    public const int DanceCount = 9;

    // What each button calls (its onClick in the editor): "Component.Method [args]", printed by `show`.
    public static readonly Dictionary<GameObject, string> ButtonTargets = new Dictionary<GameObject, string>();

    /// <summary>
    /// Maps scene index to builder. Program loads 0 for the tutorial argument and 1 otherwise, and
    /// Engine calls the matching method whenever that scene is loaded or reloaded.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(0, BuildTutorial);
        Engine.RegisterScene(1, BuildMenu);
    }

    #region Scene 1: main menu and match

    /// <summary>
    /// Builds scene 1 in four stages: non-UI singletons, 3D objects, the whole canvas, then the
    /// managers in wake order. Each manager's fields are filled from the locals gathered while
    /// building the canvas. The locals are the only link between a widget and the field that needs
    /// it.
    /// </summary>
    public static void BuildMenu()
    {
        // Entries are keyed by GameObject, so the previous scene's buttons would stay in the map
        // after a reload without this. Btn refills the map for the new scene.
        ButtonTargets.Clear();

        // Created before any other manager so that it wakes ahead of GameManager, as the file's
        // header requires. The AdsManager on the next line exists only in this scene;
        // BuildTutorial makes none.
        new GameObject("RemoteManager").AddComponent<RemoteManager>();
        new GameObject("AdsManager").AddComponent<AdsManager>();
        new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();

        // False puts the camera at menuPosition and menuRotation, which suits the main menu this
        // scene opens on.
        CameraManager cameraManager = BuildCamera(false);
        // The platform needs the camera manager because its edge marker's renderer is stored in
        // cameraManager.visible.
        GameObject platform = BuildPlatform(cameraManager);
        // The ball starts active here; the tutorial's starts hidden. The shadow is discarded
        // because only TutorialManager keeps a reference to it. BallManager later reads this
        // ball's trail children.
        Ball ball = BuildBall(true, out GameObject _);

        // 3D objects of the menu and the store.
        GameObject previewCharacter = Character("PreviewCharacter", null, true);
        // A yaw of 180° turns the model from +z to face -z, toward the menu camera at (0, 3.5,
        // -8).
        previewCharacter.transform.rotation = Quaternion.Euler(0, 180, 0);
        GameObject secretPreviewCharacter = Character("SecretPreviewCharacter", null, true);
        // Placed far from the menu at z = 40. The camera's secretCharacterUnlockPosition (0, 3,
        // 33) is 7 units in front of it, and the confetti below sits 5 units above it.
        secretPreviewCharacter.transform.position = new Vector3(0, 0, 40);
        secretPreviewCharacter.transform.rotation = Quaternion.Euler(0, 180, 0);
        GameObject confetti = new GameObject("Confetti");
        confetti.transform.position = new Vector3(0, 5, 40);
        // This particle system is handed to SecretCharacterUnlock.confettiParticleSystem further
        // down.
        ParticleSystem confettiParticles = confetti.AddComponent<ParticleSystem>();

        // The characters flag is true for skins and dances, so their frames hold character models,
        // and false for balls. All three panels start inactive at (0, 1, 20), and UIManager
        // receives them as skinPanel, ballPanel and dancePanel.
        GameObject skinPanelObject = Frames("SkinPanel", SkinCount, true, out List<GameObject> previewCharacters);
        GameObject ballPanelObject = Frames("BallPanel", BallCount, false, out List<GameObject> previewBalls);
        GameObject dancePanelObject = Frames("DancePanel", DanceCount, true, out List<GameObject> danceCharacters);
        SkinPanel skinPanel = skinPanelObject.AddComponent<SkinPanel>();
        skinPanel.previewCharacters = previewCharacters;
        BallPanel ballPanel = ballPanelObject.AddComponent<BallPanel>();
        ballPanel.previewBalls = previewBalls;
        // BallPanel's speed is set to zero here; the other panels have no such field set.
        ballPanel.speed = 0;
        DancePanel dancePanel = dancePanelObject.AddComponent<DancePanel>();
        dancePanel.danceCharacters = danceCharacters;

        // The canvas.
        Transform canvas = UI("Canvas", null).transform;
        // Collects every ad-gated button as it is built, including those added inside
        // BuildLockedImages, BuildUnlockPanels and BuildEndMenu. The same list object is handed to
        // ButtonManager.rewardedButton once the canvas is complete.
        List<Button> rewardedButtons = new List<Button>();

        // Main menu.
        GameObject mainMenu = UI("MainMenu", canvas);
        // The title text is a child of the logo image, so the pair is passed to UIManager.gameLogo
        // as one object.
        Image gameLogo = Img("GameLogo", mainMenu.transform);
        Txt("Title", gameLogo.transform, "DODGEBALL.IO");
        Text goldText = Txt("Gold", mainMenu.transform, "0");
        // The InputField starts empty and is later given to GameManager.playerNameInputField.
        InputField nickname = UI("Nickname", mainMenu.transform).AddComponent<InputField>();
        nickname.text = "";
        // The last argument is not wired to any listener. Btn stores it in ButtonTargets, where
        // the `click` command reads it.
        Btn("PlayButton", mainMenu.transform, "PLAY", "GameManager.StartGame");
        GameObject leftArrow = Btn("LeftArrow", mainMenu.transform, "<", "CharacterManager.PreviousCharacter").gameObject;
        GameObject rightArrow = Btn("RightArrow", mainMenu.transform, ">", "CharacterManager.NextCharacter").gameObject;
        // ±420 on x matches UIManager's leftArrowRegularPosition and rightArrowRegularPosition set
        // in FillUIManager. The store positions raise the same x to y = 350.
        leftArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-420, 0);
        rightArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(420, 0);
        Button storeButton = Btn("StoreButton", mainMenu.transform, "STORE", "UIManager.TurnStoreMenuOn");
        // A hidden "!" text under the store button, which becomes
        // StoreManager.storeButtonExclamationMark.
        GameObject storeExclamation = Mark(storeButton.transform);

        // A null label gives no Text child. The image, label and time background are added by
        // hand, so their order under the button is fixed here.
        Button tournamentButton = Btn("TournamentButton", mainMenu.transform, null, "UIManager.OpenTournamentPanel");
        Image tournamentImage = Img("TournamentImage", tournamentButton.transform);
        Txt("Text", tournamentButton.transform, "TOURNAMENT");
        Image tournamentTimeBackground = Img("TimeBackground", tournamentButton.transform);
        // The same TextMeshPro object is stored in both UIManager.tournamentTimeText and
        // TournamentManager.outTime. TournamentManager.inTime is a separate one inside the
        // tournament panel.
        TextMeshProUGUI outTime = Tmp("Time", tournamentTimeBackground.transform, "");

        Btn("SettingsButton", mainMenu.transform, "Settings", "UIManager.SettingsButton");
        // SettingButton returns a transparent, disabled button. Vibration and sound pass their
        // icons out to UIManager and AudioManager; the restore button's icon is discarded.
        GameObject vibrationButton = SettingButton("VibrationButton", mainMenu.transform, "Vibration", "UIManager.VibrationButton", out Image vibrationImage);
        GameObject soundButton = SettingButton("SoundButton", mainMenu.transform, "Sound", "AudioManager.ToggleVolume", out Image soundImage);
        GameObject restoreButton = SettingButton("RestoreButton", mainMenu.transform, "Restore purchases", "UIManager.RestoreIAP", out Image _);
        GameObject removeAdsButton = Btn("RemoveAdsButton", mainMenu.transform, "Remove ads", "UIManager.RemoveAdsButton").gameObject;

        // Adds five buttons to rewardedButtons along the way: the ads panel's WatchButton and the
        // TryButton of the gold, ads, level and daily panels.
        LockedImages locked = BuildLockedImages(mainMenu.transform, rewardedButtons);

        // Hidden by a zero scale rather than by SetActive(false), so the object stays active while
        // invisible. The panel consists of a background, two texts and a character image.
        GameObject notification = UI("CharacterUnlockedNotification", mainMenu.transform);
        notification.transform.localScale = Vector3.zero;
        Img("Background", notification.transform);
        Txt("Title", notification.transform, "New character unlocked!");
        Txt("Info", notification.transform, "Find it in the store");
        Img("Character", notification.transform);

        // In-game HUD.
        Hud hud = BuildHud(canvas, false);
        // Placed under the HUD so it shows with the in-game menu. It becomes UIManager.tutorial.
        GameObject howToPlay = UI("HowToPlay", hud.menu.transform);
        Txt("Text", howToPlay.transform, "Move with the joystick, tap to throw, swipe to dodge");

        // End of match.
        EndMenu end = BuildEndMenu(canvas, rewardedButtons);

        // The rate panel starts inactive. Its two buttons target UIManager.RateUs and
        // UIManager.RateCancel.
        GameObject ratePanel = UI("RatePanel", canvas, false);
        Txt("Title", ratePanel.transform, "Enjoying Dodgeball? Rate us!");
        Btn("RateButton", ratePanel.transform, "Rate", "UIManager.RateUs");
        Btn("CancelButton", ratePanel.transform, "Later", "UIManager.RateCancel");

        // Daily reward.
        GameObject dailyReward = UI("DailyReward", canvas, false);
        Txt("Title", dailyReward.transform, "DAILY REWARD");
        // Five rewards, one per day. Index 4 (500) is reused for the alternative Day5Gold row, and
        // the array itself becomes DailyRewardManager.earnGolds.
        int[] earnGolds = { 100, 150, 200, 300, 500 };
        // Six rows for five days: Day1 to Day5 plus Day5Gold, an alternative fifth day that pays
        // gold instead of a character.
        GameObject[] days = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // Worked out: i = 2 gives "Day 3: 200 gold", i = 4 gives "Day 5: a new character", and
            // i = 5 gives "Day 5: 500 gold".
            string label = i < 4 ? "Day " + (i + 1) + ": " + earnGolds[i] + " gold"
                : i == 4 ? "Day 5: a new character" : "Day 5: " + earnGolds[4] + " gold";
            // Rows 0–4 are named Day1–Day5 and start active. Row 5 is named Day5Gold and starts
            // inactive, so only one fifth-day row shows at first.
            days[i] = UI(i < 5 ? "Day" + (i + 1) : "Day5Gold", dailyReward.transform, i < 5);
            Img("Background", days[i].transform, "UI/DayBackground");
            // Only the fifth-day character row (i = 4) gets the character icon; every other row,
            // including Day5Gold, shows gold.
            Img("Icon", days[i].transform, i == 4 ? "UI/DayCharacter" : "UI/DayGold");
            Txt("Text", days[i].transform, label);
        }
        Btn("ClaimButton", dailyReward.transform, "Claim", "DailyRewardManager.Claim");

        // Store.
        GameObject storeMenu = UI("StoreMenu", canvas);
        // Starts 1200 units below the canvas centre, offscreen, with no inactive flag. Its
        // children are the back button, three tabs and three submenus.
        storeMenu.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -1200);
        Btn("BackButton", storeMenu.transform, "Back", "UIManager.TurnStoreMenuOff");
        // Each tab gets a hidden "!" child, which StoreManager receives as
        // skinsButtonExclamationMark, ballsButtonExclamationMark and dancesButtonExclamationMark.
        GameObject skinsExclamation = Mark(Btn("SkinsTab", storeMenu.transform, "Skins", "UIManager.OpenCosmeticsMenu").transform);
        GameObject ballsExclamation = Mark(Btn("BallsTab", storeMenu.transform, "Balls", "UIManager.OpenBallsMenu").transform);
        GameObject dancesExclamation = Mark(Btn("DancesTab", storeMenu.transform, "Dances", "UIManager.OpenDancesMenu").transform);

        GameObject cosmeticsMenu = UI("CosmeticsMenu", storeMenu.transform, false);
        List<GameObject> skinMarks = new List<GameObject>();
        for (int i = 0; i < SkinCount; i++)
        {
            // Each button passes its own index, so Skin2 is recorded as "SkinManager.ChooseSkin
            // 2". The mark is added at the same position, so skinMarks[i] belongs to skin i.
            skinMarks.Add(Mark(Btn("Skin" + i, cosmeticsMenu.transform, "Skin " + i, "SkinManager.ChooseSkin " + i).transform));
        }
        // The background is inactive and the menu is scaled to zero. Both reach SkinManager and
        // hide the menu in different ways.
        GameObject skinUnlockMenuBackground = UI("SkinUnlockMenuBackground", cosmeticsMenu.transform, false);
        GameObject skinUnlockMenu = UI("SkinUnlockMenu", cosmeticsMenu.transform);
        skinUnlockMenu.transform.localScale = Vector3.zero;
        // Two lock images. The inside lock, loaded from UI/SecretLock, starts inactive; both are
        // stored in SkinManager.
        Image outsideLock = Img("OutsideLock", skinUnlockMenu.transform, "UI/Lock");
        Image insideLock = Img("InsideLock", skinUnlockMenu.transform, "UI/SecretLock");
        insideLock.gameObject.SetActive(false);
        Text unlockCharacterText = Txt("UnlockCharacterText", skinUnlockMenu.transform, "Unlock the character to get this skin");
        Text playText = Txt("PlayText", skinUnlockMenu.transform, "");
        Text statProgressText = Txt("StatProgress", skinUnlockMenu.transform, "");
        Btn("GoldButton", skinUnlockMenu.transform, "Unlock with gold", "SkinManager.UnlockSkinWithGold");
        // The ad-based TryButton is added to rewardedButtons; the gold unlock button above is not.
        rewardedButtons.Add(Btn("TryButton", skinUnlockMenu.transform, "Try (ad)", "SkinManager.TrySkinWithRewarded"));

        GameObject ballsMenu = UI("BallsMenu", storeMenu.transform, false);
        List<GameObject> ballMarks = new List<GameObject>();
        for (int i = 0; i < BallCount; i++)
        {
            // Ball indices run 0–8, so "BallManager.ChooseBall i" and ballMarks[i] match
            // BallData.id from FillBalls.
            ballMarks.Add(Mark(Btn("Ball" + i, ballsMenu.transform, "Ball " + i, "BallManager.ChooseBall " + i).transform));
        }
        GameObject ballUnlockMenu = UI("BallUnlockMenu", ballsMenu.transform, false);
        Txt("Title", ballUnlockMenu.transform, "Locked ball");
        // The preview is a RawImage showing the whole UI/BallAtlas texture.
        UI("Preview", ballUnlockMenu.transform).AddComponent<RawImage>().texture = Resources.Load<Texture>("UI/BallAtlas");
        // Builds hidden gold, ads and level panels under the ball unlock menu. BallManager
        // receives their images and texts below.
        UnlockPanels ballLocks = BuildUnlockPanels(ballUnlockMenu.transform, "BallManager.UnlockBallWithGold", "BallManager.UnlockBallWithRewarded", rewardedButtons);
        // The try button always passes 0, whichever ball is selected.
        Btn("TryButton", ballUnlockMenu.transform, "Try", "BallManager.TryBall 0");
        Btn("CloseButton", ballUnlockMenu.transform, "Close", "BallManager.TurnBallUnlockMenuOff");

        GameObject dancesMenu = UI("DancesMenu", storeMenu.transform, false);
        List<GameObject> danceMarks = new List<GameObject>();
        // This loop runs 1–9, unlike the ball and skin loops, so names and arguments carry dance
        // ids. danceMarks[id - 1] therefore belongs to the dance FillDances gives that id.
        for (int i = 1; i <= DanceCount; i++)
        {
            danceMarks.Add(Mark(Btn("Dance" + i, dancesMenu.transform, "Dance " + i, "DanceManager.ChooseDance " + i).transform));
        }
        GameObject danceUnlockMenuBackground = UI("DanceUnlockMenuBackground", dancesMenu.transform, false);
        // Scaled to zero like the skin unlock menu, while its background sits beside it inactive.
        GameObject danceUnlockMenu = UI("DanceUnlockMenu", dancesMenu.transform);
        danceUnlockMenu.transform.localScale = Vector3.zero;
        Txt("Title", danceUnlockMenu.transform, "Locked dance");
        UnlockPanels danceLocks = BuildUnlockPanels(danceUnlockMenu.transform, "DanceManager.UnlockDanceWithGold", "DanceManager.UnlockDanceWithRewarded", rewardedButtons);
        Btn("CloseButton", danceUnlockMenu.transform, "Close", "DanceManager.TurnDanceUnlockMenuOff");

        // Tournament.
        GameObject tournamentPanel = UI("TournamentPanel", canvas, false);
        // A fully transparent Image covers the panel; it becomes UIManager.tournamentPanel.
        tournamentPanel.AddComponent<Image>().color = Color.clear;
        GameObject tournamentMainPanel = UI("TournamentMainPanel", tournamentPanel.transform);
        // The main panel starts at zero scale inside the inactive panel, so two layers hide it.
        tournamentMainPanel.transform.localScale = Vector3.zero;
        Txt("Title", tournamentMainPanel.transform, "TOURNAMENT");
        TextMeshProUGUI inTime = Tmp("Time", tournamentMainPanel.transform, "");
        TextMeshProUGUI rewardCount = Tmp("Reward", tournamentMainPanel.transform, "");
        Image skinImage = Img("SkinImage", tournamentMainPanel.transform);
        Txt("Text", skinImage.transform, "Win to unlock a skin");
        List<Transform> steps = new List<Transform>();
        for (int i = 0; i < 5; i++)
        {
            // Each step starts with the UI/NoStepPanel sprite. TournamentManager receives that
            // sprite plus StepPanel and LastStepPanel to swap in, and its steps list keeps the
            // five transforms in order.
            Image step = Img("Step" + (i + 1), tournamentMainPanel.transform, "UI/NoStepPanel");
            Tmp("Text", step.transform, "Step " + (i + 1));
            steps.Add(step.transform);
        }
        // Its label lives in a TextMeshPro child handed to TournamentManager.startButtonText,
        // because Btn was given no label.
        Button startButton = Btn("StartButton", tournamentMainPanel.transform, null, "GameManager.TournamentStartGame");
        TextMeshProUGUI startButtonText = Tmp("Text", startButton.transform, "");
        GameObject claimButton = Btn("ClaimButton", tournamentMainPanel.transform, "Claim", "TournamentManager.Claim").gameObject;
        // The ticket button gets an ad icon and an empty count text, and it goes into
        // rewardedButtons; the gold ticket below does not.
        Button adsTicket = Btn("AdsTicketButton", tournamentMainPanel.transform, null, "TournamentManager.BuyTicketAds");
        Img("Icon", adsTicket.transform, "UI/Ads");
        Tmp("Count", adsTicket.transform, "");
        rewardedButtons.Add(adsTicket);
        Button goldTicket = Btn("GoldTicketButton", tournamentMainPanel.transform, null, "TournamentManager.BuyTicketGold");
        Img("Icon", goldTicket.transform, "UI/Gold");
        Tmp("Price", goldTicket.transform, "");
        GameObject closeButton = Btn("CloseButton", tournamentMainPanel.transform, "Close", "UIManager.CloseTournamentPanel").gameObject;
        // Starts inactive. NoRematch is its child, so both appear and hide together.
        Button adsRematch = Btn("AdsRematch", tournamentMainPanel.transform, "Rematch (ad)", "TournamentManager.RematchAdsClick");
        adsRematch.gameObject.SetActive(false);
        Btn("NoRematch", adsRematch.transform, "No thanks", "TournamentManager.RematchAdsTimeFinish");
        rewardedButtons.Add(adsRematch);

        // Secret character or skin.
        GameObject secretMenu = UI("SecretCharacterUnlockMenu", canvas, false);
        // Both titles start active inside the inactive menu. SecretCharacterUnlock receives them
        // separately as its character and skin titles.
        GameObject secretCharacterTitle = Txt("CharacterTitle", secretMenu.transform, "Secret character unlocked!").gameObject;
        GameObject secretSkinTitle = Txt("SkinTitle", secretMenu.transform, "Secret skin unlocked!").gameObject;
        Button secretRewarded = Btn("RewardedButton", secretMenu.transform, "Unlock (ad)", "SecretCharacterUnlock.WatchRewarded");
        // The button and the No thanks button below are given a clear Image colour, so only their
        // text children show.
        secretRewarded.GetComponent<Image>().color = Color.clear;
        Button noThanks = Btn("NoThanksButton", secretMenu.transform, "No thanks", "SecretCharacterUnlock.NoThanksButton");
        noThanks.GetComponent<Image>().color = Color.clear;
        rewardedButtons.Add(secretRewarded);

        // The managers, in wake order.
        GoldManager goldManager = new GameObject("GoldManager").AddComponent<GoldManager>();
        // The menu's gold counter text.
        goldManager.goldAmountText = goldText;

        StatsManager statsManager = new GameObject("StatsManager").AddComponent<StatsManager>();
        // Fills one PlayerStats and 21 CharacterStats whose index equals character id.
        FillStats(statsManager);

        SkinManager skinManager = new GameObject("SkinManager").AddComponent<SkinManager>();
        // FillSkins builds the skin data; the unlock menu parts built above are then attached.
        FillSkins(skinManager);
        skinManager.skinUnlockMenu = skinUnlockMenu;
        skinManager.skinUnlockMenuBackground = skinUnlockMenuBackground;
        skinManager.statProgressText = statProgressText;
        skinManager.unlockCharacterText = unlockCharacterText;
        skinManager.playText = playText;
        skinManager.outsideLockImage = outsideLock.gameObject;
        skinManager.insideLockImage = insideLock.gameObject;

        StoreManager storeManager = new GameObject("StoreManager").AddComponent<StoreManager>();
        // StoreManager gets the seven exclamation marks: four single ones (store button and three
        // tabs) and three per-item lists in index order.
        storeManager.storeButtonExclamationMark = storeExclamation;
        storeManager.skinsButtonExclamationMark = skinsExclamation;
        storeManager.ballsButtonExclamationMark = ballsExclamation;
        storeManager.dancesButtonExclamationMark = dancesExclamation;
        storeManager.skinPanelExclamationMarks = skinMarks;
        storeManager.ballPanelExclamationMarks = ballMarks;
        storeManager.dancePanelExclamationMarks = danceMarks;

        BallManager ballManager = new GameObject("BallManager").AddComponent<BallManager>();
        // Needs the scene's ball because each BallData.trans is the ball's child with the same
        // index.
        FillBalls(ballManager, ball);
        ballManager.ballUnlockMenu = ballUnlockMenu;
        ballManager.lockedGoldImage = ballLocks.gold;
        ballManager.lockedAdsImage = ballLocks.ads;
        ballManager.lockedLevelImage = ballLocks.level;
        ballManager.goldAmountText = ballLocks.goldAmount;
        ballManager.neededLevelText = ballLocks.neededLevel;

        DanceManager danceManager = new GameObject("DanceManager").AddComponent<DanceManager>();
        FillDances(danceManager);
        danceManager.danceUnlockMenu = danceUnlockMenu;
        danceManager.danceUnlockMenuBackground = danceUnlockMenuBackground;
        danceManager.lockedGoldImage = danceLocks.gold;
        danceManager.lockedAdsImage = danceLocks.ads;
        danceManager.lockedLevelImage = danceLocks.level;
        danceManager.goldAmountText = danceLocks.goldAmount;
        danceManager.neededLevelText = danceLocks.neededLevel;

        SecretCharacterUnlock secret = new GameObject("SecretCharacterUnlock").AddComponent<SecretCharacterUnlock>();
        secret.secretCharacterUnlockMenu = secretMenu;
        secret.secretPreviewCharacter = secretPreviewCharacter;
        secret.rewardedButton = secretRewarded;
        secret.noThanksButton = noThanks;
        secret.secretCharacterUnlockedTitle = secretCharacterTitle;
        secret.secretSkinUnlockedTitle = secretSkinTitle;
        secret.confettiParticleSystem = confettiParticles;
        // Character 19 is the one FillCharacters sets to byWin. Skin index 4 of character 0 is the
        // one FillSkins sets to secretSkin.
        secret.secretUnlockDatas = new List<SecretUnlockData>
        {
            SecretData(SecretCharacterUnlock.SecretUnlockType.Character, 19, 0),
            SecretData(SecretCharacterUnlock.SecretUnlockType.Skin, 0, 4)
        };

        LevelManager levelManager = new GameObject("LevelManager").AddComponent<LevelManager>();
        // baseExp is 10.
        levelManager.baseExp = 10;

        IAPManager iapManager = new GameObject("IAPManager").AddComponent<IAPManager>();
        iapManager.removeAdsProductId = "com.melmenix.dodgeball.removeads";

        NameManager nameManager = new GameObject("NameManager").AddComponent<NameManager>();
        // Loads twelve flag sprites and a list of 24 bot names.
        FillNames(nameManager);

        // Also builds the arena, character, name flag and impact prefabs, and the AI state graph.
        BuildPrefabManager();

        // Receives the sound icon built with the settings buttons. The returned manager is not
        // kept.
        BuildAudioManager(soundImage);

        ButtonManager buttonManager = new GameObject("ButtonManager").AddComponent<ButtonManager>();
        // The list now holds every ad button built for this scene.
        buttonManager.rewardedButton = rewardedButtons;

        // The three managers share one GameObject, so UIManager and CharacterManager are fetched
        // from it with GetComponent.
        GameManager gameManager = BuildManagers(platform, hud, nickname, mainMenu, locked, removeAdsButton, vibrationImage, dancesMenu, previewCharacter);
        UIManager uiManager = gameManager.GetComponent<UIManager>();
        CharacterManager characterManager = gameManager.GetComponent<CharacterManager>();
        // Five name texts and five score texts, one pair per ScoreBoard row, in row order.
        gameManager.scoreNameList = end.names;
        gameManager.scoreList = end.scores;

        // The remaining UIManager fields exist only in this scene. BuildTutorial sets just three
        // of them.
        uiManager.endGameMenu = end.menu;
        uiManager.tutorial = howToPlay;
        uiManager.winner = end.winner;
        uiManager.loser = end.loser;
        uiManager.dailyReward = dailyReward;
        uiManager.tournamentPanel = tournamentPanel;
        uiManager.tournamentMainPanel = tournamentMainPanel;
        uiManager.secretCharacterUnlockMenu = secretMenu;
        uiManager.killName = end.killName;
        uiManager.nickName = end.nickName;
        uiManager.killCount = end.killCount;
        uiManager.rank = end.rank;
        uiManager.goldText = end.goldText;
        uiManager.ratePanel = ratePanel;
        uiManager.placeText = end.placeText;
        uiManager.placeImage = end.placeImage;
        uiManager.MultiplierText = end.multiplierText;
        uiManager.continueButtonText = end.continueText;
        uiManager.vibrationButton = vibrationButton;
        uiManager.soundButton = soundButton;
        uiManager.restoreIap = restoreButton;
        uiManager.storeMenu = storeMenu;
        uiManager.cosmeticsMenu = cosmeticsMenu;
        uiManager.ballsMenu = ballsMenu;
        uiManager.leftArrow = leftArrow;
        uiManager.rightArrow = rightArrow;
        uiManager.gameLogo = gameLogo;
        // The button's own Image is stored, not the Button component.
        uiManager.tournamentButton = tournamentButton.GetComponent<Image>();
        uiManager.tournamentImage = tournamentImage;
        uiManager.tournamentTimeBackground = tournamentTimeBackground;
        uiManager.tournamentTimeText = outTime;
        uiManager.skinPanel = skinPanelObject;
        uiManager.ballPanel = ballPanelObject;
        uiManager.dancePanel = dancePanelObject;

        characterManager.characterUnlockedNotification = notification;
        // Six sprites, UI/UnlockedCharacter0 through UI/UnlockedCharacter5.
        characterManager.unlockedCharacterSprites = Sprites("UI/UnlockedCharacter", 6);

        // Created after the GameManager object, so it wakes after GameManager, UIManager and
        // CharacterManager.
        TournamentManager tournament = new GameObject("TournamentManager").AddComponent<TournamentManager>();
        tournament.inTime = inTime;
        tournament.outTime = outTime;
        tournament.rewardCount = rewardCount;
        tournament.steps = steps;
        tournament.startButton = startButton.gameObject;
        tournament.claimButton = claimButton;
        // adsTickedButton and goldTickedButton receive the ticket buttons' GameObjects.
        tournament.adsTickedButton = adsTicket.gameObject;
        tournament.goldTickedButton = goldTicket.gameObject;
        tournament.closeButton = closeButton;
        tournament.startButtonText = startButtonText;
        tournament.adsRematch = adsRematch.gameObject;
        tournament.skinImage = skinImage;
        tournament.stepPanel = Resources.Load<Sprite>("UI/StepPanel");
        tournament.noStepPanel = Resources.Load<Sprite>("UI/NoStepPanel");
        tournament.lastStepPanel = Resources.Load<Sprite>("UI/LastStepPanel");
        // Three sprites, UI/TournamentSkin0 to UI/TournamentSkin2, converted to an array.
        tournament.skinSprite = Sprites("UI/TournamentSkin", 3).ToArray();
        // A ticket costs 100 gold and the reward is 1000 gold.
        tournament.tickedGold = 100;
        tournament.rewardGold = 1000;

        // The last object created in the scene. It receives the six day rows, four UI/DailyReward
        // sprites and the earnGolds array used for the row labels.
        DailyRewardManager daily = new GameObject("DailyRewardManager").AddComponent<DailyRewardManager>();
        daily.days = days;
        daily.sprites = Sprites("UI/DailyReward", 4).ToArray();
        daily.earnGolds = earnGolds;
        daily.test = false;
    }

    #endregion

    #region Scene 0: tutorial

    /// <summary>
    /// Builds scene 0 with only the parts the shared managers touch. The main menu and store pieces
    /// exist but are hidden, so GameManager, UIManager and CharacterManager find every field they
    /// are given. There is no store, daily reward, tournament, ads manager or scoreboard.
    /// </summary>
    public static void BuildTutorial()
    {
        // Clears the previous scene's button entries before this build registers its own.
        ButtonTargets.Clear();

        new GameObject("RemoteManager").AddComponent<RemoteManager>();
        new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();

        // True puts the camera straight at gamePosition and gameRotation, because this scene
        // starts in play.
        CameraManager cameraManager = BuildCamera(true);
        GameObject platform = BuildPlatform(cameraManager);
        // The ball starts inactive, and its shadow is kept for TutorialManager.ballShadow. It is
        // then moved to z = 2, between the player at z = -4 and the dummy at z = 7.
        Ball ball = BuildBall(false, out GameObject shadow);
        ball.transform.position = new Vector3(0, 0.3f, 2);

        GameObject previewCharacter = Character("PreviewCharacter", null, true);
        // CharacterManager still needs a preview character, but this scene never shows one.
        previewCharacter.SetActive(false);

        Transform canvas = UI("Canvas", null).transform;
        List<Button> rewardedButtons = new List<Button>();

        // What CharacterManager, GameManager and UIManager reach of the main menu, hidden.
        GameObject mainMenu = UI("MainMenu", canvas, false);
        // The hidden main menu holds the gold text, name field, settings buttons, locked-image
        // panels and store parts that BuildManagers and SkinManager expect.
        Text goldText = Txt("Gold", mainMenu.transform, "0");
        InputField nickname = UI("Nickname", mainMenu.transform).AddComponent<InputField>();
        nickname.text = "";
        GameObject removeAdsButton = Btn("RemoveAdsButton", mainMenu.transform, "Remove ads", "UIManager.RemoveAdsButton").gameObject;
        SettingButton("VibrationButton", mainMenu.transform, "Vibration", "UIManager.VibrationButton", out Image vibrationImage);
        SettingButton("SoundButton", mainMenu.transform, "Sound", "AudioManager.ToggleVolume", out Image soundImage);
        LockedImages locked = BuildLockedImages(mainMenu.transform, rewardedButtons);
        // The store here holds only a hidden dances menu and the skin unlock menu with its
        // background, the pieces BuildManagers and SkinManager are given.
        GameObject storeMenu = UI("StoreMenu", mainMenu.transform);
        GameObject dancesMenu = UI("DancesMenu", storeMenu.transform, false);
        GameObject skinUnlockMenuBackground = UI("SkinUnlockMenuBackground", storeMenu.transform, false);
        GameObject skinUnlockMenu = UI("SkinUnlockMenu", storeMenu.transform);
        skinUnlockMenu.transform.localScale = Vector3.zero;

        // Unlike the menu scene, the HUD and joystick start active.
        Hud hud = BuildHud(canvas, true);
        // The tutorial prompt text, the TUTORIAL banner and a hidden Continue button are all
        // placed on the HUD.
        TextMeshProUGUI tutorialText = Tmp("TutorialText", hud.menu.transform, "");
        GameObject tutorialBackground = Img("TutorialBackground", hud.menu.transform).gameObject;
        Txt("Text", tutorialBackground.transform, "TUTORIAL");
        GameObject continueButton = Btn("ContinueButton", hud.menu.transform, "Continue", "TutorialManager.Continue").gameObject;
        continueButton.SetActive(false);

        // UIManager.Start writes these two.
        GameObject endMenu = UI("EndGameMenu", canvas, false);
        // The end menu is otherwise empty here; it holds only the two texts named in the comment
        // above.
        Text multiplierText = Txt("MultiplierText", endMenu.transform, "");
        Text continueText = Txt("ContinueText", endMenu.transform, "");

        // The tutorial's player, marker and dummy.
        GameObject player = Character("Player", null, false);
        // Gives the player the capsule, agent, child effects and BaseController, then adds
        // PlayerController. The order matches the CharacterPlayer prefab in BuildPrefabManager.
        AddCharacterController(player);
        player.AddComponent<PlayerController>();
        // The player starts at z = -4, facing +z toward the dummy and the ball.
        player.transform.position = new Vector3(0, 0, -4);

        GameObject indicator = new GameObject("Indicator");
        indicator.transform.position = new Vector3(0, 0, 0);
        // A 1-unit trigger-sized sphere at the origin. Its Marker child carries the indicator
        // material, and TutorialManager.indicator gets the parent's transform.
        SphereCollider indicatorCollider = indicator.AddComponent<SphereCollider>();
        indicatorCollider.radius = 1f;
        indicator.AddComponent<Indicator>();
        GameObject marker = new GameObject("Marker");
        marker.transform.SetParent(indicator.transform, false);
        marker.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/Indicator");

        // Built like a playing character but without StateController, so it has no AI. It is
        // turned 180° to face the player, and it starts inactive.
        GameObject dummy = Character("Dummy", null, false);
        AddCharacterController(dummy);
        dummy.transform.position = new Vector3(0, 0, 7);
        dummy.transform.rotation = Quaternion.Euler(0, 180, 0);
        dummy.SetActive(false);

        GameObject confetti = new GameObject("Confetti");
        confetti.AddComponent<ParticleSystem>();
        // Registered as a prefab rather than left in the scene. TutorialManager.confetti receives
        // this object.
        Engine.MakePrefab(confetti);

        // The managers, in wake order.
        GoldManager goldManager = new GameObject("GoldManager").AddComponent<GoldManager>();
        // Gold display on the hidden main menu.
        goldManager.goldAmountText = goldText;

        SkinManager skinManager = new GameObject("SkinManager").AddComponent<SkinManager>();
        // The full skin data is built here, but only the unlock menu and its background are
        // attached. This scene has no stat or lock texts.
        FillSkins(skinManager);
        skinManager.skinUnlockMenu = skinUnlockMenu;
        skinManager.skinUnlockMenuBackground = skinUnlockMenuBackground;

        // Same prefabs and AI states as the menu scene. The AudioManager gets the hidden sound
        // icon.
        BuildPrefabManager();
        BuildAudioManager(soundImage);

        TutorialManager tutorial = new GameObject("TutorialManager").AddComponent<TutorialManager>();
        // TutorialManager takes the BaseController components that AddCharacterController added to
        // the player and the dummy.
        tutorial.player = player.GetComponent<BaseController>();
        tutorial.aI = dummy.GetComponent<BaseController>();
        tutorial.indicator = indicator.transform;
        tutorial.ball = ball.gameObject;
        tutorial.ballShadow = shadow;
        tutorial.text = tutorialText;
        tutorial.tutorialBackground = tutorialBackground;
        tutorial.continueButton = continueButton;
        tutorial.confetti = confetti;
        // Six steps; the first two are both move, one for each marker prompt in texts.
        tutorial.steps = new List<TutorialManager.Steps>
        {
            TutorialManager.Steps.move, TutorialManager.Steps.move, TutorialManager.Steps.dodge,
            TutorialManager.Steps.ball, TutorialManager.Steps.hit, TutorialManager.Steps.kill
        };
        // Seven texts: one per step in the same order, plus "You won!" after the kill step.
        tutorial.texts = new List<string>
        {
            "Move with the joystick to the marker",
            "Well done! Now walk to the next marker",
            "Swipe to dodge",
            "Pick up the ball",
            "Tap to throw the ball at your opponent",
            "He is stunned! Hit him again to knock him out",
            "You won!"
        };

        GameManager gameManager = BuildManagers(platform, hud, nickname, mainMenu, locked, removeAdsButton, vibrationImage, dancesMenu, previewCharacter);
        // Empty lists because this scene builds no scoreboard rows.
        gameManager.scoreNameList = new List<Text>();
        gameManager.scoreList = new List<Text>();
        UIManager uiManager = gameManager.GetComponent<UIManager>();
        // Only these three UIManager fields beyond BuildManagers' set are given here.
        uiManager.endGameMenu = endMenu;
        uiManager.MultiplierText = multiplierText;
        uiManager.continueButtonText = continueText;
    }

    #endregion

    #region Shared parts

    // GameManager, UIManager and CharacterManager on one object (in that wake order), with what both scenes give them; then the DataManager.
    static GameManager BuildManagers(GameObject platform, Hud hud, InputField nickname, GameObject mainMenu, LockedImages locked,
        GameObject removeAdsButton, Image vibrationImage, GameObject dancesMenu, GameObject previewCharacter)
    {
        // All three managers sit on one object named GameManager, added in the wake order stated
        // above. Callers reach the two siblings with GetComponent on the returned GameManager.
        GameObject managers = new GameObject("GameManager");
        GameManager gameManager = managers.AddComponent<GameManager>();
        UIManager uiManager = managers.AddComponent<UIManager>();
        CharacterManager characterManager = managers.AddComponent<CharacterManager>();

        // The hand-written tuning comes first, then the references that differ per scene.
        TuneGameManager(gameManager);
        gameManager.currentPlatform = platform;
        gameManager.joystick = hud.joystick;
        gameManager.countdownText = hud.countdown;
        gameManager.playerNameInputField = nickname;

        FillUIManager(uiManager);
        uiManager.mainMenu = mainMenu;
        uiManager.inGameMenu = hud.menu;
        uiManager.lockedImages = locked.root;
        uiManager.removeAdsButton = removeAdsButton;
        uiManager.stunImage = hud.stunImage;
        uiManager.killCountText = hud.killCount;
        uiManager.hitText = hud.hitText;
        uiManager.breakStunText = hud.breakStunText;
        uiManager.vibrationImage = vibrationImage;
        uiManager.dancesMenu = dancesMenu;

        // Builds the 21 Character entries and sets currentCharacter and lastPlayableCharacter to
        // character 0 before the preview and lock panels are attached.
        FillCharacters(characterManager);
        characterManager.previewCharacter = previewCharacter;
        SetLockedImages(characterManager, locked);

        // Created after the three managers, so it wakes after them.
        new GameObject("DataManager").AddComponent<DataManager>();
        return gameManager;
    }

    /// <summary>
    /// Creates the one camera, tagged MainCamera, with every pose CameraManager switches between.
    /// inGame only chooses the starting pose.
    /// </summary>
    static CameraManager BuildCamera(bool inGame)
    {
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        Camera camera = go.AddComponent<Camera>();
        camera.fieldOfView = 60;
        go.AddComponent<AudioListener>();
        CameraManager cameraManager = go.AddComponent<CameraManager>();
        cameraManager.inGameCameraMode = CameraManager.InGameCameraMode.Standard;
        cameraManager.menuPosition = new Vector3(0, 3.5f, -8);
        cameraManager.menuRotation = new Vector3(12, 0, 0);
        cameraManager.storePosition = new Vector3(0, 3, -6.5f);
        cameraManager.storeRotation = new Vector3(10, 0, 0);
        cameraManager.gamePosition = new Vector3(0, 22, -16);
        cameraManager.gameRotation = new Vector3(55, 0, 0);
        cameraManager.gameZoomOffset = new Vector3(0, 12, -9);
        cameraManager.gameZoomRotation = new Vector3(50, 0, 0);
        cameraManager.gameRotatePosition = new Vector3(0, 20, -16);
        cameraManager.winnerPositionOffset = new Vector3(0, 3.5f, -7);
        cameraManager.winnerRotation = new Vector3(15, 0, 0);
        cameraManager.secretCharacterUnlockPosition = new Vector3(0, 3, 33);
        cameraManager.secretCharacterUnlockRotation = new Vector3(10, 0, 0);
        // False gives (0, 3.5, -8) with a 12° pitch; true gives (0, 22, -16) with a 55° pitch,
        // looking down on the arena from behind.
        go.transform.position = inGame ? cameraManager.gamePosition : cameraManager.menuPosition;
        go.transform.rotation = Quaternion.Euler(inGame ? cameraManager.gameRotation : cameraManager.menuRotation);
        return cameraManager;
    }

    // The round arena's logic (PlatformInfo) and the marker at its side edge that RatioCamera fits the view to.
    static GameObject BuildPlatform(CameraManager cameraManager)
    {
        // PlatformInfo carries only the radius. The floor meshes come from the arena prefabs.
        GameObject platform = new GameObject("Platform");
        PlatformInfo info = platform.AddComponent<PlatformInfo>();
        info.radius = ArenaRadius;
        GameObject edge = new GameObject("EdgeMarker");
        edge.transform.SetParent(platform.transform, false);
        // Child of the platform, 12.5 units along +x, scaled to 0.2. Its renderer is the object
        // handed to cameraManager.visible.
        edge.transform.localPosition = new Vector3(ArenaRadius + 0.5f, 0, 0);
        edge.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        edge.AddComponent<MeshFilter>().mesh = Resources.Load<Mesh>("Meshes/Marker");
        MeshRenderer edgeRenderer = edge.AddComponent<MeshRenderer>();
        edgeRenderer.material = Resources.Load<Material>("Materials/Marker");
        cameraManager.visible = edgeRenderer;
        return platform;
    }

    // The one ball: layer Ball, a trigger sphere, its mesh, one particle trail child per ball type (child 0 first), and its shadow.
    static Ball BuildBall(bool active, out GameObject shadow)
    {
        // The object is created active and deactivated only at the end, after every component and
        // field is set.
        GameObject go = new GameObject("Ball");
        go.layer = LayerMask.NameToLayer("Ball");
        go.transform.position = new Vector3(0, 0.3f, 0);
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        // A 0.75 trigger sphere around a centre 0.3 above the ground.
        sphere.radius = 0.75f;
        sphere.isTrigger = true;
        go.AddComponent<MeshFilter>().mesh = Resources.Load<Mesh>("Balls/Ball0");
        go.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Balls/Ball0");
        // One trail per ball type, named Trail0 to Trail8, in child order. Only Trail0 starts
        // active, matching ball 0 being chosen. FillBalls later pairs BallData i with child i.
        for (int i = 0; i < BallCount; i++)
        {
            GameObject trail = new GameObject("Trail" + i);
            trail.transform.SetParent(go.transform, false);
            trail.AddComponent<ParticleSystem>();
            trail.SetActive(i == 0);
        }

        // The shadow sits at y = 0.1, rotated 90° on x so the sprite lies flat on the floor. It is
        // a separate root object, not a child of the ball.
        shadow = new GameObject("BallShadow");
        shadow.transform.position = new Vector3(0, 0.1f, 0);
        shadow.transform.rotation = Quaternion.Euler(90, 0, 0);
        SpriteRenderer shadowRenderer = shadow.AddComponent<SpriteRenderer>();
        shadowRenderer.sprite = Resources.Load<Sprite>("Sprites/Shadow");

        Ball ball = go.AddComponent<Ball>();
        ball.shadow = shadow.transform;
        ball.rotateSpeed = new Vector3(20, 0, 0);
        ball.canBePickedUp = true;
        // The ball and its shadow are switched together, so they start in the same state.
        go.SetActive(active);
        shadow.SetActive(active);
        return ball;
    }

    // A character model: child 0 the skeleton, child 1 the skinned body; with an Animator on the root.
    static GameObject Character(string name, Transform parent, bool animator)
    {
        // The parent is optional: frames pass one, root-level characters pass null.
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        if (animator)
        {
            go.AddComponent<Animator>();
        }
        // Children are created in order, so Armature is child 0 and Body is child 1. Every model
        // starts with Character0's mesh.
        new GameObject("Armature").transform.SetParent(go.transform, false);
        GameObject body = new GameObject("Body");
        body.transform.SetParent(go.transform, false);
        SkinnedMeshRenderer renderer = body.AddComponent<SkinnedMeshRenderer>();
        renderer.sharedMesh = Resources.Load<Mesh>("Characters/Character0");
        renderer.material = Resources.Load<Material>("Materials/Character");
        return go;
    }

    // A playing character's parts (same shape for the player and AI prefabs and the tutorial's player and dummy):
    // Animator, trigger capsule, NavMeshAgent, BaseController; children 2.. stun stars, dodge bar, dodge effect, ball indicator.
    static void AddCharacterController(GameObject go)
    {
        // Added after Character, so Armature and Body stay children 0 and 1. The effects below
        // become children 2–5: StunEffect, DodgeBar, DodgeEffect, HasBallIndicator.
        go.tag = "Player";
        go.AddComponent<Animator>();
        CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
        capsule.radius = 0.5f;
        capsule.height = 2f;
        // Height 2 with its centre at y = 1 spans the body from the feet at y = 0 to y = 2.
        capsule.center = new Vector3(0, 1, 0);
        capsule.isTrigger = true;
        go.AddComponent<NavMeshAgent>();

        GameObject stun = new GameObject("StunEffect");
        stun.transform.SetParent(go.transform, false);
        stun.transform.localPosition = new Vector3(0, 2.3f, 0);
        for (int i = 0; i < 5; i++)
        {
            GameObject star = new GameObject("Star" + i);
            star.transform.SetParent(stun.transform, false);
            // Five stars at 72° steps on a circle of radius 0.5. For example, i = 1 lands at about
            // (0.476, 0, 0.155).
            star.transform.localPosition = Quaternion.Euler(0, 72 * i, 0) * new Vector3(0, 0, 0.5f);
            star.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/Star");
        }
        // starCount matches the five stars created above. The whole ring starts inactive, 2.3
        // above the feet.
        StunEffect stunEffect = stun.AddComponent<StunEffect>();
        stunEffect.starCount = 5;
        stun.SetActive(false);

        GameObject dodgeBar = new GameObject("DodgeBar");
        dodgeBar.transform.SetParent(go.transform, false);
        dodgeBar.transform.localPosition = new Vector3(0, 0.05f, 0);
        dodgeBar.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/DodgeBar");

        GameObject dodgeEffect = new GameObject("DodgeEffect");
        dodgeEffect.transform.SetParent(go.transform, false);
        dodgeEffect.AddComponent<ParticleSystem>();
        dodgeEffect.SetActive(false);

        GameObject hasBall = new GameObject("HasBallIndicator");
        hasBall.transform.SetParent(go.transform, false);
        hasBall.transform.localPosition = new Vector3(0, 3, 0);
        hasBall.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/HasBall");
        hasBall.SetActive(false);

        // BaseController is added last, and the four effect objects are assigned to it by
        // reference.
        BaseController controller = go.AddComponent<BaseController>();
        controller.stunEffect = stun;
        controller.dodgeBar = dodgeBar;
        controller.dodgeEffect = dodgeEffect;
        controller.hasBallIndicator = hasBall;
    }

    static void BuildPrefabManager()
    {
        // The three arenas are prefabs, each with a Floor child whose mesh and material are named
        // after the arena.
        PrefabManager prefabs = new GameObject("PrefabManager").AddComponent<PrefabManager>();
        prefabs.sport = Arena("SportArena");
        prefabs.beach = Arena("BeachArena");
        prefabs.roof = Arena("RoofArena");

        // The player prefab and the AI prefab differ only in their last component:
        // PlayerController or StateController.
        GameObject player = Character("CharacterPlayer", null, false);
        AddCharacterController(player);
        player.AddComponent<PlayerController>();
        prefabs.characterPlayer = Engine.MakePrefab(player);

        GameObject ai = Character("CharacterAI", null, false);
        AddCharacterController(ai);
        ai.AddComponent<StateController>();
        prefabs.characterAI = Engine.MakePrefab(ai);

        // The name flag has a Flag sprite 0.8 to the left and a TextMeshPro Name child.
        // NameFollow's offset holds it 3.2 above the character it follows.
        GameObject nameFlag = new GameObject("NameFlag");
        NameFollow follow = nameFlag.AddComponent<NameFollow>();
        follow.offset = new Vector3(0, 3.2f, 0);
        GameObject flag = new GameObject("Flag");
        flag.transform.SetParent(nameFlag.transform, false);
        flag.transform.localPosition = new Vector3(-0.8f, 0, 0);
        flag.AddComponent<SpriteRenderer>();
        GameObject nameText = new GameObject("Name");
        nameText.transform.SetParent(nameFlag.transform, false);
        nameText.AddComponent<TextMeshPro>();
        prefabs.NameFlag = Engine.MakePrefab(nameFlag);

        GameObject impact = new GameObject("Impact");
        impact.AddComponent<ParticleSystem>();
        prefabs.impact = Engine.MakePrefab(impact);

        // The AI's state graph is built once here, and PrefabManager keeps its entry and terminal
        // states.
        BuildStates(out State first, out State remain);
        prefabs.firstState = first;
        prefabs.remainState = remain;
    }

    /// <summary>
    /// Builds the arena object and registers it as a prefab. The returned value is the MakePrefab
    /// result, not the object built here.
    /// </summary>
    static GameObject Arena(string name)
    {
        GameObject arena = new GameObject(name);
        GameObject floor = new GameObject("Floor");
        floor.transform.SetParent(arena.transform, false);
        floor.AddComponent<MeshFilter>().mesh = Resources.Load<Mesh>("Arenas/" + name);
        floor.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Arenas/" + name);
        return Engine.MakePrefab(arena);
    }

    // The AI's state machine. Each transition's state list is indexed by its decision's result.
    public static void BuildStates(out State firstState, out State remainState)
    {
        // All eight states are created before any is wired, because transitions refer to states
        // defined later. Remain has no actions and no transitions, so it acts as the end of the
        // graph.
        State remain = So<State>("RemainState");
        State first = So<State>("FirstState");
        State ballState = So<State>("BallState");
        State fire = So<State>("FireState");
        State throwState = So<State>("ThrowState");
        State decide = So<State>("DecideState");
        State roam = So<State>("RoamState");
        State escape = So<State>("EscapeState");

        MoveAction move = So<MoveAction>("Move");
        DodgeAction dodge = So<DodgeAction>("Dodge");
        ThrowAction throwAction = So<ThrowAction>("Throw");
        // One BallPickDecision instance serves both ballState and escape, with different target
        // lists. For example, result 2 sends ballState to fire and escape to fire, while result 1
        // sends them to escape and remain.
        BallPickDecision ballPick = So<BallPickDecision>("BallPick");

        first.actions = new MelmenixAction[0];
        // First has no actions. Its decision's result picks the next state: 0 → remain, 1 →
        // ballState, 2 → roam.
        first.transitions = new[] { Go(So<FirstDecision>("First"), remain, ballState, roam) };

        ballState.actions = new MelmenixAction[] { move, dodge };
        // Two transitions: the ball decision can only send to remain, while the pick decision
        // chooses among remain, escape and fire.
        ballState.transitions = new[] { Go(So<BallDecision>("Ball"), remain), Go(ballPick, remain, escape, fire) };

        fire.actions = new MelmenixAction[] { move };
        fire.transitions = new[] { Go(So<FireDecision>("Fire"), remain, throwState) };

        throwState.actions = new MelmenixAction[] { throwAction };
        throwState.transitions = new[] { Go(So<ThrowDecision>("Throw"), remain, decide) };

        decide.actions = new MelmenixAction[0];
        // Decide returns the AI to collecting a ball (0) or roaming (1).
        decide.transitions = new[] { Go(So<DecideDecision>("Decide"), ballState, roam) };

        roam.actions = new MelmenixAction[] { move };
        roam.transitions = new[] { Go(So<RoamDecision>("Roam"), remain, escape, fire) };

        escape.actions = new MelmenixAction[] { move, dodge };
        escape.transitions = new[] { Go(So<EscapeDecision>("Escape"), remain), Go(ballPick, decide, remain, fire) };

        remain.actions = new MelmenixAction[0];
        remain.transitions = new Transition[0];

        firstState = first;
        remainState = remain;
    }

    static T So<T>(string name) where T : ScriptableObject
    {
        // CreateInstance is the required way to make ScriptableObjects. The name only labels the
        // asset; BallPick and Throw are each made once and shared.
        T so = ScriptableObject.CreateInstance<T>();
        so.name = name;
        return so;
    }

    /// <summary>
    /// Builds one transition. The params array is copied into a fresh List, so the result index
    /// chooses states in the order written at the call site.
    /// </summary>
    static Transition Go(Decision decision, params State[] states)
    {
        Transition transition = new Transition();
        transition.decision = decision;
        transition.stateList = new List<State>(states);
        return transition;
    }

    static AudioManager BuildAudioManager(Image soundImage)
    {
        GameObject go = new GameObject("AudioManager");
        go.AddComponent<AudioSource>();
        AudioManager audioManager = go.AddComponent<AudioManager>();
        // Index 0 is UI/SoundOff and index 1 is UI/SoundOn, the order AudioManager reads them in.
        audioManager.soundImages = new List<Sprite> { Resources.Load<Sprite>("UI/SoundOff"), Resources.Load<Sprite>("UI/SoundOn") };
        audioManager.soundImage = soundImage;
        return audioManager;
    }

    // Frames of a store panel in 3D: frame i (MeshRenderer) holds child 0 the preview (a character or a ball) and child 1 its lock.
    static GameObject Frames(string name, int count, bool characters, out List<GameObject> previews)
    {
        // All panels share (0, 1, 20) and start inactive. Only the active panel is visible there.
        GameObject panel = new GameObject(name);
        panel.transform.position = new Vector3(0, 1, 20);
        previews = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            GameObject frame = new GameObject("Frame" + i);
            frame.transform.SetParent(panel.transform, false);
            // Three columns, 3 units apart, with rows going down. For example, i = 4 gives x = -3
            // + 1·3 = 0 and y = -(4/3)·3 = -3, the middle of the second row. Integer division
            // keeps 9 items in a 3×3 grid.
            frame.transform.localPosition = new Vector3(-3 + (i % 3) * 3, -(i / 3) * 3, 0);
            frame.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/Frame");
            GameObject preview;
            if (characters)
            {
                // Character previews come with an Animator and Character0's mesh. Ball previews
                // load Ball i's own mesh and material and spin at 60° on y through RotateBall.
                preview = Character("Character", frame.transform, true);
            }
            else
            {
                preview = new GameObject("Ball");
                preview.transform.SetParent(frame.transform, false);
                preview.AddComponent<MeshFilter>().mesh = Resources.Load<Mesh>("Balls/Ball" + i);
                preview.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Balls/Ball" + i);
                preview.AddComponent<RotateBall>().rotate = new Vector3(0, 60, 0);
            }
            // Made after the preview, so the preview is child 0 and the lock is child 1 of each
            // frame. Only the previews are returned to the caller.
            GameObject lockObject = new GameObject("Lock");
            lockObject.transform.SetParent(frame.transform, false);
            lockObject.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("UI/Lock");
            previews.Add(preview);
        }
        panel.SetActive(false);
        return panel;
    }

    class LockedImages
    {
        public GameObject root;
        public Image gold, ads, level, daily, tournament, secret;
        public Text goldAmount, adsAmount, neededLevel;
    }

    // The locked-character panels under the preview; the children are reached by index in CharacterManager.TurnLockedImageOn.
    static LockedImages BuildLockedImages(Transform parent, List<Button> rewardedButtons)
    {
        // The six panels are created in the fixed child order gold, ads, level, daily, tournament,
        // secret under LockedImages, and each is hidden at the end.
        LockedImages l = new LockedImages();
        l.root = UI("LockedImages", parent);

        l.gold = Img("LockedGold", l.root.transform);
        Txt("Title", l.gold.transform, "Unlock with gold");
        // Both the gold UnlockButton and the ads WatchButton target CharacterManager.UnlockButton.
        // The cost texts sit inside the buttons.
        Button unlock = Btn("UnlockButton", l.gold.transform, null, "CharacterManager.UnlockButton");
        l.goldAmount = Txt("GoldAmount", unlock.transform, "");
        // Try and Play buttons are added to the gold, ads, level and daily panels only. The
        // tournament and secret panels have neither.
        TryPlay(l.gold.transform, rewardedButtons);

        l.ads = Img("LockedAds", l.root.transform);
        Txt("Title", l.ads.transform, "Unlock by watching ads");
        Button watch = Btn("WatchButton", l.ads.transform, null, "CharacterManager.UnlockButton");
        l.adsAmount = Txt("AdsAmount", watch.transform, "");
        rewardedButtons.Add(watch);
        TryPlay(l.ads.transform, rewardedButtons);

        l.level = Img("LockedLevel", l.root.transform);
        Txt("Title", l.level.transform, "Unlocks at");
        l.neededLevel = Txt("NeededLevel", l.level.transform, "");
        Txt("Info", l.level.transform, "Play matches to level up");
        TryPlay(l.level.transform, rewardedButtons);

        l.daily = Img("LockedDaily", l.root.transform);
        Txt("Title", l.daily.transform, "Daily reward");
        Txt("Info", l.daily.transform, "Claim the day 5 reward to unlock");
        TryPlay(l.daily.transform, rewardedButtons);

        l.tournament = Img("LockedTournament", l.root.transform);
        Txt("Title", l.tournament.transform, "Win tournaments to unlock");

        l.secret = Img("LockedSecret", l.root.transform);
        Txt("Title", l.secret.transform, "Secret character: keep winning");

        foreach (Image image in new[] { l.gold, l.ads, l.level, l.daily, l.tournament, l.secret })
        {
            image.gameObject.SetActive(false);
        }
        return l;
    }

    /// <summary>
    /// Try is ad-gated and goes into rewardedButtons. Play targets CharacterManager.TryCharacter
    /// and starts inactive.
    /// </summary>
    static void TryPlay(Transform lockedImage, List<Button> rewardedButtons)
    {
        rewardedButtons.Add(Btn("TryButton", lockedImage, "Try (ad)", "CharacterManager.TryCharacterWithRewarded"));
        Btn("PlayButton", lockedImage, "Play", "CharacterManager.TryCharacter").gameObject.SetActive(false);
    }

    /// <summary>
    /// Copies all nine fields of the holder into CharacterManager; the root goes to UIManager
    /// instead.
    /// </summary>
    static void SetLockedImages(CharacterManager characterManager, LockedImages l)
    {
        characterManager.lockedGoldImage = l.gold;
        characterManager.lockedAdsImage = l.ads;
        characterManager.lockedLevelImage = l.level;
        characterManager.lockedDailyImage = l.daily;
        characterManager.lockedTournamentImage = l.tournament;
        characterManager.lockedSecretImage = l.secret;
        characterManager.goldAmountText = l.goldAmount;
        characterManager.adsAmountText = l.adsAmount;
        characterManager.neededLevelText = l.neededLevel;
    }

    class UnlockPanels
    {
        public Image gold, ads, level;
        public Text goldAmount, neededLevel;
    }

    // Gold / ads / level panels of the ball and dance unlock menus.
    static UnlockPanels BuildUnlockPanels(Transform parent, string goldTarget, string adsTarget, List<Button> rewardedButtons)
    {
        // Gold, ads and level panels are created directly under the given menu, in that order. All
        // three start inactive, and only the ads button is recorded as rewarded.
        UnlockPanels p = new UnlockPanels();
        p.gold = Img("LockedGold", parent);
        Button goldButton = Btn("GoldButton", p.gold.transform, null, goldTarget);
        p.goldAmount = Txt("GoldAmount", goldButton.transform, "");
        p.ads = Img("LockedAds", parent);
        rewardedButtons.Add(Btn("AdsButton", p.ads.transform, "Unlock (ad)", adsTarget));
        p.level = Img("LockedLevel", parent);
        Txt("Title", p.level.transform, "Unlocks at");
        p.neededLevel = Txt("NeededLevel", p.level.transform, "");
        p.gold.gameObject.SetActive(false);
        p.ads.gameObject.SetActive(false);
        p.level.gameObject.SetActive(false);
        return p;
    }

    class Hud
    {
        public GameObject menu;
        public Joystick joystick;
        public TextMeshProUGUI countdown, hitText, breakStunText;
        public Text killCount;
        public Image stunImage;
    }

    /// <summary>
    /// Active is false in the menu scene and true in the tutorial. It applies to both the in-game
    /// menu and the joystick object.
    /// </summary>
    static Hud BuildHud(Transform canvas, bool active)
    {
        Hud h = new Hud();
        h.menu = UI("InGameMenu", canvas, active);
        h.countdown = Tmp("Countdown", h.menu.transform, "");
        h.killCount = Txt("KillCount", h.menu.transform, "0");
        h.hitText = Tmp("HitText", h.menu.transform, "");
        // The stun bar starts inactive, and the break-stun text is switched off after it is built.
        // UIManager receives the image and the text.
        GameObject stunBar = UI("StunBar", h.menu.transform, false);
        h.stunImage = Img("StunImage", stunBar.transform);
        h.breakStunText = Tmp("BreakStunText", h.menu.transform, "Tap fast to break the stun!");
        h.breakStunText.gameObject.SetActive(false);
        GameObject joystick = UI("Joystick", h.menu.transform, active);
        Img("Background", joystick.transform, "UI/JoystickBackground");
        Img("Handle", joystick.transform, "UI/JoystickHandle");
        // Joystick is added after its Background and Handle children exist.
        h.joystick = joystick.AddComponent<Joystick>();
        return h;
    }

    class EndMenu
    {
        public GameObject menu, winner, loser;
        public Text killName, nickName, killCount, rank, goldText, placeText, multiplierText, continueText;
        public Image placeImage;
        public List<Text> names = new List<Text>();
        public List<Text> scores = new List<Text>();
    }

    /// <summary>
    /// The end menu and its winner and loser banners all start inactive.
    /// </summary>
    static EndMenu BuildEndMenu(Transform canvas, List<Button> rewardedButtons)
    {
        EndMenu e = new EndMenu();
        e.menu = UI("EndGameMenu", canvas, false);
        e.winner = Txt("Winner", e.menu.transform, "WINNER!").gameObject;
        e.winner.SetActive(false);
        e.loser = Txt("Loser", e.menu.transform, "KNOCKED OUT").gameObject;
        e.loser.SetActive(false);
        e.placeImage = Img("PlaceRibbon", e.menu.transform);
        e.placeText = Txt("PlaceText", e.placeImage.transform, "");
        e.nickName = Txt("NickName", e.menu.transform, "");
        e.rank = Txt("Rank", e.menu.transform, "");
        e.killCount = Txt("Kills", e.menu.transform, "");
        e.killName = Txt("KilledBy", e.menu.transform, "");
        e.goldText = Txt("EarnedGold", e.menu.transform, "");
        GameObject board = UI("ScoreBoard", e.menu.transform);
        // Five rows, each with Name, Score, Icon and a hidden "<- you" Highlight. The name and
        // score texts are collected in row order.
        for (int i = 0; i < 5; i++)
        {
            Image row = Img("Row" + i, board.transform);
            e.names.Add(Txt("Name", row.transform, ""));
            e.scores.Add(Txt("Score", row.transform, ""));
            Img("Icon", row.transform);
            Txt("Highlight", row.transform, "<- you").gameObject.SetActive(false);
        }
        Button multiplier = Btn("MultiplierButton", e.menu.transform, null, "UIManager.WatchRewardedForMultiplier");
        e.multiplierText = Txt("MultiplierText", multiplier.transform, "");
        // The multiplier button is ad-gated. The continue button is not added to the rewarded
        // list.
        rewardedButtons.Add(multiplier);
        Button continueButton = Btn("ContinueButton", e.menu.transform, null, "UIManager.ContinueButton");
        e.continueText = Txt("ContinueText", continueButton.transform, "");
        return e;
    }

    static GameObject SettingButton(string name, Transform parent, string label, string target, out Image icon)
    {
        // Hidden while staying active: both Images are set to alpha 0 and the Button component is
        // disabled, so it neither shows nor handles clicks.
        Button button = Btn(name, parent, null, target);
        icon = Img("Icon", button.transform);
        Txt("Text", button.transform, label);
        button.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        icon.color = new Color(1, 1, 1, 0);
        button.enabled = false;
        return button.gameObject;
    }

    static GameObject Mark(Transform parent)
    {
        // Every exclamation mark is an inactive "!" Text under its parent.
        Text mark = Txt("ExclamationMark", parent, "!");
        mark.gameObject.SetActive(false);
        return mark.gameObject;
    }

    #endregion

    #region Data (the inspector's values)

    static void TuneGameManager(GameManager g)
    {
        // Tuning values set straight on GameManager, grouped as player movement and stun, then AI
        // timing and chances, then distances and screen-shake times.
        g.unlockEverything = false;

        g.playerSpeed = 5f;
        g.dodgeSpeed = 15f;
        g.dodgeDuration = 0.2f;
        g.dodgeCD = 2f;
        g.stunDuration = 5f;
        g.stunTapAmount = 0.4f;
        g.dodgeCDAfterStunBreak = 1f;
        g.ballSpeed = 14f;
        g.maxBallHeightForStun = 0.5f;
        g.minStarCountDuringStun = 1;
        g.maxStarCountDuringStun = 5;
        g.aimAssistAngle = 35;
        g.aimAssistDistance = 20;

        // The AI's stun lasts 1.5 to 3 units, against the player's stunDuration of 5.
        g.aiStunDurationMin = 1.5f;
        g.aiStunDurationMax = 3f;
        g.roamFirstAngle = 60f;
        g.roamRotateAngle = 90f;
        g.firstMaxBallRun = 2;
        g.firstMaxWaitTime = 1f;
        g.firstMinWaitTime = 0.2f;
        g.throwWaitTime = 0.8f;
        g.minFireWaitTime = 0.5f;
        g.maxFireWaitTime = 1.5f;
        g.fireDirectionTime = 0.3f;
        g.escapeDodgeQueryTime = 0.5f;
        g.escapeDodgeUseTime = 0.5f;
        g.escapeDodgeUseChance = 10f;
        g.ballStateDodgeUseTime = 1f;
        g.ballStateDodgeChance = 10f;
        g.stunPrecedenceChance = 50f;

        // fingerUpMove, throwAngle, characterCount and the other remote settings come from RemoteManager (GameManager.RemoteSetting).

        g.characterDistance = 10;

        g.killShakeTime = 100;
        g.stunShakeTime = 50;
        g.hitShakeTime = 30;
        g.dieShakeTime = 40;
        // Vibration starts on.
        g.isVibration = true;
    }

    static void FillUIManager(UIManager u)
    {
        // Five places: UI/Place0 to UI/Place4, with a colour and a label at the same index. Index
        // 0 is "1st" in the gold colour.
        u.placeImages = Sprites("UI/Place", 5);
        u.placeColors = new List<Color32>
        {
            new Color32(255, 196, 0, 255), new Color32(192, 192, 192, 255), new Color32(205, 127, 50, 255),
            new Color32(120, 160, 220, 255), new Color32(150, 150, 150, 255)
        };
        u.placeTexts = new List<string> { "1st", "2nd", "3rd", "4th", "5th" };
        u.continueButtonTextString = "Continue";
        u.openVibration = Resources.Load<Sprite>("UI/VibrationOn");
        u.closeVibration = Resources.Load<Sprite>("UI/VibrationOff");
        // The same ±420 used when the arrows were positioned. The store pair lifts them to y =
        // 350.
        u.leftArrowRegularPosition = new Vector3(-420, 0, 0);
        u.rightArrowRegularPosition = new Vector3(420, 0, 0);
        u.leftArrowStorePosition = new Vector3(-420, 350, 0);
        u.rightArrowStorePosition = new Vector3(420, 350, 0);
        u.hitStrings = new List<string> { "Nice hit!", "Great shot!", "Boom!", "Long shot! " };
        u.killStrings = new List<string> { "Knocked out!", "Eliminated!", "Out!", "Sniper KO! " };
        u.chosenFrame = Resources.Load<Texture>("UI/ChosenFrame");
        u.regularFrame = Resources.Load<Texture>("UI/RegularFrame");
    }

    // Characters 0-20: 0 the first (unlocked), 1-6 gold, 7-9 ads, 10-15 levels 2..60, 16-18 tournaments won, 19 wins (secret), 20 daily reward.
    static void FillCharacters(CharacterManager c)
    {
        // Character 0 is both the first character and the current list position.
        c.firstCharacter = 0;
        c.listIndex = 0;
        c.characterList = new List<Character>();
        int[] goldCosts = { 0, 500, 750, 1000, 1500, 2000, 3000 };
        int[] levels = { 2, 12, 24, 36, 48, 60 };
        int[] tournaments = { 1, 3, 10 };
        for (int id = 0; id < CharacterCount; id++)
        {
            // Created without running any constructor, so unset fields keep their defaults. That
            // is why only id 0 is marked unlocked.
            Character ch = New<Character>();
            ch.id = id;
            ch.mesh = Resources.Load<Mesh>("Characters/Character" + id);
            ch.texture = Resources.Load<Texture>("Characters/Character" + id + "_Skin0");
            // Worked cases: id 3 costs 1000 gold; id 8 needs 8 - 5 = 3 ads; id 12 needs level
            // levels[2] = 24; id 17 needs tournaments[1] = 3 wins. Ids 7–9 therefore need 2, 3 and
            // 4 ads.
            if (id <= 6)
            {
                ch.unlockType = CharacterManager.UnlockType.byGold;
                ch.goldCost = goldCosts[id];
                ch.unlocked = id == 0;
            }
            else if (id <= 9)
            {
                ch.unlockType = CharacterManager.UnlockType.byAds;
                ch.rewardedCost = id - 5;
            }
            else if (id <= 15)
            {
                ch.unlockType = CharacterManager.UnlockType.byLevel;
                ch.neededLevel = levels[id - 10];
            }
            else if (id <= 18)
            {
                ch.unlockType = CharacterManager.UnlockType.byTournament;
                // neededLevel is reused here for a tournament count, and below as the win count
                // (2) for character 19.
                ch.neededLevel = tournaments[id - 16];
            }
            else if (id == 19)
            {
                ch.unlockType = CharacterManager.UnlockType.byWin;
                ch.neededLevel = 2;
            }
            else
            {
                ch.unlockType = CharacterManager.UnlockType.byDaily;
            }
            c.characterList.Add(ch);
        }
        // Both start at character 0, the only unlocked one.
        c.currentCharacter = c.characterList[0];
        c.lastPlayableCharacter = c.characterList[0];
    }

    // Five skins per character: 0 comes with the character; 1-3 by its stats or gold; 4 by tournaments, and character 0's is the secret skin.
    static void FillSkins(SkinManager s)
    {
        // chosenSkins gets one 0 per character, so every character begins on skin 0.
        s.skins = new List<CharacterSkins>();
        s.chosenSkins = new List<int>();
        for (int id = 0; id < CharacterCount; id++)
        {
            CharacterSkins characterSkins = new CharacterSkins();
            characterSkins.characterID = id;
            for (int i = 0; i < SkinCount; i++)
            {
                Skin skin = new Skin();
                skin.id = i;
                skin.texture = Resources.Load<Texture>("Characters/Character" + id + "_Skin" + i);
                switch (i)
                {
                    case 0:
                        skin.skinUnlockType = SkinManager.SkinUnlockType.unlockCharacter;
                        // Skin 0 is unlocked only for character 0. Every other character's base
                        // skin waits on unlocking that character.
                        skin.unlocked = id == 0;
                        break;
                    case 1:
                        skin.skinUnlockType = SkinManager.SkinUnlockType.cGamesPlayed;
                        skin.skinUnlockNeededAmount = 3;
                        skin.goldCost = 300;
                        break;
                    case 2:
                        skin.skinUnlockType = SkinManager.SkinUnlockType.cKillCount;
                        skin.skinUnlockNeededAmount = 10;
                        skin.goldCost = 600;
                        break;
                    case 3:
                        skin.skinUnlockType = SkinManager.SkinUnlockType.cGamesWon;
                        skin.skinUnlockNeededAmount = 3;
                        skin.goldCost = 1000;
                        break;
                    default:
                        // Skin 4 depends on id. Id 0 gets the secret skin (5000 gold). For id % 3
                        // == 1 it needs tournament wins: id 1 needs 1 + 1/7 = 1, id 7 needs 2, id
                        // 19 needs 3. For id % 3 == 2 it needs 50 throws, otherwise 30 dodges.
                        if (id == 0)
                        {
                            skin.skinUnlockType = SkinManager.SkinUnlockType.secretSkin;
                            skin.goldCost = 5000;
                        }
                        else if (id % 3 == 1)
                        {
                            skin.skinUnlockType = SkinManager.SkinUnlockType.pWinTournament;
                            skin.skinUnlockNeededAmount = 1 + id / 7;
                            skin.goldCost = 2000;
                        }
                        else if (id % 3 == 2)
                        {
                            skin.skinUnlockType = SkinManager.SkinUnlockType.cThrowCount;
                            skin.skinUnlockNeededAmount = 50;
                            skin.goldCost = 1500;
                        }
                        else
                        {
                            skin.skinUnlockType = SkinManager.SkinUnlockType.cDodgeCount;
                            skin.skinUnlockNeededAmount = 30;
                            skin.goldCost = 1500;
                        }
                        break;
                }
                characterSkins.skins.Add(skin);
            }
            s.skins.Add(characterSkins);
            s.chosenSkins.Add(0);
        }
    }

    // How each of the nine balls (and each of the nine dances) unlocks, by index.
    static readonly CharacterManager.UnlockType[] ItemUnlockTypes =
    {
        CharacterManager.UnlockType.byGold, CharacterManager.UnlockType.byGold, CharacterManager.UnlockType.byGold,
        CharacterManager.UnlockType.byAds, CharacterManager.UnlockType.byAds, CharacterManager.UnlockType.byLevel,
        CharacterManager.UnlockType.byLevel, CharacterManager.UnlockType.byLevel, CharacterManager.UnlockType.byGold
    };

    // Balls 0-8: 0 unlocked; gold, ads and level; each with its mesh, material and particle trail (the ball's child i).
    static void FillBalls(BallManager b, Ball ball)
    {
        // Worked cases: ball 1 costs 300 gold, ball 3 needs one ad, ball 6 needs level 5, ball 8
        // costs 1500. The zeros in each array belong to balls that unlock another way.
        int[] goldCosts = { 0, 300, 600, 0, 0, 0, 0, 0, 1500 };
        int[] levels = { 0, 0, 0, 0, 0, 3, 5, 8, 0 };
        b.balls = new List<BallData>();
        for (int i = 0; i < BallCount; i++)
        {
            BallData data = new BallData();
            data.id = i;
            data.unlocked = i == 0;
            data.unlockType = ItemUnlockTypes[i];
            data.mesh = Resources.Load<Mesh>("Balls/Ball" + i);
            data.material = Resources.Load<Material>("Balls/Ball" + i);
            // Pairs ball i with trail child i. This holds only because BuildBall made Trail0 to
            // Trail8 as its first nine children.
            data.trans = ball.transform.GetChild(i);
            data.goldCost = goldCosts[i];
            // Only the ad types (indices 3 and 4) cost an ad, one each.
            data.rewardedCost = ItemUnlockTypes[i] == CharacterManager.UnlockType.byAds ? 1 : 0;
            data.neededLevel = levels[i];
            b.balls.Add(data);
        }
        b.chosenBall = 0;
    }

    // Dances 1-9 (ids; index id - 1): 1 unlocked; gold, ads and level.
    static void FillDances(DanceManager d)
    {
        // Same unlock layout as the balls, with different numbers. Dance id 6 (index 5) needs
        // level 4, and dance id 9 costs 1200 gold.
        int[] goldCosts = { 0, 300, 600, 0, 0, 0, 0, 0, 1200 };
        int[] levels = { 0, 0, 0, 0, 0, 4, 6, 10, 0 };
        d.dances = new List<Dance>();
        for (int i = 0; i < DanceCount; i++)
        {
            Dance dance = New<Dance>();
            dance.id = i + 1;
            dance.unlocked = i == 0;
            dance.unlockType = ItemUnlockTypes[i];
            dance.goldCost = goldCosts[i];
            dance.rewardedCost = ItemUnlockTypes[i] == CharacterManager.UnlockType.byAds ? 1 : 0;
            dance.neededLevel = levels[i];
            d.dances.Add(dance);
        }
        // chosenDance holds a dance id, not an index, so 1 is the first dance.
        d.chosenDance = 1;
    }

    static void FillStats(StatsManager s)
    {
        // One PlayerStats plus a CharacterStats per character, with id equal to the list index.
        s.playerStats = New<PlayerStats>();
        s.characterStats = new List<CharacterStats>();
        for (int id = 0; id < CharacterCount; id++)
        {
            CharacterStats stats = New<CharacterStats>();
            stats.id = id;
            s.characterStats.Add(stats);
        }
    }

    static SecretUnlockData SecretData(SecretCharacterUnlock.SecretUnlockType type, int characterID, int skinIndex)
    {
        // unlocked starts false. characterID and skinIndex come from the call in BuildMenu.
        SecretUnlockData data = New<SecretUnlockData>();
        data.unlocked = false;
        data.secretCharacterCharacterUnlockType = type;
        data.characterID = characterID;
        data.skinIndex = skinIndex;
        return data;
    }

    static void FillNames(NameManager n)
    {
        // Twelve flag sprites loaded as "Flags/" plus each code, in this order.
        string[] flags = { "tr", "us", "gb", "de", "fr", "br", "jp", "kr", "it", "es", "ru", "in" };
        n.flagSprite = new List<Sprite>();
        foreach (string flag in flags)
        {
            n.flagSprite.Add(Resources.Load<Sprite>("Flags/" + flag));
        }
        // Twenty-four names for NameManager.nameString.
        n.nameString = new[]
        {
            "Ace", "Blaze", "Bolt", "Comet", "Dash", "Echo", "Falcon", "Ghost", "Hawk", "Iris", "Jinx", "Kobra",
            "Luna", "Maverick", "Nova", "Orbit", "Pixel", "Quake", "Rex", "Storm", "Tiger", "Viper", "Wolf", "Zed"
        };
    }

    /// <summary>
    /// Loads count numbered sprites: for example, path "UI/Place" with count 5 loads UI/Place0 to
    /// UI/Place4.
    /// </summary>
    static List<Sprite> Sprites(string path, int count)
    {
        List<Sprite> sprites = new List<Sprite>();
        for (int i = 0; i < count; i++)
        {
            sprites.Add(Resources.Load<Sprite>(path + i));
        }
        return sprites;
    }

    // The serialised classes without a parameterless constructor, made as the inspector's deserialiser makes them.
    static T New<T>()
    {
        // GetUninitializedObject skips constructors and field initialisers, so every field starts
        // at its default (null, 0 or false) until the Fill methods set it.
        return (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
    }

    #endregion

    #region UI helpers

    static GameObject UI(string name, Transform parent, bool active = true)
    {
        // Every UI node gets a RectTransform at creation.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            // The false argument keeps local position, rotation and scale instead of preserving
            // the world pose.
            go.transform.SetParent(parent, false);
        }
        if (!active)
        {
            // Deactivation happens after parenting, so an inactive node still sits in its place in
            // the hierarchy.
            go.SetActive(false);
        }
        return go;
    }

    static Text Txt(string name, Transform parent, string text)
    {
        Text t = UI(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static TextMeshProUGUI Tmp(string name, Transform parent, string text)
    {
        TextMeshProUGUI t = UI(name, parent).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    static Image Img(string name, Transform parent, string sprite = null)
    {
        Image image = UI(name, parent).AddComponent<Image>();
        // Without a sprite path the Image has no sprite and shows only its colour.
        if (sprite != null)
        {
            image.sprite = Resources.Load<Sprite>(sprite);
        }
        return image;
    }

    // A button (Image + Button); `target` is the method its onClick calls, as `click` takes it.
    static Button Btn(string name, Transform parent, string label, string target)
    {
        GameObject go = UI(name, parent);
        // The Image is added before the Button. A null label adds no Text child, so the caller's
        // first child becomes child 0.
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        if (label != null)
        {
            Txt("Text", go.transform, label);
        }
        // Keyed by the button's GameObject, so same-named buttons such as the several TryButton
        // and CloseButton objects each keep their own entry.
        ButtonTargets[go] = target;
        return button;
    }

    #endregion
}
