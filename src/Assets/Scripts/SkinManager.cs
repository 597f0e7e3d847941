/*
 * Holds every character's skins (texture, unlock rule, costs, unlocked flag) and the chosen skin
 * index per character, and saves both as two JSON strings in PlayerPrefs. ChooseSkin either equips
 * an unlocked skin or opens the unlock popup, which shows the skin's rule and the player's
 * progress. From that popup the skin can be bought with gold, or tried for one game after a
 * rewarded video. CheckSkinUnlock and CheckSkinUnlockByTournament unlock any skin whose stat
 * threshold is reached and flag it as a new store item. skins and chosenSkins are indexed by
 * character ID, and SkinPanel is refreshed after unlocks and selections.
 */
using DG.Tweening;
using RollicGames.Advertisements;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkinManager : MonoBehaviour
{
    public static SkinManager skinManager;

    /// <summary>
    /// Outer list is one entry per character, looked up by character ID; an inner position is a
    /// skin index. CheckSkinUnlockByTournament indexes by characterID and skin.id instead, so those
    /// IDs are expected to equal the positions.
    /// </summary>
    public List<CharacterSkins> skins;

    /// <summary>
    /// chosenSkins[id] is the equipped skin index for the character with that ID. Load pads the
    /// list with 0 up to skins.Count.
    /// </summary>
    public List<int> chosenSkins;

    /// <summary>
    /// Set by ChooseSkin and read by ActivateSkin, UnlockSkinWithGold and UnlockSkin's panel
    /// refresh. UnlockSkin updates the skin index but not the character index.
    /// </summary>
    [HideInInspector] public int chosenCharacterIndex;
    [HideInInspector] public int chosenSkinIndex;

    public GameObject skinUnlockMenu;
    public GameObject skinUnlockMenuBackground;

    public Text statProgressText;
    public Text unlockCharacterText;
    public Text playText;

    public GameObject outsideLockImage;
    public GameObject insideLockImage;

    private void Awake()
    {
        skinManager = this;
    }

    void Start()
    {
        // The key moves through three states. Absent means first run, so the Inspector data is
        // saved. A value of 1 triggers a one-time LoadWithoutLosingData and moves the key to 2. A
        // value of 2 means a plain Load. The one-time path copies only entries present in both the
        // stored and current lists, while Load expects the stored lists to fit the current ones.
        if (!PlayerPrefs.HasKey("SkinInitialization"))
        {
            PlayerPrefs.SetInt("SkinInitialization", 1);
            Save();
        }
        else
        {
            if (PlayerPrefs.GetInt("SkinInitialization") == 1)
            {
                PlayerPrefs.SetInt("SkinInitialization", 2);
                LoadWithoutLosingData();
            }
            else
            {
                Load();
            }
        }
    }

    public void ActivateSkin()
    {
        // Copies the selected skin's texture onto lastPlayableCharacter, using
        // chosenCharacterIndex and chosenSkinIndex.
        CharacterManager.characterManager.lastPlayableCharacter.texture = skins[chosenCharacterIndex].skins[chosenSkinIndex].texture;
    }

    public void UnlockSkin(int characterIndex, int skinIndex)
    {
        AnalyticsManager.UnlockSkin(characterIndex, skinIndex);

        // chosenSkinIndex must be set before ActivateSkin, which reads it to choose the texture.
        skins[characterIndex].skins[skinIndex].unlocked = true;
        chosenSkinIndex = skinIndex;
        ActivateSkin();
        chosenSkins[characterIndex] = skinIndex;

        Save();

        TurnSkinUnlockMenuOff();

        // The check skips the refresh when no SkinPanel has awakened yet.
        if (SkinPanel.skinPanel)
        {
            SkinPanel.skinPanel.ChooseSkin(chosenCharacterIndex, chosenSkinIndex);

            SkinPanel.skinPanel.SetLockImage(chosenCharacterIndex, chosenSkinIndex);
        }
    }

    /// <summary>
    /// Unlocks without equipping, so the chosen skin and textures stay as they are. The popup is
    /// still closed, which also resets the preview model.
    /// </summary>
    public void UnlockSkinWithoutActivating(int characterIndex, int skinIndex)
    {
        AnalyticsManager.UnlockSkin(characterIndex, skinIndex);

        skins[characterIndex].skins[skinIndex].unlocked = true;

        Save();

        TurnSkinUnlockMenuOff();
    }

    /// <summary>
    /// index is a skin position for the current character, whose ID becomes chosenCharacterIndex.
    /// </summary>
    public void ChooseSkin(int index)
    {
        chosenCharacterIndex = CharacterManager.characterManager.currentCharacter.id;
        chosenSkinIndex = index;

        if (skins[chosenCharacterIndex].skins[chosenSkinIndex].unlocked == false)
        {
            AnalyticsManager.LockSelectSkin(chosenCharacterIndex, chosenSkinIndex);

            TurnSkinUnlockMenuOn();

            Skin skin = skins[chosenCharacterIndex].skins[chosenSkinIndex];

            // Default popup layout: progress text on, both helper texts off, outside lock shown.
            // Each case below adjusts it, and unlock types without a case keep this layout.
            unlockCharacterText.gameObject.SetActive(false);
            playText.gameObject.SetActive(false);
            statProgressText.gameObject.SetActive(true);

            outsideLockImage.gameObject.SetActive(true);
            insideLockImage.gameObject.SetActive(false);

            switch (skin.skinUnlockType)
            {
                case SkinUnlockType.unlockCharacter:
                    unlockCharacterText.gameObject.SetActive(true);
                    statProgressText.gameObject.SetActive(false);
                    break;
                case SkinUnlockType.cGamesPlayed:
                    playText.gameObject.SetActive(true);
                    // Example: with skinUnlockNeededAmount 10 and gamesPlayed 3, the texts read
                    // "Play 10 games with this character to unlock" and "3/10".
                    playText.text = "Play " + skin.skinUnlockNeededAmount + " games with this character to unlock";
                    statProgressText.text = StatsManager.statsManager.characterStats[chosenCharacterIndex].gamesPlayed + "/" + skin.skinUnlockNeededAmount;
                    break;
                case SkinUnlockType.cGamesWon:
                    playText.gameObject.SetActive(true);
                    playText.text = "Win " + skin.skinUnlockNeededAmount + " games with this character to unlock";
                    statProgressText.text = StatsManager.statsManager.characterStats[chosenCharacterIndex].gamesWon + "/" + skin.skinUnlockNeededAmount;
                    break;
                case SkinUnlockType.cHitCount:
                    playText.gameObject.SetActive(true);
                    playText.text = "Hit " + skin.skinUnlockNeededAmount + " characters with this character to unlock";
                    statProgressText.text = StatsManager.statsManager.characterStats[chosenCharacterIndex].hitCount + "/" + skin.skinUnlockNeededAmount;
                    break;
                case SkinUnlockType.cKillCount:
                    playText.gameObject.SetActive(true);
                    playText.text = "Kill " + skin.skinUnlockNeededAmount + " characters with this character to unlock";
                    statProgressText.text = StatsManager.statsManager.characterStats[chosenCharacterIndex].killCount + "/" + skin.skinUnlockNeededAmount;
                    break;
                case SkinUnlockType.cDodgeCount:
                    playText.gameObject.SetActive(true);
                    playText.text = "Dodge " + skin.skinUnlockNeededAmount + " times with this character to unlock";
                    statProgressText.text = StatsManager.statsManager.characterStats[chosenCharacterIndex].dodgeCount + "/" + skin.skinUnlockNeededAmount;
                    break;
                case SkinUnlockType.cThrowCount:
                    playText.gameObject.SetActive(true);
                    playText.text = "Throw ball " + skin.skinUnlockNeededAmount + " times with this character to unlock";
                    statProgressText.text = StatsManager.statsManager.characterStats[chosenCharacterIndex].throwCount + "/" + skin.skinUnlockNeededAmount;
                    break;
                // Progress here is the player-wide tournament count, not a per-character stat.
                case SkinUnlockType.pWinTournament:
                    playText.gameObject.SetActive(true);
                    playText.text = "Win " + skin.skinUnlockNeededAmount + " tournaments to unlock";
                    statProgressText.text = StatsManager.statsManager.playerStats.tournamentsWon + "/" + skin.skinUnlockNeededAmount;
                    break;
                // Secret skins show no rule or progress, only the inside lock image.
                case SkinUnlockType.secretSkin:
                    playText.gameObject.SetActive(false);
                    statProgressText.gameObject.SetActive(false);

                    outsideLockImage.gameObject.SetActive(false);
                    insideLockImage.gameObject.SetActive(true);
                    break;
            }
        }
        else
        {
            // Unlocked skin: close the popup, equip it, highlight it in the panel and save.
            AnalyticsManager.SelectSkin(chosenCharacterIndex, chosenSkinIndex);

            TurnSkinUnlockMenuOff();

            chosenSkins[chosenCharacterIndex] = chosenSkinIndex;

            SkinPanel.skinPanel.ChooseSkin(chosenCharacterIndex, chosenSkinIndex);

            Save();
        }

        // Runs in both branches, so a locked skin is still shown on the preview model while the
        // popup is open.
        CharacterManager.characterManager.previewCharacter.transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().material.mainTexture
            = skins[chosenCharacterIndex].skins[chosenSkinIndex].texture;
    }

    public void UnlockSkinWithGold()
    {
        // The balance is read straight from the "Gold" PlayerPrefs key, and an equal balance is
        // enough. Example: cost 500 with 500 gold passes, and EarnGold(-500) spends it.
        if(PlayerPrefs.GetInt("Gold") >= skins[chosenCharacterIndex].skins[chosenSkinIndex].goldCost)
        {
            GoldManager.goldManager.EarnGold(-skins[chosenCharacterIndex].skins[chosenSkinIndex].goldCost);
            UnlockSkin(chosenCharacterIndex, chosenSkinIndex);
        }
    }

    public void TrySkinWithRewarded()
    {
        // With no video available, nothing happens.
        if (RLAdvertisementManager.Instance.isRewardedVideoAvailable())
        {
            AdsManager.adsManager.rewardedSource = AdsManager.RewardedSource.trySkin;

            RLAdvertisementManager.Instance.showRewardedVideo();
        }
    }

    /// <summary>
    /// The reward only starts a trial game; the skin's unlocked flag is not touched.
    /// </summary>
    public void RewardedSuccessful()
    {
        TrySkin();
    }

    public void TrySkin()
    {
        // Closes both menus, starts the game and then applies the selected skin to
        // lastPlayableCharacter.
        TurnSkinUnlockMenuOff();
        UIManager.uiManager.TurnStoreMenuOffInstantly();

        GameManager.gameManager.StartGame();
        ActivateSkin();
    }

    #region Save Load
    public void Save()
    {
        // Only flags and numbers are stored; textures stay in the Inspector data.
        SkinProgressData skinProgressData = new SkinProgressData();

        List<CharacterSkinData> characterSkins = new List<CharacterSkinData>();

        for (int i = 0; i < skins.Count; i++)
        {
            characterSkins.Add(new CharacterSkinData(skins[i]));
        }

        skinProgressData.characterSkins = characterSkins;

        string jsonData = JsonUtility.ToJson(skinProgressData, true);

        PlayerPrefs.SetString("SkinData", jsonData);

        //SERIALIZE CHOSEN SKINS

        ChosenSkinsData chosenSkinsData = new ChosenSkinsData();

        // The chosen indices are copied into a wrapper because JsonUtility cannot write a bare
        // list.
        for (int i = 0; i < chosenSkins.Count; i++)
        {
            chosenSkinsData.chosenSkins.Add(chosenSkins[i]);
        }

        jsonData = JsonUtility.ToJson(chosenSkinsData, true);

        PlayerPrefs.SetString("ChosenSkins", jsonData);
    }

    public void Load()
    {
        //DESERIALIZE SAVED DATA

        string jsonData = PlayerPrefs.GetString("SkinData");

        // Copies by position, so each stored list must be no longer than its current counterpart.
        // Unlock amounts and costs also come from storage, so saved values override the Inspector
        // values for these fields.
        SkinProgressData skinProgressData = JsonUtility.FromJson<SkinProgressData>(jsonData);

        for (int i = 0; i < skinProgressData.characterSkins.Count; i++)
        {
            for (int j = 0; j < skinProgressData.characterSkins[i].skins.Count; j++)
            {
                skins[i].skins[j].unlocked = skinProgressData.characterSkins[i].skins[j].unlocked;

                skins[i].skins[j].skinUnlockNeededAmount = skinProgressData.characterSkins[i].skins[j].skinUnlockNeededAmount;
                skins[i].skins[j].goldCost = skinProgressData.characterSkins[i].skins[j].goldCost;
                skins[i].skins[j].rewardedCost = skinProgressData.characterSkins[i].skins[j].rewardedCost;
            }
        }

        // Rebuilt from storage rather than merged.
        chosenSkins.Clear();

        //DESERIALIZE CHOSEN SKINS

        jsonData = PlayerPrefs.GetString("ChosenSkins");

        ChosenSkinsData chosenSkinsData = JsonUtility.FromJson<ChosenSkinsData>(jsonData);

        for (int i = 0; i < chosenSkinsData.chosenSkins.Count; i++)
        {
            chosenSkins.Add(chosenSkinsData.chosenSkins[i]);
        }

        // Example: 5 stored entries with 7 characters appends two zeros, giving the new characters
        // their first skin.
        while (chosenSkins.Count < skins.Count)
        {
            chosenSkins.Add(0);
        }
    }

    public void LoadWithoutLosingData()
    {
        //DESERIALIZE SAVED DATA

        string jsonData = PlayerPrefs.GetString("SkinData");

        SkinProgressData skinProgressData = JsonUtility.FromJson<SkinProgressData>(jsonData);

        // Walks the current lists and copies only positions that also exist in the stored data, so
        // skins added since the save keep their Inspector values.
        for (int i = 0; i < skins.Count; i++)
        {
            for (int j = 0; j < skins[i].skins.Count; j++)
            {
                if (i < skinProgressData.characterSkins.Count && j < skinProgressData.characterSkins[i].skins.Count)
                {
                    skins[i].skins[j].unlocked = skinProgressData.characterSkins[i].skins[j].unlocked;

                    skins[i].skins[j].skinUnlockNeededAmount = skinProgressData.characterSkins[i].skins[j].skinUnlockNeededAmount;
                    skins[i].skins[j].goldCost = skinProgressData.characterSkins[i].skins[j].goldCost;
                    skins[i].skins[j].rewardedCost = skinProgressData.characterSkins[i].skins[j].rewardedCost;
                }
            }
        }

        //DESERIALIZE CHOSEN SKINS

        jsonData = PlayerPrefs.GetString("ChosenSkins");

        ChosenSkinsData chosenSkinsData = JsonUtility.FromJson<ChosenSkinsData>(jsonData);

        // Overwrites only existing positions and never resizes chosenSkins; extra stored values
        // are ignored.
        for (int i = 0; i < chosenSkins.Count; i++)
        {
            if (i < chosenSkinsData.chosenSkins.Count)
            {
                chosenSkins[i] = chosenSkinsData.chosenSkins[i];
            }
        }
    }
    #endregion

    #region UI
    public void TurnSkinUnlockMenuOff()
    {
        // Scales the popup to zero over 0.2 s instead of deactivating it, and hides the background
        // at once. It then re-applies the character at listIndex to the preview model, clearing
        // any previewed locked skin.
        skinUnlockMenu.transform.DOScale(new Vector3(0f, 0f, 0f), 0.2f);
        skinUnlockMenuBackground.SetActive(false);

        CharacterManager.characterManager.SetCharacter(CharacterManager.characterManager.previewCharacter,
            CharacterManager.characterManager.characterList[CharacterManager.characterManager.listIndex]);
    }

    /// <summary>
    /// Instant close, without resetting the preview model.
    /// </summary>
    public void TurnSkinUnlockMenuOffUI()
    {
        skinUnlockMenu.transform.DOScale(new Vector3(0f, 0f, 0f), 0f);
        skinUnlockMenuBackground.SetActive(false);
    }

    public void TurnSkinUnlockMenuOn()
    {
        skinUnlockMenu.transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f);
        skinUnlockMenuBackground.SetActive(true);
    }
    #endregion

    #region Achievement
    /// <summary>
    /// Values starting with c are checked against a character's own stats, and pWinTournament
    /// against the player's tournament count. The other p values and secretSkin have no automatic
    /// unlock in this class.
    /// </summary>
    public enum SkinUnlockType
    {
        unlockCharacter,
        cGamesPlayed, cGamesWon, cHitCount, cKillCount, cDodgeCount, cThrowCount,
        pGamesPlayed, pGamesWon, pHitCount, pKillCount, pDodgeCount, pThrowCount,
        pWinTournament,
        secretSkin
    };

    /// <summary>
    /// Scans one character's skins; characterStats.id is used both as the skins index and as the
    /// owner of the stats. pWinTournament is checked here too, against the global count.
    /// </summary>
    public void CheckSkinUnlock(CharacterStats characterStats)
    {
        for (int i = 0; i < skins[characterStats.id].skins.Count; i++) //CHARACTER SKINS
        {
            Skin skin = skins[characterStats.id].skins[i];

            if (skin.unlocked == false)
            {
                switch (skin.skinUnlockType)
                {
                    case SkinUnlockType.cGamesPlayed:
                        if (characterStats.gamesPlayed >= skin.skinUnlockNeededAmount)
                        {
                            // Unlocks without equipping, then flags the skin as new in the store.
                            UnlockSkinWithoutActivating(characterStats.id, i);
                            StoreManager.storeManager.NewItem(StoreManager.NewItemType.Skin, characterStats.id, i);
                        }
                        break;
                    case SkinUnlockType.cGamesWon:
                        if (characterStats.gamesWon >= skin.skinUnlockNeededAmount)
                        {
                            UnlockSkinWithoutActivating(characterStats.id, i);
                            StoreManager.storeManager.NewItem(StoreManager.NewItemType.Skin, characterStats.id, i);
                        }
                        break;
                    case SkinUnlockType.cHitCount:
                        if (characterStats.hitCount >= skin.skinUnlockNeededAmount)
                        {
                            UnlockSkinWithoutActivating(characterStats.id, i);
                            StoreManager.storeManager.NewItem(StoreManager.NewItemType.Skin, characterStats.id, i);
                        }
                        break;
                    case SkinUnlockType.cKillCount:
                        if (characterStats.killCount >= skin.skinUnlockNeededAmount)
                        {
                            UnlockSkinWithoutActivating(characterStats.id, i);
                            StoreManager.storeManager.NewItem(StoreManager.NewItemType.Skin, characterStats.id, i);
                        }
                        break;
                    case SkinUnlockType.cDodgeCount:
                        if (characterStats.dodgeCount >= skin.skinUnlockNeededAmount)
                        {
                            UnlockSkinWithoutActivating(characterStats.id, i);
                            StoreManager.storeManager.NewItem(StoreManager.NewItemType.Skin, characterStats.id, i);
                        }
                        break;
                    case SkinUnlockType.cThrowCount:
                        if (characterStats.throwCount >= skin.skinUnlockNeededAmount)
                        {
                            UnlockSkinWithoutActivating(characterStats.id, i);
                            StoreManager.storeManager.NewItem(StoreManager.NewItemType.Skin, characterStats.id, i);
                        }
                        break;
                    case SkinUnlockType.pWinTournament:
                        if (StatsManager.statsManager.playerStats.tournamentsWon >= skin.skinUnlockNeededAmount)
                        {
                            UnlockSkinWithoutActivating(characterStats.id, i);
                            StoreManager.storeManager.NewItem(StoreManager.NewItemType.Skin, characterStats.id, i);
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Scans every character's skins, but only for pWinTournament skins, using the passed-in
    /// playerStats.
    /// </summary>
    public void CheckSkinUnlockByTournament(PlayerStats playerStats)
    {
        foreach (CharacterSkins characterSkins in skins) //CHARACTER SKINS
        {
            foreach (Skin skin in characterSkins.skins) //SKINS
            {
                if (skin.unlocked == false)
                {
                    if (skin.skinUnlockType == SkinUnlockType.pWinTournament)
                    {
                        if (playerStats.tournamentsWon >= skin.skinUnlockNeededAmount)
                        {
                            UnlockSkinWithoutActivating(characterSkins.characterID, skin.id);
                            StoreManager.storeManager.NewItem(StoreManager.NewItemType.Skin, characterSkins.characterID, skin.id);
                        }
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Flips every skin's flag and then saves once.
    /// </summary>
    public void UnlockAllSkins()
    {
        foreach (CharacterSkins characterSkins in skins) //CHARACTER SKINS
        {
            foreach (Skin skin in characterSkins.skins) //SKINS
            {
                skin.unlocked = true;
            }
        }

        Save();
    }
}

/// <summary>
/// Serializable wrapper that lets JsonUtility write the per-character list.
/// </summary>
[System.Serializable]
public class SkinProgressData
{
    public List<CharacterSkinData> characterSkins = new List<CharacterSkinData>();
}

/// <summary>
/// Runtime skin list for one character, holding textures.
/// </summary>
[System.Serializable]
public class CharacterSkins
{
    public int characterID;
    public List<Skin> skins = new List<Skin>();
}

[System.Serializable]
public class CharacterSkinData
{
    public int characterID;
    public List<SkinData> skins = new List<SkinData>();

    public CharacterSkinData(CharacterSkins characterSkins)
    {
        characterID = characterSkins.characterID;

        foreach (Skin skin in characterSkins.skins)
        {
            skins.Add(new SkinData(skin));
        }
    }
}

/// <summary>
/// One skin as edited in the Inspector. id is used as a list index in CheckSkinUnlockByTournament.
/// </summary>
[System.Serializable]
public class Skin
{
    public int id;
    public bool unlocked;
    public Texture texture;
    public SkinManager.SkinUnlockType skinUnlockType;
    public int skinUnlockNeededAmount;

    public int goldCost;
    public int rewardedCost;
}

/// <summary>
/// Saved form of Skin without the texture; Load reads only the flag, amount and cost fields back.
/// </summary>
[System.Serializable]
public class SkinData
{
    public int id;
    public bool unlocked;
    public SkinManager.SkinUnlockType skinUnlockType;
    public int skinUnlockNeededAmount;

    public int goldCost;
    public int rewardedCost;

    public SkinData(Skin skin)
    {
        id = skin.id;
        unlocked = skin.unlocked;
        skinUnlockNeededAmount = skin.skinUnlockNeededAmount;
        goldCost = skin.goldCost;
        rewardedCost = skin.rewardedCost;
    }
}

/// <summary>
/// Wrapper for the chosenSkins list, written under the "ChosenSkins" key.
/// </summary>
public class ChosenSkinsData
{
    public List<int> chosenSkins = new List<int>();
}
