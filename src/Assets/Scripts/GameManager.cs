/*
 * Runs a dodgeball match and holds its tuning values, some of which RemoteManager overrides in
 * Awake. Starting a match moves to the next arena, places the player and AI characters at random
 * slots on a circle around the platform, counts down 3-2-1 and then starts the AI and running.
 * Every spawned character's DieEvent feeds one handler that removes it from the static list of
 * living characters and records its name and kills for the scoreboard. That handler also fixes the
 * player's rank and stats, and when one character is left it declares the winner. Static fields
 * such as lastPlayArena, tournament and newCharacterUnlocked keep their values across the scene
 * reloads done by Reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using RollicGames.Advertisements;
using GameAnalyticsSDK;
using Lean.Touch;
using Melmenix;

public class GameManager : MonoBehaviour
{
    public static GameManager gameManager;

    public GameObject currentPlatform;
    /// <summary>
    /// Static copy of the PlatformInfo component, taken from currentPlatform in Awake.
    /// </summary>
    public static PlatformInfo currentPlatformInfo;
    public Joystick joystick;
    public bool unlockEverything;

    [Header("PlayerControlSetting")]
    public float playerSpeed;
    public float dodgeSpeed;
    public float dodgeDuration;
    public float dodgeCD;
    public float stunDuration;
    public float stunTapAmount;
    public float dodgeCDAfterStunBreak;
    public float ballSpeed;
    public float maxBallHeightForStun;
    public int minStarCountDuringStun;
    public int maxStarCountDuringStun;
    public int aimAssistAngle;
    public int aimAssistDistance;
    public bool fingerUpMove;

    [Header("AISetting")]
    public bool AIActive;
    public float aiStunDurationMin;
    public float aiStunDurationMax;
    public float roamFirstAngle;
    public float roamRotateAngle;
    public int firstMaxBallRun;
    public float firstMaxWaitTime;
    public float firstMinWaitTime;
    public float throwWaitTime;
    public float minFireWaitTime;
    public float maxFireWaitTime;
    public float fireDirectionTime;
    public float escapeDodgeQueryTime;
    public float escapeDodgeUseTime;
    public float escapeDodgeUseChance;
    public float ballStateDodgeUseTime;
    public float ballStateDodgeChance;
    public float stunPrecedenceChance;
    public float aimAssistanceChance;
    public float aimAssistanceOneChance;
    public float throwAngle;
    public float playerAssist;

    [Header("CharacterCreate")]
    public int characterCount;
    public int characterDistance;

    [Header("Exp and Gold")]
    public int rewardedMultiplierForGold;
    public float endGameGoldFactor;
    public float endGameXpFactor;

    [Header("GameSetting")]
    public bool isDailyReward;
    public bool isFlag;
    public bool bannerActive;

    [Header("Ads")]
    public int minSecondsBetweenInterstitials;

    [Header("VibrateAndShake")]
    public long killShakeTime;
    public long stunShakeTime;
    public long hitShakeTime;
    public long dieShakeTime;
    public bool isVibration;


    public GameObject player;
    public GameObject mainCamera;

    public TextMeshProUGUI countdownText;

    [Header("ScoreBoard")]
    public InputField playerNameInputField;
    public List<Text> scoreNameList;
    public List<Text> scoreList;

    /// <summary>
    /// Per-match player statistics. They are static, so they survive scene reloads, and Awake
    /// zeroes them each time this object wakes.
    /// </summary>
    public static int playerKill;
    public static int playerRank;
    public static float gameTime;
    public static int playerThrow;
    public static int playerGetHit;
    public static int playerSetHit;
    public static int playerDodge;
    public static int playerTap;
    /// <summary>
    /// Characters still alive. The spawn coroutines add to it and GameManager_DieEvent removes from
    /// it.
    /// </summary>
    public static List<Transform> characterList;

    public static int lastEarnGold;

    public static bool newCharacterUnlocked;
    public static int newCharacterID;

    /// <summary>
    /// Arena cycle counter: StartGame increments it and CreateArena maps 0 to sport, 1 to beach and
    /// anything else to roof. After roof it is set to -1, so the next increment returns to 0.
    /// </summary>
    public static int lastPlayArena;
    public static bool removeAds;
    public static bool tournament;
    public static bool tutorial;

    private void Awake()
    {
        GameAnalytics.Initialize();
        playerKill = 0;
        playerRank = 0;
        gameTime = 0;
        playerThrow = 0;
        playerGetHit = 0;
        playerSetHit = 0;
        playerDodge = 0;
        playerTap = 0;
        // Runs before the singleton is assigned and overwrites the Inspector values for the fields
        // it copies, when a RemoteManager exists.
        RemoteSetting();
        gameManager = this;
        mainCamera = Camera.main.gameObject;
        currentPlatformInfo = currentPlatform.GetComponent<PlatformInfo>();

        characterList = new List<Transform>();

        // Stays false until the countdown reaches "Go!".
        AIActive = false;

        if (PlayerPrefs.HasKey("Nickname"))
        {
            playerNameInputField.text = PlayerPrefs.GetString("Nickname");
        }

        if (unlockEverything)
        {
            // Runs 0.1 s later rather than inside Awake.
            Invoke("UnlockEverything", 0.1f);
        }
    }

    private void Start()
    {
        CreateArena();

        // One-shot flag: it is cleared before the notification coroutine starts, so the
        // notification shows once.
        if (newCharacterUnlocked)
        {
            newCharacterUnlocked = false;
            StartCoroutine(CharacterManager.characterManager.CharacterUnlockedNotification(newCharacterID));
        }

        if (PlayerPrefs.HasKey("RemoveAds"))
        {
            removeAds = true;
            UIManager.uiManager.removeAdsButton.SetActive(false);
        }

        if (bannerActive && !removeAds)
            RLAdvertisementManager.Instance.loadBanner(RLBannerPosition.TOP);

        
        // Reopens the tournament panel only when returning from a tournament match that is not a
        // rematch. The flag is then cleared, so TournamentStartGame must set it again.
        if (tournament && !TournamentManager.rematch)
        {
            UIManager.uiManager.OpenTournamentPanel();
        }
        tournament = false;
        AnalyticsManager.MainMenu();
    }

    public void CreateArena()
    {

        int index = lastPlayArena;
        GameObject arena = PrefabManager.prefabManager.sport;

        if (index == 0)
        {
            arena = PrefabManager.prefabManager.sport;
        }
        else if (index == 1)
        {
            arena = PrefabManager.prefabManager.beach;
        }
        else
        {
            arena = PrefabManager.prefabManager.roof; 
            // Set to -1 so the next increment in StartGame or TournamentStartGame wraps the cycle
            // back to sport.
            lastPlayArena = -1;
        }

        Instantiate(arena);
    }

    public void CharacterCreate()
    {
        // Also guards the 360 / characterCount division below.
        if (characterCount == 0)
            return;

        // Divides the circle into equal slots, e.g. characterCount 6 gives angle 60 and slots 0,
        // 60, 120, 180, 240, 300.
        float angle = 360f / characterCount;
        float positionAngle = angle;
        List<float> angleList = new List<float>();
        Vector3 pos;

        int ballRunnerCount = 0;

        for (int i = 0; i < characterCount; i++)
        {
            angleList.Add(angle * i);
        }

        // Reserves one slot for the player, so the loop below spawns characterCount - 1 AIs. The
        // field itself stays decremented on this instance.
        characterCount--;

        // Integer Random.Range excludes its upper bound, so this draw chooses among every
        // remaining slot except the last one in the list.
        positionAngle = angleList[Random.Range(0, angleList.Count - 1)];
        // Removing the chosen slot by value keeps two characters from sharing a position.
        angleList.Remove(positionAngle);
        // The position is computed from the platform center, a forward offset of characterDistance
        // and a yaw of positionAngle.
        pos = Melmenix.Extension.RotateDistanceCenter(currentPlatform.transform.position, new Vector3(0, 0, characterDistance), new Vector3(0, positionAngle, 0));
        StartCoroutine(PlayerCharacterCreate(pos));

        for (int i = 0; i < characterCount; i++)
        {
            positionAngle = angleList[Random.Range(0, angleList.Count - 1)];
            angleList.Remove(positionAngle);
            pos = Melmenix.Extension.RotateDistanceCenter(currentPlatform.transform.position, new Vector3(0, 0, characterDistance), new Vector3(0, positionAngle, 0));
            positionAngle += angle;

            // Each AI becomes a ball runner on a coin flip while fewer than firstMaxBallRun have
            // been chosen. If none has been chosen by the last AI, that one is forced, e.g. with 5
            // AIs and every flip failing, i = 4 becomes the runner.
            if ((Random.Range(0,2) == 0 && ballRunnerCount < firstMaxBallRun) || (ballRunnerCount == 0 && i == characterCount - 1))
            {
                StartCoroutine(AICharacterCreate(pos, true));
                ballRunnerCount++;
            }
            else
            {
                StartCoroutine(AICharacterCreate(pos));
            }
        }

    }

    public IEnumerator AICharacterCreate(Vector3 pos, bool ballRun = false)
    {
        // Real-time delay, unaffected by timeScale, which staggers the spawns. The maximum of 1 s
        // ends before the 3 s countdown does.
        yield return new WaitForSecondsRealtime(Random.Range(0.1f, 1f));

        var g = Instantiate(PrefabManager.prefabManager.characterAI, pos, Quaternion.identity);
        g.transform.LookAt(new Vector3(0, 0, 0));
        // The AI controller is added at runtime; the prefab's StateController is then given its
        // first and remain states and a random first wait.
        g.AddComponent<AIController>();

        g.GetComponent<StateController>().currentState = PrefabManager.prefabManager.firstState;
        g.GetComponent<StateController>().remainState = PrefabManager.prefabManager.remainState;

        g.GetComponent<StateController>().waitTime = Random.Range(firstMinWaitTime, firstMaxWaitTime);

        g.GetComponent<StateController>().ballRun = ballRun;

        characterList.Add(g.transform);

        // Subscribing here is what makes a death reach the scoreboard and the win check.
        g.GetComponent<BaseController>().DieEvent += GameManager_DieEvent;

        // AI looks are drawn from the whole roster, locked characters included.
        CharacterManager.characterManager.SetAICharacter(g, CharacterManager.characterManager.characterList[Random.Range(0, CharacterManager.characterManager.characterList.Count)]);
        g.transform.GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_LockedThreshold", 1);

        NameAndFlagSelect(g);
    }


    /// <summary>
    /// Runs on every character death, and its order of steps matters. The dead character is removed
    /// and scored first, so the remaining count gives the player's rank. When exactly one character
    /// remains, it is scored last, the scoreboard is shown, and that character dances and is frozen
    /// facing 180 degrees.
    /// </summary>
    private void GameManager_DieEvent(Transform trans, Transform killTrans)
    {
        characterList.Remove(trans);
        AddScore(trans);
        if (trans.GetComponent<BaseController>().playerCharacter)
        {
            // Rank is the survivor count plus one after removal, e.g. with 8 starting characters,
            // a player who dies first gets rank 8.
            PlayerFinish(characterList.Count + 1);
            UIManager.uiManager.PlayerDeadScoreBoard(trans.name, playerRank, killTrans.name, playerKill);
        }
        if (characterList.Count == 1)
        {
            // The winner is appended after all the dead, so the scoreboard lists names in order of
            // death with the winner last.
            AddScore(characterList[0]);
            if (characterList[0].GetComponent<BaseController>().playerCharacter)
            {
                PlayerFinish(1);
                UIManager.uiManager.PlayerWinScoreBoard(characterList[0].name, playerKill);
            }
            UIManager.uiManager.ScoreBoard(scoreNameList, scoreNames, scoreList, scoreKills);
            if (characterList[0].GetComponent<BaseController>().playerCharacter)
            {
                // chosenDance counts from 1, matching triggers "win1" onward. AI winners get a
                // random trigger from "win1" to "win9", since the int upper bound is excluded.
                characterList[0].GetComponent<Animator>().SetTrigger("win" + DanceManager.danceManager.chosenDance);
            }
            else
            {
                characterList[0].GetComponent<Animator>().SetTrigger("win" + Random.Range(1, 10));
            }

            characterList[0].GetComponent<BaseController>().won = true;

            characterList[0].transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            characterList[0].GetComponent<BaseController>().running = false;
            characterList[0].GetComponent<BaseController>()._speed = 0;

            if (characterList[0].GetComponent<BaseController>().playerCharacter)
            {
                // A player win unlocks the next secret instead of showing the end menu when a
                // rewarded video is available, gamesWon is 2, 5, 8 and so on, and a locked secret
                // exists.
                if (RLAdvertisementManager.Instance.isRewardedVideoAvailable() && StatsManager.statsManager.playerStats.gamesWon > 0 && StatsManager.statsManager.playerStats.gamesWon % 3 == 2 && SecretCharacterUnlock.secretCharacterUnlock.LockedSecretAvailable())
                {
                    SecretCharacterUnlock.secretCharacterUnlock.UnlockNextSecret();
                }
                else
                {
                    UIManager.uiManager.TurnEndGameMenuOn();
                    mainCamera.GetComponent<CameraManager>().ChangeCameraPosition(3, characterList[0]);
                }
            }
            else
            {
                UIManager.uiManager.TurnEndGameMenuOn();
                mainCamera.GetComponent<CameraManager>().ChangeCameraPosition(3, characterList[0]);
            }
            
        }
    }

    /// <summary>
    /// Parallel lists: index i of scoreNames and scoreKills describes the same character.
    /// </summary>
    List<string> scoreNames = new List<string>();
    List<int> scoreKills = new List<int>();

    void AddScore(Transform trans)
    {
        scoreNames.Add(trans.name);
        scoreKills.Add(trans.GetComponent<BaseController>().KillCount);
    }

    void PlayerFinish(int rank)
    {
        playerRank = rank;
        gameTime = PlayerData.FinishTime();
        GameFinishAnalytics();
        AnalyticsManager.LevelComplete();
    }

    /// <summary>
    /// Spawns the player after a 0.1 to 0.4 s real-time delay and sets the player field.
    /// StartGameCoroutine relies on that field after its 3 s countdown.
    /// </summary>
    public IEnumerator PlayerCharacterCreate(Vector3 pos)
    {
        yield return new WaitForSecondsRealtime(Random.Range(0.1f, 0.4f));

        var g =Instantiate(PrefabManager.prefabManager.characterPlayer, pos, Quaternion.identity);

        characterList.Add(g.transform);
        g.GetComponent<BaseController>().DieEvent += GameManager_DieEvent;
        g.transform.LookAt(new Vector3(0, 0, 0));
        CharacterManager.characterManager.SetPlayerCharacter(g, CharacterManager.characterManager.lastPlayableCharacter);

        player = g;

        player.transform.GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_LockedThreshold", 1);

        // An empty name field gets a default name, which is also written back to the field and so
        // saved as the nickname.
        if(playerNameInputField.text == "")
        {
            g.name = "dodgeball.io";
            playerNameInputField.text = g.name;
        }
        else
        {
            g.name = playerNameInputField.text;
        }
        
    }

    /// <summary>
    /// Returns the nearest other living character to trans, with biases. A stunned target can seem
    /// 50 units closer, with stunPrecedenceChance percent odds. A player target instead gets
    /// (playerAssist + 1 + bias) / 5 added, e.g. playerAssist 9 adds 2 when not stunned and
    /// subtracts 8 when stunned. Starting from 1000 means trans itself is returned when no other
    /// character is close enough.
    /// </summary>
    public static Transform SortTransform(Transform trans)
    {
        Transform temp;
        Transform returnTrans = trans;
        float nearestDistance = 1000f;

        for (int i = 0; i < characterList.Count; i++)
        {
            temp = characterList[i];
            if (temp != trans)
            {
                float changeAssist = 0;

                if (temp.GetComponent<BaseController>().isStunned && Random.Range(0, 100) < gameManager.stunPrecedenceChance)
                {
                    changeAssist = -50;
                }

                if (temp.GetComponent<PlayerController>())
                {
                    changeAssist = (gameManager.playerAssist + 1 + changeAssist) / 5;
                }

                if (Vector3.Distance(temp.position, trans.position) + changeAssist < nearestDistance)
                {
                    nearestDistance = Vector3.Distance(temp.position, trans.position) + changeAssist;
                    returnTrans = temp;
                }
            }
        }

        return returnTrans;
    }

    public List<Transform> tempList;
    bool isListTime;

    /// <summary>
    /// With fewer than 3 characters alive, everyone may go for the ball. Otherwise Player-tagged
    /// colliders within 50 units of the ball are collected until two that can move are counted;
    /// immobile ones are included but not counted.
    /// </summary>
    List<Transform> GoBallList()
    {
        isListTime = true;
        tempList = new List<Transform>();
        if (characterList.Count < 3)
        {
            tempList = new List<Transform>(characterList);
        }
        else
        {
            Collider[] list = Physics.OverlapSphere(Ball.ball.transform.position, 50);
            System.Array.Reverse(list);
            float count = 0;

            foreach (Collider element in list)
            {
                if (element.CompareTag("Player"))
                {
                    tempList.Add(element.transform);
                    if (!element.GetComponent<BaseController>().cantMove)
                        count++;
                }

                if (count == 2)
                    break;
            }
        }

        return tempList;
    }

    /// <summary>
    /// Builds the list once and then serves it from cache until ListTime clears the flag one fixed
    /// timestep later, so callers in the same step get one consistent answer.
    /// </summary>
    public bool IsGoBall(Transform trans)
    {
        if (isListTime)
        {
            return tempList.Contains(trans);
        }

        Invoke("ListTime", Time.fixedDeltaTime);
        return GoBallList().Contains(trans);
    }

    void ListTime()
    {
        isListTime = false;
    }

    /// <summary>
    /// Reloads scene 1 unless the tutorial is running. Unity also calls a method with this name in
    /// the editor when the component is added or reset.
    /// </summary>
    public void Reset()
    {
        if (!tutorial)
        {
            SceneManager.LoadScene(1);
        }
    }

    public void StartGame()
    {
        joystick.gameObject.SetActive(true);

        // Players with no wins get an easier match, scaled by games played and capped at 3.
        if (StatsManager.statsManager.playerStats.gamesWon < 1)
        {
            EasyGame(StatsManager.statsManager.playerStats.gamesPlayed);
        }

        // Moves to the next arena for the scene reload after this match, because CreateArena runs
        // at Start.
        lastPlayArena++;

        AnalyticsManager.PlayCharacter(CharacterManager.characterManager.lastPlayableCharacter.id);
        StartCoroutine(StartGameCoroutine());
        AnalyticsManager.NormalGame();
    }

    public void TournamentStartGame()
    {
        // Tournament steps 3 and 4 raise the difficulty by one and two levels; other steps keep
        // the base values.
        if(TournamentManager.stepCount == 3)
        {
            HardGame(1);
        }
        else if(TournamentManager.stepCount == 4)
        {
            HardGame(2);
        }

        joystick.gameObject.SetActive(true);
        tournament = true;
        lastPlayArena++;

        AnalyticsManager.PlayCharacter(CharacterManager.characterManager.lastPlayableCharacter.id);
        StartCoroutine(StartGameCoroutine());
        AnalyticsManager.TournamentGame();
        UIManager.uiManager.CloseTournamentPanel(0f);
    }
    /// <summary>
    /// Order matters: the skin texture is applied, the nickname saved and the menu swapped before
    /// characters spawn. The 3 s countdown covers every spawn delay, so the list and player are
    /// complete when running starts.
    /// </summary>
    IEnumerator StartGameCoroutine()
    {
        // The player wears the chosen skin; SkinManager.TrySkin puts the tried one on after this runs.
        Character character = CharacterManager.characterManager.lastPlayableCharacter;
        character.texture = SkinManager.skinManager.skins[character.id].skins[SkinManager.skinManager.chosenSkins[character.id]].texture;

        // Saved here so Awake refills the name field on the next scene load.
        PlayerPrefs.SetString("Nickname", playerNameInputField.text);

        CharacterManager.characterManager.previewCharacter.SetActive(false);

        mainCamera.GetComponent<CameraManager>().ChangeCameraPosition(2);

        UIManager.uiManager.TurnInGameMenuOn();

        CharacterCreate();

        countdownText.text = "3";

        yield return new WaitForSecondsRealtime(1);

        countdownText.text = "2"; 
        
        yield return new WaitForSecondsRealtime(1);

        countdownText.text = "1";

        yield return new WaitForSecondsRealtime(1);

        countdownText.text = "Go!";
        UIManager.uiManager.EndTutorial();
        // AI starts only now, together with the match timer and analytics level start.
        AIActive = true;

        PlayerData.StartTime();
        AnalyticsManager.LevelStart();

        foreach (Transform trans in characterList)
        {
            trans.gameObject.GetComponent<Animator>().SetBool("running", true);
            trans.gameObject.GetComponent<BaseController>().running = true;
        }

        // Moves the player along the vector from its position to the world origin, i.e. toward the
        // arena center if the platform sits there.
        player.GetComponent<BaseController>().Move(-player.transform.position);

        yield return new WaitForSecondsRealtime(1);
        countdownText.text = "";
    }

    /// <summary>
    /// Spawns a name tag that follows the character. It shows a random flag only when isFlag is set
    /// and gives the character a random name, so two AIs can share a name.
    /// </summary>
    void NameAndFlagSelect(GameObject obje)
    {
        GameObject g = Instantiate(PrefabManager.prefabManager.NameFlag);
        g.transform.position = obje.transform.position;
        g.GetComponent<NameFollow>().player = obje.transform;

        var fSprite = NameManager.nameManager.flagSprite;
        var nString = NameManager.nameManager.nameString;

        g.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = fSprite[Random.Range(0, fSprite.Count)];
        obje.name = nString[Random.Range(0, nString.Length)];
        g.transform.GetChild(1).GetComponent<TextMeshPro>().text = obje.name;
        g.transform.GetChild(0).gameObject.SetActive(isFlag);
    }

    public void GameFinishAnalytics()
    {
        AnalyticsManager.GameTimeEvent(gameTime);
        AnalyticsManager.PlayerEvent("KillCount", playerKill);
        AnalyticsManager.PlayerEvent("RankCount", playerRank);
        AnalyticsManager.PlayerEvent("ThrowCount", playerThrow);
        AnalyticsManager.PlayerEvent("GetHitCount", playerGetHit);
        AnalyticsManager.PlayerEvent("SetHitCount", playerSetHit);
        AnalyticsManager.PlayerEvent("DodgeCount", playerDodge);
        AnalyticsManager.PlayerEvent("playerTap", playerTap);

        // Passes the finished match's numbers to StatsManager before reading its gamesPlayed for
        // the rank analytics.
        StatsManager.statsManager.CollectData(playerRank, playerSetHit, playerKill, playerDodge, playerThrow);

        AnalyticsManager.AllGamePlayRank(StatsManager.statsManager.playerStats.gamesPlayed, playerRank);
    }

    public void RemoteSetting()
    {
        if (RemoteManager.remoteManager != null)
        {
            fingerUpMove = RemoteManager.remoteManager.fingerUpMove;
            throwAngle = RemoteManager.remoteManager.throwAngle;
            playerAssist = RemoteManager.remoteManager.playerAssist;
            aimAssistanceOneChance = RemoteManager.remoteManager.aimAssistanceOneChance;
            characterCount = RemoteManager.remoteManager.characterCount;
            aimAssistanceChance = RemoteManager.remoteManager.aimAssistanceChance;
            endGameGoldFactor = RemoteManager.remoteManager.endGameGoldFactor;
            rewardedMultiplierForGold = RemoteManager.remoteManager.rewardedMultiplierForGold;
            minSecondsBetweenInterstitials = RemoteManager.remoteManager.minSecondsBetweenInterstitials;
            isFlag = RemoteManager.remoteManager.isFlag;
            isDailyReward = RemoteManager.remoteManager.isDailyReward;
            bannerActive = RemoteManager.remoteManager.bannerActive;
            endGameXpFactor = RemoteManager.remoteManager.endGameXpFactor;
            // Remote values also reach UIManager and CharacterManager on this same GameObject;
            // without a RemoteManager every field keeps its Inspector value.
            GetComponent<UIManager>().continueButtonTextString = RemoteManager.remoteManager.continueButtonTextString;
            GetComponent<CharacterManager>().firstCharacter = RemoteManager.remoteManager.firstCharacter;
        }
    }

    /// <summary>
    /// Example with gameCount 2 and playerAssist 9: playerAssist becomes 9 + 3 * 2 = 15,
    /// aimAssistanceChance drops by 40 and aimAssistanceOneChance by 20. These changes last until
    /// the scene reloads.
    /// </summary>
    public void EasyGame(int gameCount)
    {
        if(gameCount > 3)
        {
            gameCount = 3;
        }
        playerAssist += (playerAssist / 3) * gameCount;
        aimAssistanceChance -= gameCount * 20;
        aimAssistanceOneChance -= gameCount * 10;
    }

    /// <summary>
    /// Example with step 2 and playerAssist 8: playerAssist becomes 8 - 2 * 2 = 4,
    /// aimAssistanceChance rises by 40 and aimAssistanceOneChance by 20.
    /// </summary>
    public void HardGame(int step)
    {
        playerAssist -= (playerAssist / 4) * step;
        aimAssistanceChance += step * 20;
        aimAssistanceOneChance += step * 10;
    }

    /// <summary>
    /// Unlocks characters, skins, secret characters, balls and dances through their managers'
    /// singletons, so all of them must exist when it runs.
    /// </summary>
    public void UnlockEverything()
    {
        CharacterManager.characterManager.UnlockAllCharacters();
        SkinManager.skinManager.UnlockAllSkins();
        SecretCharacterUnlock.secretCharacterUnlock.UnlockAllSecrets();
        BallManager.ballManager.UnlockAllBalls();
        DanceManager.danceManager.UnlockAllDances();
    }
}
