/*
 * Keeps level and experience in PlayerPrefs, seeded to level 1 with 0 exp on first run. GainExp
 * spends stored plus new exp on level-ups.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager levelManager;

    public int baseExp;

    private void Awake()
    {
        levelManager = this;

        if (!PlayerPrefs.HasKey("Level"))
        {
            PlayerPrefs.SetInt("Level", 1);
            PlayerPrefs.SetInt("Exp", 0);
        }
    }

    public void GainExp(int exp)
    {
        int level = PlayerPrefs.GetInt("Level");
        exp += PlayerPrefs.GetInt("Exp");

        // Each level costs level × baseExp. For example, with baseExp 100, level 2 and 250 in
        // total, 200 is paid to reach level 3 with 50, then the loop stops since 50 < 300. The
        // baseExp > 0 test keeps a zero cost from looping forever.
        while (baseExp > 0 && exp >= level * baseExp)
        {
            exp -= level * baseExp;
            level++;
            PlayerPrefs.SetInt("Level", level);
            PlayerPrefs.SetInt("Exp", exp);

            AnalyticsManager.LevelUp(level);
            CharacterManager.characterManager.CheckUnlockByLevel();
            BallManager.ballManager.CheckUnlockByLevel();
            DanceManager.danceManager.CheckUnlockByLevel();
        }

        PlayerPrefs.SetInt("Exp", exp);
    }

    public void IncreaseLevel(int exp)
    {
        GainExp(exp);
    }
}
