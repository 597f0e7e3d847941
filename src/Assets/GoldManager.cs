/*
 * Keeps the player's gold total in a static singleton, loading it from the PlayerPrefs key "Gold"
 * on Awake. Each EarnGold call reports the amount to analytics, adds it, saves the new total and
 * refreshes the label. In debug builds the Q key grants 5000 through that same path.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldManager : MonoBehaviour
{
    public static GoldManager goldManager;

    public int goldAmount;
    public Text goldAmountText;

    void Awake()
    {
        goldManager = this;

        if (PlayerPrefs.HasKey("Gold"))
        {
            goldAmount = PlayerPrefs.GetInt("Gold");
            goldAmountText.text = goldAmount.ToString();
        }
        else
        {
            // With no saved key the total keeps its Inspector value and the label is left
            // unchanged; only the stored key is created, at 0.
            PlayerPrefs.SetInt("Gold", 0);
        }
    }

    private void Update()
    {
        if(Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Q))
        {
            EarnGold(5000);
        }
    }

    public void EarnGold(int amount)
    {
        AnalyticsManager.EarnGoldEvent(amount);
        goldAmount += amount;
        PlayerPrefs.SetInt("Gold", goldAmount);
        goldAmountText.text = goldAmount.ToString();
    }
}
