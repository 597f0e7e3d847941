/*
 * Holds the rewarded-ad buttons and sets them all interactable or not together, starting from
 * whether a rewarded video is available at Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonManager : MonoBehaviour
{

    public static ButtonManager buttonManager;

    public List<Button> rewardedButton = new List<Button>();

    void Awake()
    {
        buttonManager = this;
    }

    void Start()
    {
        ButtonInteractable(RollicGames.Advertisements.RLAdvertisementManager.Instance.isRewardedVideoAvailable());
    }

    public void ButtonInteractable(bool active)
    {
        for (int i = 0; i < rewardedButton.Count; i++)
        {
            rewardedButton[i].interactable = active;
        }
    }
}
