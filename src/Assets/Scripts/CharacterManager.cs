/*
 * Manages which character is browsed, shown, played and unlocked. Awake publishes a static
 * instance and loads saved progress through DataManager, and a PlayerPrefs flag picks a first-run
 * path, a one-time migration path or a normal load. NextCharacter and PreviousCharacter step a
 * wrapping listIndex and call SetCharacter. SetCharacter makes characterList[listIndex] current,
 * applies its mesh and chosen skin to the preview model, and shows the lock overlay for its unlock
 * type. Purchases go through UnlockButton or WatchedRewarded, and the level, tournament and win
 * checks unlock matching characters. Most unlock paths save and also unlock skin 0 through
 * SkinManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CharacterManager : MonoBehaviour
{
    /// <summary>
    /// Static instance set in Awake; DailyRewardManager and DanceManager reach this component
    /// through it, so a scene should hold only one.
    /// </summary>
    public static CharacterManager characterManager;

    /// <summary>
    /// Preview model; its child at index 1 must carry the SkinnedMeshRenderer whose mesh, texture
    /// and lock threshold SetCharacter changes.
    /// </summary>
    public GameObject previewCharacter;

    public List<Character> characterList;

    /// <summary>
    /// Character being browsed or acted on, which may be locked. lastPlayableCharacter follows it
    /// only when it is unlocked, except in TryCharacter, which assigns it directly for a trial.
    /// </summary>
    public Character currentCharacter;
    public Character lastPlayableCharacter;

    /// <summary>
    /// Position in characterList of the browsed character; it also keys tryCharacter and the
    /// SkinPanel calls.
    /// </summary>
    public int listIndex;
    /// <summary>
    /// Index into characterList, read only on the first launch to pick the starting character.
    /// </summary>
    public int firstCharacter;

    /// <summary>
    /// Indices into characterList (not character ids) for which a rewarded video granted a trial.
    /// Because the list is static it is shared beyond this instance, and Awake never clears it.
    /// </summary>
    public static List<int> tryCharacter = new List<int>();

    /// <summary>
    /// One lock overlay per unlock type, with lockedSecretImage serving byWin. TurnLockedImagesOff
    /// hides them all, and TurnLockedImageOn shows at most the one matching currentCharacter.
    /// </summary>
    public Image lockedGoldImage;
    public Image lockedAdsImage;
    public Image lockedLevelImage;
    public Image lockedDailyImage;
    public Image lockedTournamentImage;
    public Image lockedSecretImage;

    public Text goldAmountText;
    public Text adsAmountText;
    public Text neededLevelText;

    public GameObject characterUnlockedNotification;
    /// <summary>
    /// Indexed by the level-based imageIndex in CharacterUnlockedNotification (0 to 5), so it needs
    /// at least six sprites.
    /// </summary>
    public List<Sprite> unlockedCharacterSprites;

    /// <summary>
    /// Also used by DanceManager for dances; only byGold, byAds and byLevel apply there.
    /// </summary>
    public enum UnlockType
    {
        byGold,
        byAds,
        byLevel,
        byDaily,
        byTournament,
        byWin
    }

    void Awake()
    {
        characterManager = this;

        // First launch: defaults are saved and reloaded, then characterList[firstCharacter] is
        // unlocked and saved. UnlockCharacter then makes it the last playable character and resets
        // the game, and the early return skips the later branches.
        if (!PlayerPrefs.HasKey("DataInitialization"))
        {
            DataManager.Save();
            PlayerPrefs.SetInt("DataInitialization", 1);
            DataManager.Load();
            currentCharacter = characterList[firstCharacter];
            currentCharacter.unlocked = true;
            DataManager.Save();
            UnlockCharacter();
            return;
        }

        // Flag value 1 runs a one-time migration. The flag is raised to 2 first, so the migration
        // runs only once; stored data is then merged through LoadWithoutLosingData, re-saved and
        // reloaded. Unlike the normal path, currentCharacter is not reassigned here.
        if (PlayerPrefs.GetInt("DataInitialization") == 1)
        {
            PlayerPrefs.SetInt("DataInitialization", 2);
            DataManager.LoadWithoutLosingData();
            DataManager.Save();
            DataManager.Load();
            return;
        }

        // Normal launch: load progress and start from characterList[0]; listIndex is not changed
        // here.
        DataManager.Load();
        currentCharacter = characterList[0];
    }

    public void NextCharacter()
    {
        AnalyticsManager.ButtonEvent("NextCharacter");
        // Wraps to the first entry: with 6 characters, index 5 becomes 6 and then 0.
        listIndex++;
        if (listIndex == characterList.Count)
        {
            listIndex = 0;
        }

        SetCharacter(previewCharacter, characterList[listIndex]);
    }

    public void PreviousCharacter()
    {
        AnalyticsManager.ButtonEvent("PreviousCharacter");
        // Wraps to the last entry: index 0 becomes -1 and then Count - 1.
        listIndex--;
        if (listIndex < 0)
        {
            listIndex = characterList.Count - 1;
        }

        SetCharacter(previewCharacter, characterList[listIndex]);
    }

    /// <summary>
    /// The mesh comes from the character argument, while currentCharacter, the skin texture and the
    /// SkinPanel calls all use characterList[listIndex]. NextCharacter and PreviousCharacter pass
    /// that same entry.
    /// </summary>
    public void SetCharacter(GameObject characterGameObject, Character character)
    {
        // The static SkinPanel instance is null-checked, so skin previews update only while that
        // panel exists.
        if (SkinPanel.skinPanel)
        {
            SkinPanel.skinPanel.SetPreviewCharacters(listIndex);
            SkinPanel.skinPanel.SetAllLockImages(listIndex);
            // Re-selects the skin saved for this character, found in SkinManager.chosenSkins by
            // character id.
            SkinPanel.skinPanel.ChooseSkin(characterList[listIndex].id, SkinManager.skinManager.chosenSkins[characterList[listIndex].id]);
        }

        currentCharacter = characterList[listIndex];
        // Hides every overlay first, so only the new character's overlay can end up visible.
        TurnLockedImagesOff();

        characterGameObject.transform.GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>().sharedMesh = character.mesh;
        // The texture is skins[id].skins[chosenSkins[id]]. In Unity, reading .material gives this
        // renderer its own material instance.
        characterGameObject.transform.GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>().material.mainTexture = SkinManager.skinManager.skins[characterList[listIndex].id].skins[SkinManager.skinManager.chosenSkins[characterList[listIndex].id]].texture;

        if (UIManager.uiManager.dancesMenu.activeInHierarchy)
        {
            DancePanel.dancePanel.ChangeCharacterModels(character);
        }

        // Overlays are shown only while UIManager's store flag is off.
        if (!UIManager.uiManager._storeOn)
        {
            TurnLockedImageOn();
        }

        // Sets the shader's _LockedThreshold to 0.2 for a locked character, 0 for a locked byWin
        // character and 1 for an unlocked one.
        if (!currentCharacter.unlocked)
        {
            characterGameObject.transform.GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_LockedThreshold", 0.2f);
            if(currentCharacter.unlockType == UnlockType.byWin)
            {
                characterGameObject.transform.GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_LockedThreshold", 0f);
            }
        }
        else
        {
            characterGameObject.transform.GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_LockedThreshold", 1);
        }

        // If the shown character is unlocked, it becomes lastPlayableCharacter and its id is
        // stored as CurrentSkin.
        SetLastPlayableCharacter();
    }

    public void SetPlayerCharacter(GameObject characterGameObject, Character character)
    {
        characterGameObject.transform.GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>().sharedMesh = character.mesh;
        // Uses the character's own texture, not a skin from SkinManager.
        characterGameObject.transform.GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>().material.mainTexture = character.texture;
    }

    public void SetAICharacter(GameObject characterGameObject, Character character)
    {
        characterGameObject.transform.GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>().sharedMesh = character.mesh;
        // Picks a random skin for the character. The integer Random.Range excludes its upper
        // bound, so the index falls in 0..Count-1, and an empty skin list would throw.
        characterGameObject.transform.GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>().material.mainTexture = SkinManager.skinManager.skins[character.id].skins[Random.Range(0, SkinManager.skinManager.skins[character.id].skins.Count)].texture;
    }

    public void TurnLockedImagesOff()
    {
        lockedGoldImage.gameObject.SetActive(false);
        lockedAdsImage.gameObject.SetActive(false);
        lockedLevelImage.gameObject.SetActive(false);
        lockedDailyImage.gameObject.SetActive(false);
        lockedTournamentImage.gameObject.SetActive(false);
        lockedSecretImage.gameObject.SetActive(false);
    }

    public void TurnLockedImageOn()
    {
        // Trials are keyed by list index; this tells whether a rewarded video already granted this
        // character's trial.
        bool isCharacterTaken = tryCharacter.Contains(listIndex);

        // An unlocked character shows no overlay, and the caller has already hidden them all.
        if (!currentCharacter.unlocked)
        {
            switch (currentCharacter.unlockType)
            {
                case UnlockType.byGold:

                    lockedGoldImage.gameObject.SetActive(true);
                    goldAmountText.text = currentCharacter.goldCost.ToString();
                    // On the gold, ads and daily overlays, child 3 shows when a trial is granted
                    // and children 1 and 2 show when it is not.
                    lockedGoldImage.transform.GetChild(3).gameObject.SetActive(isCharacterTaken);
                    lockedGoldImage.transform.GetChild(2).gameObject.SetActive(!isCharacterTaken);
                    lockedGoldImage.transform.GetChild(1).gameObject.SetActive(!isCharacterTaken);
                    // The buy button is enabled only when gold covers the cost: a cost of 500 with
                    // 499 gold leaves it disabled.
                    goldAmountText.transform.parent.GetComponent<Button>().interactable = (currentCharacter.goldCost <= GoldManager.goldManager.goldAmount);
                    break;

                case UnlockType.byAds:

                    lockedAdsImage.gameObject.SetActive(true);
                    // Shows the videos still needed, for example "x3"; WatchedRewarded lowers this
                    // count.
                    adsAmountText.text = "x" + currentCharacter.rewardedCost;
                    lockedAdsImage.transform.GetChild(3).gameObject.SetActive(isCharacterTaken);
                    lockedAdsImage.transform.GetChild(2).gameObject.SetActive(!isCharacterTaken);
                    lockedAdsImage.transform.GetChild(1).gameObject.SetActive(!isCharacterTaken);
                    break;

                case UnlockType.byLevel:

                    lockedLevelImage.gameObject.SetActive(true);
                    neededLevelText.text = "LVL" + currentCharacter.neededLevel;
                    // The level overlay has one more child, so the trial marker is child 4 and
                    // children 1 to 3 show without a trial.
                    lockedLevelImage.transform.GetChild(4).gameObject.SetActive(isCharacterTaken);
                    lockedLevelImage.transform.GetChild(3).gameObject.SetActive(!isCharacterTaken);
                    lockedLevelImage.transform.GetChild(2).gameObject.SetActive(!isCharacterTaken);
                    lockedLevelImage.transform.GetChild(1).gameObject.SetActive(!isCharacterTaken);
                    break;

                case UnlockType.byDaily:

                    lockedDailyImage.gameObject.SetActive(true);
                    lockedDailyImage.transform.GetChild(3).gameObject.SetActive(isCharacterTaken);
                    lockedDailyImage.transform.GetChild(2).gameObject.SetActive(!isCharacterTaken);
                    lockedDailyImage.transform.GetChild(1).gameObject.SetActive(!isCharacterTaken);
                    break;

                // The tournament and win overlays have no cost or trial children to toggle.
                case UnlockType.byTournament:

                    lockedTournamentImage.gameObject.SetActive(true);
                    break;

                case UnlockType.byWin:

                    lockedSecretImage.gameObject.SetActive(true);
                    break;
            }
        }
    }

    public void UnlockButton()
    {
        // Only gold and ad characters can be bought here; any other unlock type falls through with
        // no effect.
        switch (currentCharacter.unlockType)
        {
            case UnlockType.byGold:

                // With too little gold, nothing changes and nothing is saved.
                if (GoldManager.goldManager.goldAmount < currentCharacter.goldCost)
                {
                    break;
                }

                currentCharacter.unlocked = true;
                lockedGoldImage.gameObject.SetActive(false);
                // Gold is spent by earning a negative amount.
                GoldManager.goldManager.EarnGold(-currentCharacter.goldCost);
                DataManager.Save();
                AnalyticsManager.UnlockCharacterWithGold();

                UnlockCharacter();
                break;

            case UnlockType.byAds:

                // With no video available the press does nothing. Otherwise rewardedSource is set
                // before the video so that AdsManager can tell which reward the video pays for.
                if (RollicGames.Advertisements.RLAdvertisementManager.Instance.isRewardedVideoAvailable() == true)
                {
                    AdsManager.adsManager.rewardedSource = AdsManager.RewardedSource.characterUnlock;
                    RollicGames.Advertisements.RLAdvertisementManager.Instance.showRewardedVideo();
                }
                break;
        }
    }

    /// <summary>
    /// Each completed video pays one unit of rewardedCost. With a cost of 2, the first video leaves
    /// 1 and shows "x1", and the second reaches 0 and unlocks the character. Progress is saved
    /// either way, so partial payment persists.
    /// </summary>
    public void WatchedRewarded()
    {
        currentCharacter.rewardedCost--;

        if (currentCharacter.rewardedCost == 0)
        {
            currentCharacter.unlocked = true;
            lockedAdsImage.gameObject.SetActive(false);
            DataManager.Save();
            AnalyticsManager.UnlockCharacterWithRewarded();

            UnlockCharacter();
        }
        else
        {
            adsAmountText.text = "x" + currentCharacter.rewardedCost;
        }

        DataManager.Save();
    }

    /// <summary>
    /// Acts on currentCharacter, so callers set it and unlock it first. This needs a GameManager on
    /// the same GameObject, and the character's skin 0 is unlocked last.
    /// </summary>
    void UnlockCharacter()
    {
        SetLastPlayableCharacter();
        AnalyticsManager.UnlockCharacter(lastPlayableCharacter.id);

        PlayerPrefs.SetInt("CurrentSkin", lastPlayableCharacter.id);
        GetComponent<GameManager>().Reset();

        SkinManager.skinManager.UnlockSkin(lastPlayableCharacter.id, 0);
    }

    /// <summary>
    /// Browsing a locked character leaves lastPlayableCharacter and CurrentSkin on the previous
    /// one.
    /// </summary>
    public void SetLastPlayableCharacter()
    {
        if (currentCharacter.unlocked)
        {
            lastPlayableCharacter = currentCharacter;
            PlayerPrefs.SetInt("CurrentSkin", lastPlayableCharacter.id);
        }
    }

    /// <summary>
    /// Unlocks every locked byLevel character whose neededLevel is at most the saved Level; with
    /// Level 12, both neededLevel 5 and 12 qualify. Several characters can unlock in one call, and
    /// newCharacterID then ends as the last one in list order.
    /// </summary>
    public void CheckUnlockByLevel()
    {
        foreach(Character character in characterList)
        {
            if((character.unlocked == false) && (character.unlockType == UnlockType.byLevel) && (character.neededLevel <= PlayerPrefs.GetInt("Level")))
            {
                character.unlocked = true;

                // Hides the overlay only when the unlocked character is the one on screen.
                if(currentCharacter == character)
                {
                    lockedLevelImage.gameObject.SetActive(false);
                }

                DataManager.Save();
                GameManager.newCharacterUnlocked = true;
                GameManager.newCharacterID = character.id;
                SkinManager.skinManager.UnlockSkin(character.id, 0);

                // Marks skin 0 of the character as a new item in the store.
                StoreManager.storeManager.NewItem(StoreManager.NewItemType.Skin, character.id, 0);
            }
        }
    }

    /// <summary>
    /// Works like the level check, but neededLevel is compared with tournaments won. Each match is
    /// also stored as CurrentSkin and resets the game.
    /// </summary>
    public void CheckUnlockByTournament()
    {
        foreach (Character character in characterList)
        {
            if ((character.unlocked == false) && (character.unlockType == UnlockType.byTournament) && (character.neededLevel <= StatsManager.statsManager.playerStats.tournamentsWon))
            {
                character.unlocked = true;

                if (currentCharacter == character)
                {
                    lockedTournamentImage.gameObject.SetActive(false);
                }

                DataManager.Save();
                GameManager.newCharacterUnlocked = true;
                GameManager.newCharacterID = character.id;
                SkinManager.skinManager.UnlockSkin(character.id, 0);

                StoreManager.storeManager.NewItem(StoreManager.NewItemType.Skin, character.id, 0);

                AnalyticsManager.UnlockCharacter(character.id);

                PlayerPrefs.SetInt("CurrentSkin", character.id);
                GetComponent<GameManager>().Reset();
            }
        }
    }

    /// <summary>
    /// Unlocks nothing itself: each locked byWin character with games won at or above neededLevel
    /// goes to SecretCharacterUnlock.
    /// </summary>
    public void CheckUnlockByWin()
    {
        foreach (Character character in characterList)
        {
            if ((character.unlocked == false) && (character.unlockType == UnlockType.byWin) && (character.neededLevel <= StatsManager.statsManager.playerStats.gamesWon))
            {
                SecretCharacterUnlock.secretCharacterUnlock.SecretCharacterUnlocked(character);
            }
        }
    }

    /// <summary>
    /// Matches by id rather than list index and ignores unlockType.
    /// </summary>
    public void UnlockByWin(int characterID)
    {
        foreach (Character character in characterList)
        {
            if (character.id == characterID)
            {
                character.unlocked = true;

                if (currentCharacter == character)
                {
                    lockedSecretImage.gameObject.SetActive(false);
                }

                DataManager.Save();
                GameManager.newCharacterUnlocked = true;
                GameManager.newCharacterID = character.id;
                SkinManager.skinManager.UnlockSkin(character.id, 0);

                StoreManager.storeManager.NewItem(StoreManager.NewItemType.Skin, character.id, 0);
            }
        }
    }

    public IEnumerator CharacterUnlockedNotification(int id)
    {
        int imageIndex = 0;

        // Picks the sprite from the current Level: 2 gives 0, 12 gives 1, 24 gives 2, 36 gives 3,
        // 48 gives 4 and 60 gives 5. Any other level keeps 0.
        switch(PlayerPrefs.GetInt("Level"))
        {
            case 2:
                imageIndex = 0;
                break;
            case 12:
                imageIndex = 1;
                break;
            case 24:
                imageIndex = 2;
                break;
            case 36:
                imageIndex = 3;
                break;
            case 48:
                imageIndex = 4;
                break;
            case 60:
                imageIndex = 5;
                break;
        }

        characterUnlockedNotification.transform.GetChild(3).GetComponent<Image>().sprite = unlockedCharacterSprites[imageIndex]; 
        // The DOTween scale calls return at once, so the waits set the timing: 1 s delay, a 0.3 s
        // scale-in, about 3 s shown, then a 0.3 s scale-out.
        yield return new WaitForSeconds(1f);
        characterUnlockedNotification.GetComponent<RectTransform>().DOScale(new Vector3(1, 1, 1), 0.3f);
        yield return new WaitForSeconds(3f);
        characterUnlockedNotification.GetComponent<RectTransform>().DOScale(new Vector3(0, 0, 0), 0.3f);
    }

    /// <summary>
    /// Linear search by id; returns -1 when no character matches, which would throw if used as a
    /// list index.
    /// </summary>
    public int SetListIndexFromID(int id)
    {
        for(int i = 0; i < characterList.Count; ++i)
        {
            if (characterList[i].id == id)
            {
                return i;
            }
        }

        return -1;
    }

    public void UnlockCharacterByID(int id)
    {
        // Makes the match current so that UnlockCharacter acts on it; an unknown id changes
        // nothing.
        foreach(Character character in characterList)
        {
            if(character.id == id)
            {
                character.unlocked = true;
                currentCharacter = character;
                UnlockCharacter();
                DataManager.Save();
            }
        }
    }

    public void SetCharacterToDancing(int dance)
    {
        // The trigger name is "win" plus the number: dance 3 fires "win3". DanceManager passes
        // 1-based dance numbers.
        previewCharacter.GetComponent<Animator>().SetTrigger("win" + dance);
    }

    public void SetCharacterToIdle()
    {
        previewCharacter.GetComponent<Animator>().SetTrigger("idle");
    }

    public void TryCharacterWithRewarded()
    {
        if (RollicGames.Advertisements.RLAdvertisementManager.Instance.isRewardedVideoAvailable() == true)
        {
            AdsManager.adsManager.rewardedSource = AdsManager.RewardedSource.tryCharacter;
            RollicGames.Advertisements.RLAdvertisementManager.Instance.showRewardedVideo();
        }
    }

    public void RewardedSuccessful()
    {
        // Records the trial for this list index and redraws the overlay so the trial child shows.
        tryCharacter.Add(listIndex);
        TurnLockedImageOn();
    }

    public void TryCharacter()
    {
        // Plays currentCharacter without unlocking it. It is assigned as the playable character
        // and the store closes at once. Remove takes out one recorded trial before the game
        // starts.
        AnalyticsManager.TryCharacter(listIndex);
        lastPlayableCharacter = currentCharacter;

        UIManager.uiManager.TurnStoreMenuOffInstantly();
        tryCharacter.Remove(listIndex);
        GameManager.gameManager.StartGame();
    }

    /// <summary>
    /// Returns false both for a locked character and for an unknown id.
    /// </summary>
    public bool CharacterUnlocked(int characterID)
    {
        foreach(Character character in characterList)
        {
            if(character.id == characterID)
            {
                return character.unlocked;
            }
        }

        return false;
    }

    public int ReturnCharacterIndexByID(int id)
    {
        for(int i = 0; i < characterList.Count; ++i)
        {
            if(characterList[i].id == id)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Only sets the flags and saves; no skins or store items are unlocked here.
    /// </summary>
    public void UnlockAllCharacters()
    {
        foreach(Character character in characterList)
        {
            character.unlocked = true;
        }

        DataManager.Save();
    }
}

/// <summary>
/// Per-character data; Serializable so Unity can hold the list in the Inspector.
/// </summary>
[System.Serializable]
public class Character
{
    public int id;
    public bool unlocked;
    public CharacterManager.UnlockType unlockType;
    public Mesh mesh;
    public Texture texture;

    public int goldCost;
    public int rewardedCost;
    public int neededLevel;

    /// <summary>
    /// Copies every field; mesh and texture are shared asset references.
    /// </summary>
    public Character(Character character)
    {
        id = character.id;
        unlocked = character.unlocked;
        unlockType = character.unlockType;
        mesh = character.mesh;
        texture = character.texture;
        goldCost = character.goldCost;
        rewardedCost = character.rewardedCost;
        neededLevel = character.neededLevel;
    }

    /// <summary>
    /// Combines saved progress from CharacterData with the mesh and texture of a template
    /// character. rewardedCost comes from remainingRewardedCost, so partial ad progress carries
    /// over.
    /// </summary>
    public Character(CharacterData characterData, Character character)
    {
        id = characterData.id;
        unlocked = characterData.unlocked;
        unlockType = characterData.unlockType;
        mesh = character.mesh;
        texture = character.texture;
        goldCost = characterData.goldCost;
        rewardedCost = characterData.remainingRewardedCost;
        neededLevel = characterData.neededLevel;
    }
}
