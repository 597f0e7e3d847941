/*
 * Keeps the list of ball skins, their unlock state and the chosen ball, and copies a chosen ball's
 * mesh, material and particle transform onto the shared Ball. On the first run, Start makes ball 0
 * the chosen ball and writes a full save; on later runs it loads the saved unlock flags and
 * re-activates the chosen ball. Choosing a locked ball opens the unlock menu and records it in
 * buyingBall, and the gold, rewarded-ad and try paths then act on that ball. The unlock paths end
 * in Save, which writes every ball as JSON and the chosen index to PlayerPrefs, and they refresh
 * BallPanel when it exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inspector-edited description of one ball. CheckUnlockByLevel uses id as the index into
/// BallManager.balls, so id must equal the ball's position in that list.
/// </summary>
[System.Serializable]
public class BallData
{
    public int id;
    public bool unlocked;
    public CharacterManager.UnlockType unlockType;
    public Mesh mesh;
    public Material material;
    public Transform trans;
    public int goldCost;
    public int rewardedCost;
    public int neededLevel;
}

/// <summary>
/// Serializable copy of a BallData without the asset references, so JsonUtility can write it. Load
/// reads back only the unlocked flag.
/// </summary>
[System.Serializable]
public struct BallSaveData
{
    public int id;
    public bool unlocked;
    public CharacterManager.UnlockType unlockType;
    public int goldCost;
    public int rewardedCost;
    public int neededLevel;

    public BallSaveData(BallData ballData)
    {
        id = ballData.id;
        unlocked = ballData.unlocked;
        unlockType = ballData.unlockType;
        goldCost = ballData.goldCost;
        rewardedCost = ballData.rewardedCost;
        neededLevel = ballData.neededLevel;
    }
}

/// <summary>
/// Wraps the list in an object because JsonUtility serializes objects, not bare lists.
/// </summary>
[System.Serializable]
public class BallProgressData
{
    public List<BallSaveData> ballSaves = new List<BallSaveData>();
}

public class BallManager : MonoBehaviour
{

    /// <summary>
    /// Singleton set in Awake; BallPanel reads balls and chosenBall through it.
    /// </summary>
    public static BallManager ballManager;

    public List<BallData> balls = new List<BallData>();

    public GameObject ballUnlockMenu;

    /// <summary>
    /// Index into balls of the ball in use; saved under the ChosenBall key.
    /// </summary>
    public int chosenBall;

    /// <summary>
    /// Index of the locked ball last picked in ChooseBall. The gold, rewarded and try paths all act
    /// on this field, not on an argument.
    /// </summary>
    public int buyingBall;

    public Image lockedGoldImage;

    public Image lockedAdsImage;

    public Image lockedLevelImage;

    public Text goldAmountText;

    public Text neededLevelText;

    void Awake()
    {
        ballManager = this;
    }

    void Start()
    {
        // The BallInitialization key marks that first-run data exists; until it is set, there is
        // no BallData string for Load to parse.
        if (PlayerPrefs.HasKey("BallInitialization") == false)
        {
            PlayerPrefs.SetInt("BallInitialization", 1);

            PlayerPrefs.SetInt("ChosenBall", 0);
            ActivateBall(0);

            Save();
        }
        else
        {
            Load();
        }
    }

    public void ActivateBall(int index)
    {
        // Index must be valid in balls. The material and mesh go onto the shared Ball's renderer
        // and filter, and trans is passed to SetParticle.
        Ball.ball.GetComponent<MeshRenderer>().material = balls[index].material;
        Ball.ball.GetComponent<MeshFilter>().mesh = balls[index].mesh;

        Ball.ball.SetParticle(balls[index].trans);
    }

    /// <summary>
    /// Marks the ball unlocked, makes it the chosen and active ball, saves, and closes the menu. If
    /// the store panel exists, it also clears the panel's lock overlay and highlights the ball.
    /// </summary>
    public void UnlockBall(int ballIndex)
    {
        AnalyticsManager.UnlockBall(ballIndex);

        balls[ballIndex].unlocked = true;
        chosenBall = ballIndex;
        ActivateBall(ballIndex);
        Save();
        TurnBallUnlockMenuOff();

        if (BallPanel.ballPanel)
        {
            BallPanel.ballPanel.SetLockImage(ballIndex);

            BallPanel.ballPanel.ChooseBall(ballIndex);
        }
    }

    /// <summary>
    /// Used for level-based unlocks: it unlocks and saves but leaves chosenBall and the active ball
    /// unchanged.
    /// </summary>
    public void UnlockBallWithoutActivating(int ballIndex)
    {
        AnalyticsManager.UnlockBall(ballIndex);

        balls[ballIndex].unlocked = true;
        Save();
        TurnBallUnlockMenuOff();

        if (BallPanel.ballPanel)
        {
            BallPanel.ballPanel.SetLockImage(ballIndex);
        }
    }

    /// <summary>
    /// Locked balls open the unlock menu. Unlocked ones are activated and highlighted, and their
    /// index is written as ChosenBall directly to PlayerPrefs without a full Save.
    /// </summary>
    public void ChooseBall(int index)
    {
        if (balls[index].unlocked == false)
        {
            AnalyticsManager.LockSelectBall(index);

            buyingBall = index;
            ballUnlockMenu.SetActive(true);

            // The preview's uvRect shows one cell of a 3x3 grid. x steps through 0.12, 0.42, 0.72
            // by index % 3, and y steps through 0.68, 0.38, 0.08 by index / 3, so index 5 gives x
            // 0.72, y 0.38. Indexes above 8 keep the previous rect.
            Rect r = ballUnlockMenu.transform.GetChild(1).GetComponent<RawImage>().uvRect;
            if (index == 0)
            {
                r.x = 0.12f;
                r.y = 0.68f;
            }
            else if (index == 1)
            {
                r.x = 0.42f;
                r.y = 0.68f;
            }
            else if (index == 2)
            {
                r.x = 0.72f;
                r.y = 0.68f;
            }
            else if (index == 3)
            {
                r.x = 0.12f;
                r.y = 0.38f;
            }
            else if (index == 4)
            {
                r.x = 0.42f;
                r.y = 0.38f;
            }
            else if (index == 5)
            {
                r.x = 0.72f;
                r.y = 0.38f;
            }
            else if (index == 6)
            {
                r.x = 0.12f;
                r.y = 0.08f;
            }
            else if (index == 7)
            {
                r.x = 0.42f;
                r.y = 0.08f;
            }
            else if (index == 8)
            {
                r.x = 0.72f;
                r.y = 0.08f;
            }

            // Rect is a struct, so the edited copy has to be assigned back for the change to take
            // effect.
            ballUnlockMenu.transform.GetChild(1).GetComponent<RawImage>().uvRect = r;

            // All three lock prompts are hidden first so that only the prompt for this unlock type
            // shows.
            lockedGoldImage.gameObject.SetActive(false);
            lockedAdsImage.gameObject.SetActive(false);
            lockedLevelImage.gameObject.SetActive(false);

            if (balls[index].unlockType == CharacterManager.UnlockType.byGold)
            {
                lockedGoldImage.gameObject.SetActive(true);
                goldAmountText.text = balls[index].goldCost.ToString();

                // The buy button is disabled when goldCost is above the current gold; for example,
                // a cost of 500 with 300 gold disables it.
                goldAmountText.transform.parent.GetComponent<Button>().interactable = balls[index].goldCost <= GoldManager.goldManager.goldAmount;
            }
            else if (balls[index].unlockType == CharacterManager.UnlockType.byAds)
            {
                lockedAdsImage.gameObject.SetActive(true);
            }
            else if (balls[index].unlockType == CharacterManager.UnlockType.byLevel)
            {
                lockedLevelImage.gameObject.SetActive(true);
                neededLevelText.text = "LVL" + balls[index].neededLevel;
            }
        }
        else
        {
            ActivateBall(index);

            AnalyticsManager.SelectBall(index);

            chosenBall = index;
            BallPanel.ballPanel.ChooseBall(index);
            PlayerPrefs.SetInt("ChosenBall", chosenBall);
        }
    }

    public void UnlockBallWithGold()
    {
        // Re-checks the gold stored in PlayerPrefs before spending, passes the negated cost to
        // EarnGold, then unlocks the ball.
        if (PlayerPrefs.GetInt("Gold") >= balls[buyingBall].goldCost)
        {
            AnalyticsManager.UnlockBallWithGold();

            GoldManager.goldManager.EarnGold(-balls[buyingBall].goldCost);
            UnlockBall(buyingBall);
        }
    }

    public void UnlockBallWithRewarded()
    {
        // Sets rewardedSource and then shows the ad. The unlock itself happens in
        // RewardedSuccessful, which this method does not call.
        if (RollicGames.Advertisements.RLAdvertisementManager.Instance.isRewardedVideoAvailable() == true)
        {
            AdsManager.adsManager.rewardedSource = AdsManager.RewardedSource.buyBall;
            RollicGames.Advertisements.RLAdvertisementManager.Instance.showRewardedVideo();
        }
    }

    /// <summary>
    /// Unlocks buyingBall, so that field must still hold the ball chosen before the ad started.
    /// </summary>
    public void RewardedSuccessful()
    {
        AnalyticsManager.UnlockBallWithRewarded();

        UnlockBall(buyingBall);
    }

    /// <summary>
    /// Applies buyingBall's looks and starts a game without unlocking the ball or changing
    /// chosenBall, and nothing is saved.
    /// </summary>
    public void TryBall(int ballIndex)
    {
        ActivateBall(buyingBall);
        TurnBallUnlockMenuOff();
        UIManager.uiManager.TurnStoreMenuOffInstantly();
        GameManager.gameManager.StartGame();
    }

    public void Save()
    {
        // The save list is rebuilt on every call, in the order of balls; Load depends on that
        // order.
        List<BallSaveData> allBallSaves = new List<BallSaveData>();
        for (int i = 0; i < balls.Count; i++)
        {
            BallSaveData ballSaveData = new BallSaveData(balls[i]);
            allBallSaves.Add(ballSaveData);
        }
        BallProgressData ballProgressData = new BallProgressData();
        ballProgressData.ballSaves = allBallSaves;
        string json = JsonUtility.ToJson(ballProgressData, true);
        PlayerPrefs.SetString("BallData", json);

        PlayerPrefs.SetInt("ChosenBall", chosenBall);
    }

    public void Load()
    {
        // Entries are matched to balls by position, so the saved list must not be longer than
        // balls. Only unlocked is restored; costs and unlock types stay as set on the component.
        string json = PlayerPrefs.GetString("BallData");
        BallProgressData ballProgressData = JsonUtility.FromJson<BallProgressData>(json);
        List<BallSaveData> ballSaves = ballProgressData.ballSaves;
        chosenBall = PlayerPrefs.GetInt("ChosenBall");
        ActivateBall(chosenBall);

        for (int i = 0; i < ballSaves.Count; i++)
        {
            balls[i].unlocked = ballSaves[i].unlocked;
        }
    }

    public void TurnBallUnlockMenuOff()
    {
        ballUnlockMenu.SetActive(false);
    }

    /// <summary>
    /// Unlocks each locked level-type ball whose neededLevel is at most the saved Level, and flags
    /// it as a new store item. For example, neededLevel 5 unlocks at Level 5 or higher.
    /// </summary>
    public void CheckUnlockByLevel()
    {
        int currentLevel = PlayerPrefs.GetInt("Level");
        foreach (BallData ballData in balls)
        {
            if (ballData.unlocked == false && ballData.unlockType == CharacterManager.UnlockType.byLevel && ballData.neededLevel <= currentLevel)
            {
                UnlockBallWithoutActivating(ballData.id);
                StoreManager.storeManager.NewItem(StoreManager.NewItemType.Ball, ballData.id);
                Save();
            }
        }
    }

    /// <summary>
    /// Sets every flag and saves once, without activating a ball or refreshing BallPanel.
    /// </summary>
    public void UnlockAllBalls()
    {
        foreach (BallData ballData in balls)
        {
            ballData.unlocked = true;
        }
        Save();
    }
}
