/*
 * Shows a celebration screen when a secret character or skin is granted, and tracks which entries
 * in an ordered list of secret unlocks have been claimed, saving that list as JSON in PlayerPrefs.
 * UnlockNextSecret takes the first unclaimed entry and hands it to SecretCharacterUnlocked or
 * SecretSkinUnlocked. These store the pending type and IDs in private fields, dress the preview
 * model, open the menu and start a coroutine that fades in the two buttons. RewardedSuccessful
 * reads those same fields to grant the item and then marks the first unclaimed entry as claimed.
 * NoThanksButton closes the screen without claiming anything, so UnlockNextSecret offers the same
 * entry again next time.
 */
using DG.Tweening;
using RollicGames.Advertisements;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SecretCharacterUnlock : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, and other scripts reach this component through it, so only the most recently
    /// awakened instance is reachable.
    /// </summary>
    public static SecretCharacterUnlock secretCharacterUnlock;

    public GameObject secretCharacterUnlockMenu;
    public GameObject secretPreviewCharacter;

    public Button rewardedButton;
    public Button noThanksButton;

    public GameObject secretCharacterUnlockedTitle;
    public GameObject secretSkinUnlockedTitle;

    /// <summary>
    /// Order matters: every lookup below takes the first entry whose unlocked flag is false. On the
    /// first run the Inspector values are saved as the baseline, and on later runs Load replaces
    /// the whole list with the stored copy.
    /// </summary>
    public List<SecretUnlockData> secretUnlockDatas = new List<SecretUnlockData>();

    public ParticleSystem confettiParticleSystem;

    public enum SecretUnlockType { Character, Skin };
    /// <summary>
    /// Holds the unlock currently on screen. The two show methods write it and RewardedSuccessful
    /// reads it, so a reward grants whatever was shown last.
    /// </summary>
    SecretUnlockType _secretUnlockType;

    int _currentCharacterID;
    int _currentSkinID;

    private void Awake()
    {
        secretCharacterUnlock = this;
    }

    void Start()
    {
        // The key is absent only before the first save. On that run the Inspector list is written
        // out, and on every later run the stored list wins.
        if (!PlayerPrefs.HasKey("SecretInitialization"))
        {
            PlayerPrefs.SetInt("SecretInitialization", 1);
            Save();
        }
        else
        {
            Load();
        }
    }

    public void SecretCharacterUnlocked(Character character)
    {
        _secretUnlockType = SecretUnlockType.Character;
        _currentCharacterID = character.id;

        // Child 1 of the preview object is expected to hold the SkinnedMeshRenderer. The texture
        // is the character's currently chosen skin, looked up by character ID in both
        // SkinManager.skins and SkinManager.chosenSkins.
        secretPreviewCharacter.transform.GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>().sharedMesh = character.mesh;
        secretPreviewCharacter.transform.GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>().material.mainTexture =
        SkinManager.skinManager.skins[_currentCharacterID].skins[SkinManager.skinManager.chosenSkins[_currentCharacterID]].texture;

        secretCharacterUnlockedTitle.SetActive(true);
        secretSkinUnlockedTitle.SetActive(false);

        UIManager.uiManager.TurnSecretCharacterUnlockMenuOn();

        // Moves the camera to preset 5 with no target. Both closing handlers move it back to
        // preset 4, aimed at GameManager.characterList[0].
        GameManager.gameManager.mainCamera.GetComponent<CameraManager>().ChangeCameraPosition(5, null);

        confettiParticleSystem.Play();

        StartCoroutine(SecretCharacterUnlockedCoroutine());
    }

    public void SecretSkinUnlocked(Character character, int skinIndex)
    {
        _secretUnlockType = SecretUnlockType.Skin;
        _currentCharacterID = character.id;
        _currentSkinID = skinIndex;

        // Same setup as the character path, but the texture comes from the given skin index rather
        // than the chosen skin.
        secretPreviewCharacter.transform.GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>().sharedMesh = character.mesh;
        secretPreviewCharacter.transform.GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>().material.mainTexture =
        SkinManager.skinManager.skins[_currentCharacterID].skins[skinIndex].texture;

        secretCharacterUnlockedTitle.SetActive(false);
        secretSkinUnlockedTitle.SetActive(true);

        UIManager.uiManager.TurnSecretCharacterUnlockMenuOn();

        GameManager.gameManager.mainCamera.GetComponent<CameraManager>().ChangeCameraPosition(5, null);

        confettiParticleSystem.Play();

        StartCoroutine(SecretCharacterUnlockedCoroutine());
    }

    /// <summary>
    /// Timeline from start: confetti bursts at about 0.1 s and 0.2 s (on top of the burst fired by
    /// the caller). The rewarded button fades to white at about 1.2 s, and No Thanks begins fading
    /// at about 3.2 s over 1 s. Both closing handlers stop this coroutine, so no fade lands on a
    /// closed menu.
    /// </summary>
    IEnumerator SecretCharacterUnlockedCoroutine()
    {
        yield return new WaitForSeconds(0.1f);

        confettiParticleSystem.Play();

        yield return new WaitForSeconds(0.1f);

        confettiParticleSystem.Play();

        yield return new WaitForSeconds(1f);

        rewardedButton.GetComponent<Image>().DOColor(Color.white, 0.5f);

        yield return new WaitForSeconds(2f);

        noThanksButton.GetComponent<Image>().DOColor(Color.white, 1f);
    }

    public void WatchRewarded()
    {
        // When no video is available nothing happens and the menu stays open.
        if (RLAdvertisementManager.Instance.isRewardedVideoAvailable())
        {
            // Marks this screen as the origin of the rewarded video in AdsManager before it is
            // shown.
            AdsManager.adsManager.rewardedSource = AdsManager.RewardedSource.unlockSecretCharacter;
            RLAdvertisementManager.Instance.showRewardedVideo();
        }
    }

    public void RewardedSuccessful()
    {
        // A skin is granted through UnlockSkinWithoutActivating, so the character's chosen skin
        // does not change.
        switch (_secretUnlockType)
        {
            case SecretUnlockType.Character:
                CharacterManager.characterManager.UnlockByWin(_currentCharacterID);
                break;
            case SecretUnlockType.Skin:
                SkinManager.skinManager.UnlockSkinWithoutActivating(_currentCharacterID, _currentSkinID);
                break;
        }
        // Claims the first unclaimed entry, which is the same one UnlockNextSecret picks, and
        // saves.
        SetNextSecretUnlocked();
        StopAllCoroutines();
        UIManager.uiManager.TurnSecretCharacterUnlockMenuOff();
        GameManager.gameManager.mainCamera.GetComponent<CameraManager>().ChangeCameraPosition(4, GameManager.characterList[0]);
        // A zero-length DOColor sets the buttons back to transparent at once, so the next opening
        // fades them in again.
        rewardedButton.GetComponent<Image>().DOColor(Color.clear, 0f);
        noThanksButton.GetComponent<Image>().DOColor(Color.clear, 0f);
    }

    public void NoThanksButton()
    {
        StopAllCoroutines();
        UIManager.uiManager.TurnSecretCharacterUnlockMenuOff();
        GameManager.gameManager.mainCamera.GetComponent<CameraManager>().ChangeCameraPosition(4, GameManager.characterList[0]);
        rewardedButton.GetComponent<Image>().DOColor(Color.clear, 0f);
        noThanksButton.GetComponent<Image>().DOColor(Color.clear, 0f);
    }

    public void Save()
    {
        SecretUnlockProgress secretUnlockProgress = new SecretUnlockProgress();

        foreach (SecretUnlockData secretUnlockData in secretUnlockDatas)
        {
            // Each entry is copied into a wrapper object because JsonUtility cannot serialize a
            // bare top-level list. The true argument gives pretty-printed JSON.
            secretUnlockProgress.secretUnlockDatas.Add(new SecretUnlockData(secretUnlockData));
        }

        string jsonData = JsonUtility.ToJson(secretUnlockProgress, true);

        PlayerPrefs.SetString("SecretUnlockProgress", jsonData);
    }

    public void Load()
    {
        // Cleared first so that repeated loads do not append duplicates.
        secretUnlockDatas.Clear();

        string jsonData = PlayerPrefs.GetString("SecretUnlockProgress");

        SecretUnlockProgress secretUnlockProgress = JsonUtility.FromJson<SecretUnlockProgress>(jsonData);

        foreach (SecretUnlockData secretUnlockData in secretUnlockProgress.secretUnlockDatas)
        {
            secretUnlockDatas.Add(new SecretUnlockData(secretUnlockData));
        }
    }

    /// <summary>
    /// Returns false for an empty list or when every entry is claimed.
    /// </summary>
    public bool LockedSecretAvailable()
    {
        foreach (SecretUnlockData secretUnlockData in secretUnlockDatas)
        {
            if (secretUnlockData.unlocked == false)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns null when nothing is unclaimed. UnlockNextSecret calls LockedSecretAvailable first
    /// to avoid that case.
    /// </summary>
    public SecretUnlockData GetNextSecretUnlockable()
    {
        foreach (SecretUnlockData secretUnlockData in secretUnlockDatas)
        {
            if (secretUnlockData.unlocked == false)
            {
                return secretUnlockData;
            }
        }

        return null;
    }

    public void UnlockNextSecret()
    {
        if (LockedSecretAvailable())
        {
            SecretUnlockData nextSecretUnlockData = GetNextSecretUnlockable();
            // The stored characterID is turned into a position in characterList through
            // ReturnCharacterIndexByID, because that list is indexed by position.
            if (nextSecretUnlockData.secretCharacterCharacterUnlockType == SecretUnlockType.Character)
            {
                SecretCharacterUnlocked(CharacterManager.characterManager.characterList[CharacterManager.characterManager.ReturnCharacterIndexByID(nextSecretUnlockData.characterID)]);
            }
            else if (nextSecretUnlockData.secretCharacterCharacterUnlockType == SecretUnlockType.Skin)
            {
                SecretSkinUnlocked(CharacterManager.characterManager.characterList[CharacterManager.characterManager.ReturnCharacterIndexByID(nextSecretUnlockData.characterID)], nextSecretUnlockData.skinIndex);
            }
        }
    }

    /// <summary>
    /// Flips only the first unclaimed entry and saves only when one was flipped. With all entries
    /// claimed, nothing is written.
    /// </summary>
    public void SetNextSecretUnlocked()
    {
        foreach (SecretUnlockData secretUnlockData in secretUnlockDatas)
        {
            if (secretUnlockData.unlocked == false)
            {
                secretUnlockData.unlocked = true;
                Save();
                break;
            }
        }
    }

    /// <summary>
    /// Flips every entry and then saves once.
    /// </summary>
    public void UnlockAllSecrets()
    {
        foreach (SecretUnlockData secretUnlockData in secretUnlockDatas)
        {
            secretUnlockData.unlocked = true;
        }

        Save();
    }
}

/// <summary>
/// One secret reward; skinIndex matters only when the type is Skin.
/// </summary>
[System.Serializable]
public class SecretUnlockData
{
    public bool unlocked;
    public SecretCharacterUnlock.SecretUnlockType secretCharacterCharacterUnlockType;
    public int characterID;
    public int skinIndex;

    /// <summary>
    /// Copy constructor used by Save and Load, so the live list and the serialized wrapper hold
    /// separate objects.
    /// </summary>
    public SecretUnlockData(SecretUnlockData secretUnlockData)
    {
        unlocked = secretUnlockData.unlocked;
        secretCharacterCharacterUnlockType = secretUnlockData.secretCharacterCharacterUnlockType;
        characterID = secretUnlockData.characterID;
        skinIndex = secretUnlockData.skinIndex;
    }
}

/// <summary>
/// Serializable wrapper that lets JsonUtility write the list.
/// </summary>
[System.Serializable]
public class SecretUnlockProgress
{
    public List<SecretUnlockData> secretUnlockDatas = new List<SecretUnlockData>();
}
