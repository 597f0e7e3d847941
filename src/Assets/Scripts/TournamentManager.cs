/*
 * Runs a daily tournament ladder: the player clears steps one game at a time, and reaching step 5
 * unlocks a gold reward to claim. Progress lives in static fields mirrored in PlayerPrefs, so it
 * outlives scene reloads and restarts; Awake reads it back, and Start stamps the date, then calls
 * TimeSetting every second, which shows the countdown to midnight and resets the daily state once
 * the date changes. Game flow reports results through NextStep and FailStep: a loss takes the
 * ticket and offers an ad rematch, and a new ticket costs an ad or an amount of gold that grows
 * with the day's games. EditTournament redraws step sprites, buttons and the preview skin from
 * this state after each change.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TournamentManager : MonoBehaviour
{
    public static TournamentManager tournamentManager;
    [Header("UI")]
    public TextMeshProUGUI inTime;
    public TextMeshProUGUI outTime;
    public TextMeshProUGUI rewardCount;
    public List<Transform> steps;
    public GameObject startButton;
    public GameObject claimButton;
    public GameObject adsTickedButton;
    public GameObject goldTickedButton;
    public GameObject closeButton;
    public TextMeshProUGUI startButtonText;
    public GameObject adsRematch;
    public Image skinImage;

    //DAY
    public static int stepCount = 0;
    /// <summary>
    /// Whether a tournament game can be started without buying a ticket; FailStep and Claim take it
    /// away, the daily reset and both purchases give it back.
    /// </summary>
    public static bool ticket = true;
    /// <summary>
    /// Set when stepCount reaches 5 and cleared by Claim; the daily reset leaves it alone, so an
    /// unclaimed reward carries over to the next day.
    /// </summary>
    public static bool reward = false;
    /// <summary>
    /// Set by RematchSuccessAds and consumed in Start, which then starts a tournament game straight
    /// away.
    /// </summary>
    public static bool rematch = false;
    public static bool fail;
    /// <summary>
    /// Counts today's lost and claimed runs; multiplied by tickedGold it gives the gold ticket
    /// price.
    /// </summary>
    public static int dayGameCount = 0;
    public static int watchAdCount = 0;

    [Header("Image")]
    public Sprite stepPanel;
    public Sprite noStepPanel;
    public Sprite lastStepPanel;
    public Sprite[] skinSprite;

    [Header("Setting")]
    public int tickedGold;
    public int rewardGold;

    /// <summary>
    /// Date string compared with today's date in TimeSetting to detect a new day.
    /// </summary>
    private string _timeData;

    private string time;
    /// <summary>
    /// Step reached before the last failure, kept so RematchSuccessAds can put the player back
    /// there.
    /// </summary>
    private int _stepCount;

    private void Awake()
    {
        tournamentManager = this;
        // Runs in Awake so the statics are loaded before Start calls EditTournament; a missing key
        // leaves the static's current value.
        DataGet();
    }

    void DataGet()
    {
        if (PlayerPrefs.HasKey("stepCount"))
        {
            stepCount = PlayerPrefs.GetInt("stepCount");
        }

        if (PlayerPrefs.HasKey("ticket"))
        {
            ticket = PlayerPrefs.GetInt("ticket") == 1;
        }

        if (PlayerPrefs.HasKey("reward"))
        {
            reward = PlayerPrefs.GetInt("reward") == 1;
        }

        if (PlayerPrefs.HasKey("dayGameCount"))
        {
            dayGameCount = PlayerPrefs.GetInt("dayGameCount");
        }

        if (PlayerPrefs.HasKey("watchAddCount"))
        {
            // The key is spelled "watchAddCount" everywhere it is read or written; renaming it in
            // one place only would lose the saved count.
            watchAdCount = PlayerPrefs.GetInt("watchAddCount");
        }

    }

    void Start()
    {
        if (!PlayerPrefs.HasKey("TimeToday"))
        {
            // Only the first launch writes the date here; later launches keep the stored one, so a
            // date change since the last session is caught by the first TimeSetting call.
            PlayerPrefs.SetString("TimeToday", DateTime.Today.ToShortDateString());
        }

        _timeData = PlayerPrefs.GetString("TimeToday");

        EditTournament();
        // First call immediately, then every second.
        InvokeRepeating(nameof(TimeSetting), 0, 1);

        if (rematch)
        {
            GameManager.gameManager.TournamentStartGame();

            rematch = false;
        }
    }

    void TimeSetting()
    {
        if (_timeData.Equals(DateTime.Today.ToShortDateString()))
        {
            // Time left until midnight: at 21:30:15 this shows 02:29:45.
            time = (DateTime.Today.AddDays(1) - DateTime.Now).ToString(@"hh\:mm\:ss");

            inTime.text = time;
            outTime.text = time;
        }
        else
        {
            // A stored date that is not today means a new day has started.
            ResetData();
        }
    }

    void ResetData()
    {
        // Step progress, ad count, game count and ticket go back to their start values; reward and
        // fail are left untouched.
        PlayerPrefs.SetString("TimeToday", DateTime.Today.ToShortDateString());
        _timeData = PlayerPrefs.GetString("TimeToday");

        stepCount = 0;
        PlayerPrefs.SetInt("stepCount", stepCount);

        watchAdCount = 0;
        PlayerPrefs.SetInt("watchAddCount", watchAdCount);

        dayGameCount = 0;
        PlayerPrefs.SetInt("dayGameCount", dayGameCount);

        ticket = true;
        PlayerPrefs.SetInt("ticket", 1);

        EditTournament();
    }

    private void Update()
    {
        // Debug-build shortcut: N marks the reward as ready and resets the game with the
        // tournament flag set.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.N))
        {
            reward = true;
            PlayerPrefs.SetInt("reward", reward ? 1 : 0);
            GameManager.tournament = true;
            GameManager.gameManager.Reset();
        }
    }

    public void NextStep()
    {
        // Analytics gets the step number before it is incremented.
        AnalyticsManager.TournamentGameFinish(stepCount, "StepComplete");
        stepCount++;
        PlayerPrefs.SetInt("stepCount", stepCount);

        // Checked for exactly 5; since Claim and failures reset stepCount to 0, the reward is set
        // once per completed ladder.
        if (stepCount == 5)
        {
            reward = true;
            PlayerPrefs.SetInt("reward", reward ? 1 : 0);
            AnalyticsManager.TournamentWin();
        }
    }

    public void FailStep()
    {
        // Each loss raises the next gold ticket price by one multiple of tickedGold.
        dayGameCount++;
        PlayerPrefs.SetInt("dayGameCount", dayGameCount);
        AnalyticsManager.TournamentGameFinish(stepCount, "StepFail");
        fail = true;

        ticket = false;
        PlayerPrefs.SetInt("ticket", 0);
        // fail is true during this redraw, so no start, claim or ticket button is shown while the
        // rematch offer is up.
        EditTournament();

        UIManager.uiManager.OpenTournamentPanel();

        if (fail)
        {
            adsRematch.SetActive(fail);
        }

        fail = false;
        // The step reached is kept before stepCount is zeroed, so a rematch can restore it.
        _stepCount = stepCount;
        stepCount = 0;
        PlayerPrefs.SetInt("stepCount", stepCount);
    }

    void EditTournament()
    {
        rewardCount.text = "+ " + rewardGold;

        // Each step sprite is chosen by comparing its index with stepCount. Example: stepCount 2
        // gives lastStepPanel to steps 0 and 1, stepPanel to step 2 (whose child text becomes the
        // start button text) and noStepPanel to the rest.
        for (int i = 0; i < steps.Count; i++)
        {
            Transform step = steps[i];

            if (stepCount == i)
            {
                step.GetComponent<Image>().sprite = stepPanel;
                startButtonText.text = step.GetChild(0).GetComponent<TextMeshProUGUI>().text;
            }
            else if (stepCount > i)
            {
                step.GetComponent<Image>().sprite = lastStepPanel;
            }
            else if (stepCount < i)
            {
                step.GetComponent<Image>().sprite = noStepPanel;
            }
        }

        closeButton.SetActive(true);

        // Buttons follow one priority: a pending reward first, then a failure, then a missing
        // ticket, then an available ticket.
        if (reward) //REWARD
        {
            adsTickedButton.SetActive(false);
            goldTickedButton.SetActive(false);
            claimButton.SetActive(true);
            startButton.SetActive(false);
        }
        else if (fail) //FAIL
        {
            adsTickedButton.SetActive(false);
            goldTickedButton.SetActive(false);
            claimButton.SetActive(false);
            startButton.SetActive(false);
        }
        else if (!ticket) //NO TICKED
        {
            // Example: dayGameCount 3 and tickedGold 50 give a price of 150; with less gold the
            // button stays visible but cannot be pressed. With dayGameCount 0 the price is 0.
            int price = dayGameCount * tickedGold;

            if (price > GoldManager.goldManager.goldAmount)
            {
                goldTickedButton.GetComponent<Button>().interactable = false;
            }
            else
            {
                goldTickedButton.GetComponent<Button>().interactable = true;
            }

            adsTickedButton.SetActive(true);
            goldTickedButton.SetActive(true);
            claimButton.SetActive(false);
            startButton.SetActive(false);

            // Shows ads watched against games played today, for example 1/3.
            adsTickedButton.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = watchAdCount + "/" + dayGameCount;
            goldTickedButton.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = price.ToString();
        }
        else if (ticket)
        {
            adsTickedButton.SetActive(false);
            goldTickedButton.SetActive(false);
            claimButton.SetActive(false);
            startButton.SetActive(true);
        }

        skinImage.gameObject.SetActive(false);

        // The preview skin is shown only when tournamentsWon is 0, 2 or 9, using skinSprite 0, 1
        // or 2; for any other count it stays hidden, so skinSprite needs at least three entries.
        if (StatsManager.statsManager.playerStats.tournamentsWon == 0)
        {
            skinImage.sprite = skinSprite[0];
            skinImage.gameObject.SetActive(true);
        }

        else if (StatsManager.statsManager.playerStats.tournamentsWon == 2)
        {
            skinImage.sprite = skinSprite[1];
            skinImage.gameObject.SetActive(true);
        }

        else if (StatsManager.statsManager.playerStats.tournamentsWon == 9)
        {
            skinImage.sprite = skinSprite[2];
            skinImage.gameObject.SetActive(true);
        }
    }

    void FailStart()
    {
        if (fail)
        {
            adsRematch.SetActive(fail);
        }

        fail = false;
    }

    #region ADS
    /// <summary>
    /// Gives up the rematch: the step reached is dropped, the ad count reset and the ticket left
    /// taken.
    /// </summary>
    public void RematchAdsTimeFinish()
    {
        stepCount = 0;
        PlayerPrefs.SetInt("stepCount", stepCount);
        watchAdCount = 0;
        PlayerPrefs.SetInt("watchAddCount", watchAdCount);
        ticket = false;
        PlayerPrefs.SetInt("ticket", 0);
        EditTournament();

        UIManager.uiManager.CloseTournamentPanel(0);
    }

    public void RematchAdsClick()
    {
        if (RollicGames.Advertisements.RLAdvertisementManager.Instance.isRewardedVideoAvailable())
        {
            AdsManager.adsManager.rewardedSource = AdsManager.RewardedSource.tournamentRematch;
            RollicGames.Advertisements.RLAdvertisementManager.Instance.showRewardedVideo();
        }
    }

    public void RematchSuccessAds()
    {
        // Undoes FailStep's increment, so the rematched run does not raise the ticket price.
        dayGameCount--;
        PlayerPrefs.SetInt("dayGameCount", dayGameCount);
        stepCount = _stepCount;
        PlayerPrefs.SetInt("stepCount", stepCount);
        ticket = true;
        PlayerPrefs.SetInt("ticket", 1);
        // Read by Start, so the rematch game begins only when Start runs again after the reset
        // below.
        rematch = true;

        UIManager.uiManager.CloseTournamentPanel(0);

        // Grants the gold of the last game.
        GoldManager.goldManager.EarnGold(GameManager.lastEarnGold);

        GameManager.gameManager.Reset();
    }

    public void RematchFailAds()
    {
        RematchAdsTimeFinish();
    }

    public void BuyTicketGold()
    {
        // A negative amount is passed to EarnGold to pay the same price that EditTournament
        // displays.
        GoldManager.goldManager.EarnGold(-dayGameCount * tickedGold);
        ticket = true;
        PlayerPrefs.SetInt("ticket", 1);
        EditTournament();
    }

    public void BuyTicketAds()
    {
        if (RollicGames.Advertisements.RLAdvertisementManager.Instance.isRewardedVideoAvailable())
        {
            AdsManager.adsManager.rewardedSource = AdsManager.RewardedSource.tournamentTicket;
            RollicGames.Advertisements.RLAdvertisementManager.Instance.showRewardedVideo();
        }
    }

    /// <summary>
    /// Each watched ad grants one ticket and adds to the count shown as watchAdCount over
    /// dayGameCount.
    /// </summary>
    public void TicketSuccessAds()
    {
        watchAdCount++;
        PlayerPrefs.SetInt("watchAddCount", watchAdCount);
        ticket = true;
        PlayerPrefs.SetInt("ticket", 1);
        EditTournament();
    }
    #endregion

    public void Claim()
    {
        // Claiming pays the reward, then resets the ladder and takes the ticket, and counts the
        // claimed run toward the ticket price.
        GoldManager.goldManager.EarnGold(rewardGold);

        reward = false;
        PlayerPrefs.SetInt("reward", reward ? 1 : 0);
        stepCount = 0;
        PlayerPrefs.SetInt("stepCount", stepCount);
        watchAdCount = 0;
        PlayerPrefs.SetInt("watchAddCount", watchAdCount);
        dayGameCount++;
        PlayerPrefs.SetInt("dayGameCount", dayGameCount);
        ticket = false;
        PlayerPrefs.SetInt("ticket", 0);

        // The close delay depends on wins before this claim, as tournamentsWon is read before
        // WonTournament increments it.
        if (StatsManager.statsManager.playerStats.tournamentsWon == 0) 
        { 
            UIManager.uiManager.CloseTournamentPanel(0); 
        }
        else 
        { 
            UIManager.uiManager.CloseTournamentPanel(0.2f); 
        }

        // Records the win, saves stats and triggers the tournament unlock checks before the panel
        // is redrawn.
        StatsManager.statsManager.WonTournament();

        EditTournament();
    }
}
