/*
 * Holds tuning values, with built-in defaults that inspector values can override, in one instance
 * that survives scene loads.
 */
using UnityEngine;

public class RemoteManager : MonoBehaviour
{
    public static RemoteManager remoteManager;

    public bool fingerUpMove = true;
    public float throwAngle = 15;
    public float playerAssist = 5;
    public float aimAssistanceOneChance = 60;
    public int characterCount = 5;
    public float aimAssistanceChance = 50;
    public float endGameGoldFactor = 1;
    public int rewardedMultiplierForGold = 3;
    public int minSecondsBetweenInterstitials = 30;
    public bool isFlag = true;
    public bool isDailyReward = true;
    public bool bannerActive = true;
    public float endGameXpFactor = 1;
    public string continueButtonTextString = "Continue";
    public int firstCharacter = 0;

    private void Awake()
    {
        // The first instance becomes remoteManager and persists across scenes. Any later copy,
        // such as one in a reloaded scene, destroys itself, so the values stay those of the first.
        if (remoteManager == null)
        {
            remoteManager = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
