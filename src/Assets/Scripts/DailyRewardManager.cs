/*
 * Shows a five-step daily reward panel once per day and pays gold for each step; the first
 * fifth-step claim unlocks a character instead. Start compares today's date with the one stored in
 * PlayerPrefs, sets Open when they differ, styles the day slots and opens the panel if allowed.
 * Claim pays for the current Day, advances it from 5 back to 1, clears Open and returns to the
 * main menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardManager : MonoBehaviour
{
    private int _day;
    private int _canOpen;
    private string today;
    public GameObject[] days;
    public Sprite[] sprites;
    /// <summary>
    /// When set, the current second stands in for the date, so the panel reopens whenever the
    /// second differs from the stored one.
    /// </summary>
    public bool test;
    public int[] earnGolds;
    
    private void Start()
    {
        if (!GameManager.gameManager.isDailyReward)
            return;
        _canOpen = 0;
        if (!test)
        {
            today = DateTime.Today.ToShortDateString();
        }
        else
        {
            today = DateTime.Now.Second.ToString();
        }

        
        if (!PlayerPrefs.HasKey("DailyReward"))
        {
            PlayerPrefs.SetString("DailyReward",today);
            _day = 1;
            PlayerPrefs.SetInt("Day",1);
            _canOpen = 1;
            PlayerPrefs.SetInt("Open",1);
        }
        else
        {
            if (!PlayerPrefs.GetString("DailyReward").Equals(today))
            {
                PlayerPrefs.SetString("DailyReward",today);
                _canOpen = 1;
                PlayerPrefs.SetInt("Open",1);      
            }
            else
            {
                // Same day: the panel opens only if today's reward is still unclaimed.
                _canOpen = PlayerPrefs.GetInt("Open");
            }
        }
        
        if (!PlayerPrefs.HasKey("DailyRewardCount"))
        {
            PlayerPrefs.SetInt("DailyRewardCount",0);
        }
        
        
        _day = PlayerPrefs.GetInt("Day", 1);
        
        SetGrey();
        
        OpenReward();
    }

    
    private void OpenReward()
    {
        if (_canOpen == 0)
            return;
        UIManager.uiManager.mainMenu.SetActive(false);
        UIManager.uiManager.dailyReward.SetActive(true);
    }

    public void Claim()
    {
        ClaimReward(_day);
        _day++;
        // Day cycles 1 to 5, then back to 1.
        if (_day > 5)
        {
            _day = 1;
        }
        PlayerPrefs.SetInt("Day",_day);
        _canOpen = 0;
        PlayerPrefs.SetInt("Open", _canOpen);
        PlayerPrefs.SetString("DailyReward",today);
        UIManager.uiManager.mainMenu.SetActive(true);
        UIManager.uiManager.dailyReward.SetActive(false);
    }

    private void ClaimReward(int day)
    {
        // earnGolds is read at _day - 1, so it needs five entries. The first day-5 claim unlocks
        // character id 20; later day-5 claims pay earnGolds[4].
        if (_day == 5)
        {
            if (PlayerPrefs.GetInt("DailyRewardCount") < 1)
            {
                CharacterManager.characterManager.UnlockCharacterByID(20);
            }
            else
            {
                GoldManager.goldManager.EarnGold(earnGolds[_day - 1]);    
            }
            PlayerPrefs.SetInt("DailyRewardCount",1);
            
        } else
        {
            GoldManager.goldManager.EarnGold(earnGolds[_day - 1]);
        }
    }

    private void SetGrey()
    {
        // After the first day-5 claim, slot 4 is hidden and replaced by the object in slot 5, and
        // the array is then cut to five entries.
        if (PlayerPrefs.GetInt("DailyRewardCount") > 0)
        {
            days[4].SetActive(false);
            days[5].SetActive(true);
            days[4] = days[5];
        }
        
        Array.Resize(ref days, 5);
        // Slots from index _day through 3 get sprites 0 and 1; with _day 2, that is indices 2 and
        // 3.
        for (int i = _day; i < days.Length-1; i++)
        {
            GameObject day = days[i];
            day.transform.GetChild(0).GetComponent<Image>().sprite = sprites[0];
            day.transform.GetChild(1).GetComponent<Image>().sprite = sprites[1];
        }

        if (_day == 5)
        {
            days[4].transform.GetChild(0).GetComponent<Image>().sprite = sprites[2];
            days[4].transform.GetChild(1).GetComponent<Image>().sprite = sprites[3];    
        }
    }
}
