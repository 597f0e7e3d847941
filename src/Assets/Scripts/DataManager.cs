/*
 * Persists the character roster to PlayerPrefs as JSON under "CharacterData" and rebuilds
 * CharacterManager's list from it. Save records each character's id, unlock state, unlock type,
 * costs and level requirement. Load replaces the whole list, putting unlocked characters first,
 * sorted by id, and then locked ones in saved order. LoadWithoutLosingData only copies unlock
 * state and rewarded cost onto matching entries of the existing list. Both loads resolve saved ids
 * through SetListIndexFromID against the current list, so that list must already be filled when
 * they run.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Restores the preview character from the id saved under "CurrentSkin", converting it to a
    /// list position first. It then picks the last playable character whether or not that key
    /// exists.
    /// </summary>
    void Start()
    {
        if (PlayerPrefs.HasKey("CurrentSkin"))
        {
            CharacterManager.characterManager.listIndex = CharacterManager.characterManager.SetListIndexFromID(PlayerPrefs.GetInt("CurrentSkin"));
            CharacterManager.characterManager.SetCharacter(CharacterManager.characterManager.previewCharacter, CharacterManager.characterManager.characterList[CharacterManager.characterManager.listIndex]);
        }

        CharacterManager.characterManager.SetLastPlayableCharacter();
    }



    //Bütün verileri kaydettiğimiz bölüm

    public static void Save()
    {
        CharacterProgressData dataToKeep = new CharacterProgressData();

        for (int i = 0; i < CharacterManager.characterManager.characterList.Count; i++)
        {
            CharacterData characterToKeep = new CharacterData();
            characterToKeep.id = CharacterManager.characterManager.characterList[i].id;
            characterToKeep.unlocked = CharacterManager.characterManager.characterList[i].unlocked;
            characterToKeep.unlockType = CharacterManager.characterManager.characterList[i].unlockType;
            characterToKeep.goldCost = CharacterManager.characterManager.characterList[i].goldCost;
            // The live rewardedCost is stored under the field remainingRewardedCost; the Character
            // constructor used by the loads reads it back from there.
            characterToKeep.remainingRewardedCost = CharacterManager.characterManager.characterList[i].rewardedCost;
            characterToKeep.neededLevel = CharacterManager.characterManager.characterList[i].neededLevel;

            dataToKeep.characterDatas.Add(characterToKeep);
        }

        // The second argument turns on pretty-printing, which makes the stored string larger but
        // readable.
        string characterListJson = JsonUtility.ToJson(dataToKeep, true);

        PlayerPrefs.SetString("CharacterData", characterListJson);
    }

    /// <summary>
    /// Stores a caller-built JSON string unchanged under the same key, bypassing the snapshot built
    /// above.
    /// </summary>
    public static void Save(string characterListJson)
    {
        PlayerPrefs.SetString("CharacterData", characterListJson);
    }


    //Bütün verileri yüklediğimiz bölüm
    public static void Load()
    {
        CharacterProgressData loadedData = JsonUtility.FromJson<CharacterProgressData>(PlayerPrefs.GetString("CharacterData"));

        List<Character> sortedFalseList = new List<Character>();
        List<Character> sortedTrueList = new List<Character>();

        for (int i = 0; i < loadedData.characterDatas.Count; i++)
        {
            if (loadedData.characterDatas[i].unlocked)
            {
                int id = loadedData.characterDatas[i].id;
                int listIndex = CharacterManager.characterManager.SetListIndexFromID(id);
                // Each rebuilt entry combines the saved progress with the current list entry of
                // the same id, found by SetListIndexFromID. This must happen before the list is
                // cleared further down.
                Character copyCharacter = new Character(loadedData.characterDatas[i], CharacterManager.characterManager.characterList[listIndex]);
                sortedTrueList.Add(copyCharacter);
            }
            else
            {
                int id = loadedData.characterDatas[i].id;
                int listIndex = CharacterManager.characterManager.SetListIndexFromID(id);
                Character copyCharacter = new Character(loadedData.characterDatas[i], CharacterManager.characterManager.characterList[listIndex]);
                sortedFalseList.Add(copyCharacter);
            }
        }

        // Only unlocked characters are sorted by id, e.g. saved ids 5, 2, 7 become 2, 5, 7. Locked
        // ones keep their saved order.
        sortedTrueList.Sort(delegate (Character p1, Character p2) { return p1.id.CompareTo(p2.id); });


        // Clearing is safe only now, because every lookup into the current list has already been
        // done above.
        CharacterManager.characterManager.characterList.Clear();


        // Unlocked entries are added before locked ones, so list positions change relative to the
        // saved order.
        foreach (Character c in sortedTrueList)
        {
            c.unlocked = true;
            CharacterManager.characterManager.characterList.Add(new Character(c));
        }

        foreach (Character c in sortedFalseList)
        {
            CharacterManager.characterManager.characterList.Add(new Character(c));
        }

        sortedTrueList.Clear();
        sortedFalseList.Clear();
    }

    /// <summary>
    /// Only unlocked saved entries are applied, so a character unlocked in memory but locked in the
    /// save stays unlocked. Characters missing from the save keep their current values.
    /// </summary>
    public static void LoadWithoutLosingData()
    {
        CharacterProgressData loadedData = JsonUtility.FromJson<CharacterProgressData>(PlayerPrefs.GetString("CharacterData"));

        List<Character> sortedTrueList = new List<Character>();

        for (int i = 0; i < loadedData.characterDatas.Count; i++)
        {
            if (loadedData.characterDatas[i].unlocked)
            {
                int id = loadedData.characterDatas[i].id;
                int listIndex = CharacterManager.characterManager.SetListIndexFromID(id);
                Character copyCharacter = new Character(loadedData.characterDatas[i], CharacterManager.characterManager.characterList[listIndex]);
                sortedTrueList.Add(copyCharacter);
            }
        }

        sortedTrueList.Sort(delegate (Character p1, Character p2) { return p1.id.CompareTo(p2.id); });

        // Matches by id across the whole live list for each saved entry. If ids are duplicated,
        // every match is updated.
        for (int i = 0; i < sortedTrueList.Count; i++)
        {
            foreach (Character c in CharacterManager.characterManager.characterList)
            {
                if (c.id == sortedTrueList[i].id)
                {
                    c.unlocked = sortedTrueList[i].unlocked;
                    c.rewardedCost = sortedTrueList[i].rewardedCost;
                }
            }
        }

        sortedTrueList.Clear();
    }
}


/// <summary>
/// Marked serializable so JsonUtility writes its public fields as one JSON object per character.
/// </summary>
[System.Serializable]
public class CharacterData
{
    public int id;
    public bool unlocked;
    public CharacterManager.UnlockType unlockType;
    public int goldCost;
    public int remainingRewardedCost;
    public int neededLevel;
}

/// <summary>
/// Root object of the stored JSON; its characterDatas list becomes the JSON array.
/// </summary>
public class CharacterProgressData
{
    public List<CharacterData> characterDatas = new List<CharacterData>();
}
