/*
 * Keeps lifetime totals for the player and per-character totals, stored as JSON in PlayerPrefs
 * under "PlayerStats" and "CharacterStats". Awake publishes the instance through a static field,
 * and Start treats the "StatInitialization" key as a three-state flag: when it is absent the
 * inspector defaults are written out, when it is 1 saved values are merged into the inspector
 * list, and when it is 2 a full Load replaces everything. CollectData adds one finished match to
 * both the global totals and the current character's totals, saves, then hands the character's
 * totals to SkinManager; WonTournament does the same for tournament wins.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatsManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; TournamentManager reads playerStats through it, so it is null until this
    /// Awake has run.
    /// </summary>
    public static StatsManager statsManager;

    public PlayerStats playerStats;
    /// <summary>
    /// CollectData indexes this list with the character's id, so an entry's position, not its id
    /// field, is what ties it to a character.
    /// </summary>
    public List<CharacterStats> characterStats = new List<CharacterStats>();

    private void Awake()
    {
        statsManager = this;
    }

    private void Start()
    {
        //BU STATS INITIALIZATION 1 OLDUĞU SÜRE BOYUNCA OYUNCU HİÇ ÖLDÜRÜB DAHA SONRA STATS OLUŞTURMADıYSA VE
        //MANAGERLAR ILK DEFA VERI CAGIRACAKSA ÇALIŞIYOR. BU BLOK ILK DEFAYA EXE OLUŞTURUYOR
        if (!PlayerPrefs.HasKey("StatInitialization"))
        {
            // Set before Save so the next launch takes the merge branch below.
            PlayerPrefs.SetInt("StatInitialization", 1);
            Save();
        }
        //BU BLOK INITIALIZATION 1 OLAN ILK DEFA EXE TERMINE GIDEN OYUNCU TEKRAR GELDIĞINDE ÇALIŞIYOR
        //INITIALIZATION  1 YERINE 2 OLDUĞU İÇİN ELSE-IF'I TETİKLEMİYOR
        else if (PlayerPrefs.GetInt("StatInitialization") == 1)
        {
            // Once the flag is 2, later launches take the full Load branch; setting it back to 1
            // makes the next launch merge again.
            PlayerPrefs.SetInt("StatInitialization", 2);
            //Yeni character ve playerstat eklediğimizde Load çağrılmadan önce initiaizationi 1 yapmalıyız.
            //Kayıt çektiğimizde adam silinmemesi için burada aşağıdaki fonksiyon çağrılıyor.
            LoadWithoutLosingData();

        }
        //BU BLOK YUKARIDAKILERDEN FARKLI OLARAK İNITIALIZATION 2 OLAN DURUMDA ÇALIŞIYOR VE EN SON KAYDI ÇEKIYOR
        else
        {
            Load();
        }
    }

    public void Save()
    {
        // The copy constructor builds a separate PlayerStats for serialisation; the second
        // argument pretty-prints the JSON.
        string jsonForPlayerStats = JsonUtility.ToJson(new PlayerStats(playerStats), true);
        PlayerPrefs.SetString("PlayerStats", jsonForPlayerStats);
        CharacterStatsData characterStatsData = new CharacterStatsData();
        // The live list goes into a wrapper because JsonUtility serialises fields of an object,
        // not a bare list.
        characterStatsData.characterStats = characterStats;
        string jsonForCharacterStats = JsonUtility.ToJson(characterStatsData, true);
        PlayerPrefs.SetString("CharacterStats", jsonForCharacterStats);
    }

    public void Load()
    {
        // playerStats is replaced with a copy of the deserialised object, so references to the old
        // instance no longer see updates.
        playerStats = new PlayerStats(JsonUtility.FromJson<PlayerStats>(PlayerPrefs.GetString("PlayerStats")));

        string jsonForCharacterStats = PlayerPrefs.GetString("CharacterStats");
        CharacterStatsData characterStatsData = JsonUtility.FromJson<CharacterStatsData>(jsonForCharacterStats);
        // Clearing and refilling makes the list exactly as long as the saved one; entries added in
        // the inspector after the last save are dropped here, unlike in LoadWithoutLosingData.
        characterStats.Clear();
        for (int i = 0; i < characterStatsData.characterStats.Count; i++)
        {
            characterStats.Add(new CharacterStats(characterStatsData.characterStats[i]));
        }
    }


    //Yeni character ve playerstat eklediğimizde Load çağrılmadan önce initiaizationi 1 yapmalıyız.
    //Kayıt çektiğimizde adam silinmemesi için burada aşağıdaki fonksiyon çağrılıyor.
    public void LoadWithoutLosingData()
    {
        playerStats = new PlayerStats(JsonUtility.FromJson<PlayerStats>(PlayerPrefs.GetString("PlayerStats")));

        string jsonForCharacterStats = PlayerPrefs.GetString("CharacterStats");
        CharacterStatsData characterStatsData = JsonUtility.FromJson<CharacterStatsData>(jsonForCharacterStats);

        // The loop runs over the inspector list: saved entry i overwrites slot i, later slots keep
        // inspector values. Example: 5 characters in the inspector and 3 saved, so slots 0 to 2
        // are replaced and 3 to 4 keep their defaults; saved entries past the inspector count are
        // ignored.
        for (int i = 0; i < characterStats.Count; i++)
        {
            if (i < characterStatsData.characterStats.Count)
            {
                characterStats[i] = new CharacterStats(characterStatsData.characterStats[i]);
            }
            else
            {
                break;
            }
        }
    }

    public void CollectData
        (
        int rank,
        int hitCount,
        int killCount,
        int dodgeCount,
        int throwCount
        )
    {

        // The last playable character's id is used directly as the list index.
        int characterIndex = CharacterManager.characterManager.lastPlayableCharacter.id;
        playerStats.gamesPlayed++;
        Debug.Log("characterIndex: " + characterIndex);
        characterStats[characterIndex].gamesPlayed++;

        // Only rank 1 counts as a win; any other rank still counts as a game played.
        if (rank == 1)
        {
            playerStats.gamesWon++;
            characterStats[characterIndex].gamesWon++;
        }
        playerStats.hitCount += hitCount;
        characterStats[characterIndex].hitCount += hitCount;

        playerStats.killCount += killCount;
        characterStats[characterIndex].killCount += killCount;

        // Multi-kills are bucketed by the exact kill total of the match: 2 adds a double, 3 a
        // triple, 4 a quadra, while 0, 1 or 5 and more add none. Example: killCount 3 adds 3 to
        // killCount and 1 to tripleKills.
        switch (killCount)
        {
            case 2:
                playerStats.doubleKills++;
                characterStats[characterIndex].doubleKills++;
                break;
            case 3:
                playerStats.tripleKills++;
                characterStats[characterIndex].tripleKills++;
                break;
            case 4:
                playerStats.quadraKills++;
                characterStats[characterIndex].quadraKills++;
                break;
        }

        playerStats.dodgeCount += dodgeCount;
        characterStats[characterIndex].dodgeCount += dodgeCount;

        playerStats.throwCount += throwCount;
        characterStats[characterIndex].throwCount += throwCount;

        // Saving comes before the skin check, so the stored totals already include this match
        // whatever the check does.
        Save();
        SkinManager.skinManager.CheckSkinUnlock(characterStats[characterIndex]);
    }

    public void WonTournament()
    {
        // Only the player totals have a tournament counter; character entries are left untouched.
        playerStats.tournamentsWon++;
        Save();
        CharacterManager.characterManager.CheckUnlockByTournament();
        SkinManager.skinManager.CheckSkinUnlockByTournament(playerStats);
    }
}

/// <summary>
/// Same counters as CharacterStats without an id, plus tournamentsWon; the copy constructor copies
/// every field.
/// </summary>
[System.Serializable]
public class PlayerStats
{
    public int gamesPlayed;
    public int gamesWon;

    public int hitCount;
    public int killCount;
    public int dodgeCount;
    public int throwCount;

    public int tournamentsWon;

    public int doubleKills;
    public int tripleKills;
    public int quadraKills;

    public PlayerStats(PlayerStats playerStats)
    {
        gamesPlayed = playerStats.gamesPlayed;
        gamesWon = playerStats.gamesWon;
        hitCount = playerStats.hitCount;
        killCount = playerStats.killCount;
        dodgeCount = playerStats.dodgeCount;
        throwCount = playerStats.throwCount;
        tournamentsWon = playerStats.tournamentsWon;
        doubleKills = playerStats.doubleKills;
        tripleKills = playerStats.tripleKills;
        quadraKills = playerStats.quadraKills;
    }
}

/// <summary>
/// Per-character counterpart of PlayerStats; id is copied with the counters, and an instance is
/// what SkinManager.CheckSkinUnlock receives.
/// </summary>
[System.Serializable]
public class CharacterStats
{
    public int id;
    public int gamesPlayed;
    public int gamesWon;

    public int hitCount;
    public int killCount;
    public int dodgeCount;
    public int throwCount;

    public int doubleKills;
    public int tripleKills;
    public int quadraKills;

    public CharacterStats(CharacterStats characterStats)
    {
        id = characterStats.id;
        gamesPlayed = characterStats.gamesPlayed;
        gamesWon = characterStats.gamesWon;
        hitCount = characterStats.hitCount;
        killCount = characterStats.killCount;
        dodgeCount = characterStats.dodgeCount;
        throwCount = characterStats.throwCount;
        doubleKills = characterStats.doubleKills;
        tripleKills = characterStats.tripleKills;
        quadraKills = characterStats.quadraKills;
    }
}

/// <summary>
/// Wrapper that lets JsonUtility read and write the character list as a field.
/// </summary>
[System.Serializable]
public class CharacterStatsData
{
    public List<CharacterStats> characterStats = new List<CharacterStats>();
}
