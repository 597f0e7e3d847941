/*
 * Stores dance unlock progress and handles choosing, buying and level-unlocking dances. Start
 * publishes a static instance and either seeds ChosenDance on the first run or loads the dance
 * list from JSON in PlayerPrefs. Save writes the whole list and chosenDance back. Dance ids and
 * chosenDance are 1-based while list positions are 0-based, so methods convert with -1 or +1.
 * ChooseDance opens an unlock menu for a locked dance and remembers it in buyingDance for the gold
 * or rewarded-video purchase.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using RollicGames.Advertisements;


/// <summary>
/// Serializable so JsonUtility can write it inside DanceProgressData.
/// </summary>
[System.Serializable]
public class Dance
{
    public int id;
    public bool unlocked;
    public CharacterManager.UnlockType unlockType;
    public int goldCost;
    public int rewardedCost;
    public int neededLevel;

    /// <summary>
    /// Used by Load to rebuild the list from parsed entries.
    /// </summary>
    public Dance(Dance dance)
    {
        id = dance.id;
        unlocked = dance.unlocked;
        unlockType = dance.unlockType;
        goldCost = dance.goldCost;
        rewardedCost = dance.rewardedCost;
        neededLevel = dance.neededLevel;
    }
}

/// <summary>
/// Wrapper object, since JsonUtility serializes objects and cannot take a bare list at top level.
/// </summary>
[System.Serializable]
public class DanceProgressData
{
    public List<Dance> danceData = new List<Dance>();
}

public class DanceManager : MonoBehaviour
{
    public static DanceManager danceManager;

    public List<Dance> dances = new List<Dance>();

    /// <summary>
    /// 1-based number of the active dance; also the suffix of the animator trigger.
    /// </summary>
    public int chosenDance;
    /// <summary>
    /// 1-based number of the locked dance shown in the unlock menu.
    /// </summary>
    public int buyingDance;

    public GameObject danceUnlockMenu;
    public GameObject danceUnlockMenuBackground;
    public Image lockedGoldImage;
    public Image lockedAdsImage;
    public Image lockedLevelImage;

    public Text goldAmountText;
    public Text neededLevelText;

    void Start()
    {
        danceManager = this;

        // First run saves the Inspector list as the initial data, so later launches can Load it.
        if (!PlayerPrefs.HasKey("DanceInitialization"))
        {
            PlayerPrefs.SetInt("DanceInitialization", 1);
            PlayerPrefs.SetInt("ChosenDance", 1);
            chosenDance = 1;
            Save();
        }
        else
        {
            Load();
        }
    }

    public void UnlockDance(int danceIndex)
    {
        AnalyticsManager.UnlockDance(danceIndex);

        dances[danceIndex].unlocked = true;
        // Takes a 0-based index and makes that dance active: index 2 gives chosenDance 3.
        chosenDance = danceIndex + 1;
        Save();

        TurnDanceUnlockMenuOff();

        if (DancePanel.dancePanel)
        {
            DancePanel.dancePanel.SetLockImage(danceIndex);
            DancePanel.dancePanel.ChooseDance(danceIndex);
        }
    }

    /// <summary>
    /// Unlocks without changing chosenDance; the level check uses this.
    /// </summary>
    public void UnlockDanceWithoutActivating(int danceIndex)
    {
        AnalyticsManager.UnlockDance(danceIndex);

        dances[danceIndex].unlocked = true;
        Save();

        TurnDanceUnlockMenuOff();

        if (DancePanel.dancePanel)
        {
            DancePanel.dancePanel.SetLockImage(danceIndex);
        }
    }

    public void Save()
    {
        DanceProgressData danceProgressData = new DanceProgressData();
        // Serializes the live list itself.
        danceProgressData.danceData = dances;

        string saveStatus = JsonUtility.ToJson(danceProgressData, true);
        PlayerPrefs.SetString("DanceData", saveStatus);
        PlayerPrefs.SetInt("ChosenDance", chosenDance);
    }

    public void Load()
    {
        // Replaces the list with copies of the saved entries; the saved order becomes the list
        // order.
        dances.Clear();

        string saveStatus = PlayerPrefs.GetString("DanceData");
        DanceProgressData danceProgressData = JsonUtility.FromJson<DanceProgressData>(saveStatus);
        chosenDance = PlayerPrefs.GetInt("ChosenDance");

        foreach (Dance dance in danceProgressData.danceData)
        {
            dances.Add(new Dance(dance)); 
        }
    }

    public void ChooseDance(int index)
    {
        // The preview plays the picked dance even when it is locked; closing the menu switches
        // back to chosenDance.
        CharacterManager.characterManager.SetCharacterToDancing(index);

        if (!dances[index-1].unlocked)
        {           
            buyingDance = index;
            TurnDanceUnlockMenuOn();
            AnalyticsManager.LockSelectDance(index);

            lockedGoldImage.gameObject.SetActive(false);
            lockedAdsImage.gameObject.SetActive(false);
            lockedLevelImage.gameObject.SetActive(false);
            switch (dances[index - 1].unlockType)
            {
                case CharacterManager.UnlockType.byGold:

                    lockedGoldImage.gameObject.SetActive(true);
                    goldAmountText.text = dances[index - 1].goldCost.ToString();
                    goldAmountText.transform.parent.GetComponent<Button>().interactable = (dances[index - 1].goldCost <= GoldManager.goldManager.goldAmount);
                    break;

                case CharacterManager.UnlockType.byAds:

                    lockedAdsImage.gameObject.SetActive(true);
                    break;

                case CharacterManager.UnlockType.byLevel:

                    lockedLevelImage.gameObject.SetActive(true);
                    neededLevelText.text = "LVL" + dances[index - 1].neededLevel;
                    break;
            }
        }
        else
        {
            chosenDance = index;
            DancePanel.dancePanel.ChooseDance(index - 1);
            PlayerPrefs.SetInt("ChosenDance", chosenDance);

            AnalyticsManager.SelectDance(index);
        }
    }

    public void UnlockDanceWithGold()
    {
        // Affordability is checked against the "Gold" value in PlayerPrefs, then paid through
        // GoldManager.
        if(PlayerPrefs.GetInt("Gold") >= dances[buyingDance-1].goldCost)
        {
            AnalyticsManager.UnlockDanceWithGold();
            GoldManager.goldManager.EarnGold(-dances[buyingDance - 1].goldCost);
            UnlockDance(buyingDance-1);
        }
    }

    public void UnlockDanceWithRewarded()
    {
        if (RollicGames.Advertisements.RLAdvertisementManager.Instance.isRewardedVideoAvailable() == true)
        {
            AdsManager.adsManager.rewardedSource = AdsManager.RewardedSource.buyDance;
            RollicGames.Advertisements.RLAdvertisementManager.Instance.showRewardedVideo();
        }
    }

    public void RewardedSuccessful()
    {
        AnalyticsManager.UnlockDanceWithRewarded();
        UnlockDance(buyingDance-1);
    }

    public void TurnDanceUnlockMenuOff()
    {
        // Closes the menu with a 0.2 s scale tween and restores the preview to chosenDance; the UI
        // variant below closes instantly and leaves the animation alone.
        danceUnlockMenu.transform.DOScale(new Vector3(0, 0, 0), 0.2f);
        danceUnlockMenuBackground.SetActive(false);
        CharacterManager.characterManager.SetCharacterToDancing(chosenDance);
    }

    public void TurnDanceUnlockMenuOffUI()
    {
        danceUnlockMenu.transform.DOScale(new Vector3(0, 0, 0), 0f);
        danceUnlockMenuBackground.SetActive(false);
    }

    public void TurnDanceUnlockMenuOn()
    {
        danceUnlockMenu.transform.DOScale(new Vector3(1, 1, 1), 0.2f);
        danceUnlockMenuBackground.SetActive(true);
    }

    public void CheckUnlockByLevel()
    {
        foreach (Dance dance in dances)
        {
            // Treats id - 1 as the list index, so dances must be stored in id order starting at 1.
            if ((dance.unlocked == false) && (dance.unlockType == CharacterManager.UnlockType.byLevel) && (dance.neededLevel <= PlayerPrefs.GetInt("Level")))
            {        
                UnlockDanceWithoutActivating(dance.id - 1);

                StoreManager.storeManager.NewItem(StoreManager.NewItemType.Dance, dance.id - 1);

                Save();
            }
        }
    }

    /// <summary>
    /// Only sets the flags and saves; no store items are announced.
    /// </summary>
    public void UnlockAllDances()
    {
        foreach(Dance dance in dances)
        {
            dance.unlocked = true;
        }

        Save();
    }
}
