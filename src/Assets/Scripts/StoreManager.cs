/*
 * Tracks "new item" exclamation marks on the store button, on three category buttons (skins,
 * balls, dances) and on individual item panels, and keeps them across sessions. Callers use
 * NewItem when something unlocks; it records the category, and for skins also the character and
 * skin index, then SetExclamationMarks lights the store mark, the category mark and, for balls and
 * dances, the panel mark at the given index. NewItemChecked clears one category with all its panel
 * marks and hides the store mark once no category is pending. Each change ends in Save, which
 * writes the three flags and one 0/1 per panel mark as JSON under "StoreData"; Start restores that
 * through Load when "StoreInitialization" already exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreManager : MonoBehaviour
{
    public enum NewItemType
    {
        Skin,
        Ball,
        Dance
    }

    /// <summary>
    /// SetExclamationMarks acts on whatever category was stored here last, so both NewItem
    /// overloads set it first.
    /// </summary>
    public NewItemType newItemType;
    public bool newSkin;
    public bool newBall;
    public bool newDance;

    public static StoreManager storeManager;

    public GameObject storeButtonExclamationMark;
    public GameObject skinsButtonExclamationMark;
    public GameObject ballsButtonExclamationMark;
    public GameObject dancesButtonExclamationMark;

    public List<GameObject> skinPanelExclamationMarks;
    public List<GameObject> ballPanelExclamationMarks;
    public List<GameObject> dancePanelExclamationMarks;

    public int characterIndex;
    public int skinIndex;

    private void Awake()
    {
        storeManager = this;
    }

    private void Start()
    {
        // On the first run there is no StoreData yet, so the scene's current mark states are
        // written out instead of loaded.
        if (!PlayerPrefs.HasKey("StoreInitialization"))
        {
            PlayerPrefs.SetInt("StoreInitialization", 1);
            Save();
        }
        else
        {
            Load();
        }
    }

    public void SetExclamationMarks(int index)
    {
        // The store button mark comes on for every category.
        storeButtonExclamationMark.SetActive(true);

        switch (newItemType)
        {
            case NewItemType.Skin:
                skinsButtonExclamationMark.SetActive(true);
                newSkin = true;
                PlayerPrefs.SetInt("newSkin", 1);
                break;
            case NewItemType.Ball:
                ballsButtonExclamationMark.SetActive(true);
                newBall = true;

                // index must be a valid position in ballPanelExclamationMarks or the indexer
                // throws; the skin case lights no panel mark.
                ballPanelExclamationMarks[index].SetActive(true);
                PlayerPrefs.SetInt("newBall", 1);
                break;
            case NewItemType.Dance:
                dancesButtonExclamationMark.SetActive(true);
                newDance = true;

                dancePanelExclamationMarks[index].SetActive(true);
                PlayerPrefs.SetInt("newDance", 1);
                break;
        }

        Save();
    }

    public void NewItem(NewItemType newItemType, int index)
    {
        this.newItemType = newItemType;
        SetExclamationMarks(index);
    }

    public void NewItem(NewItemType newItemType, int characterIndex, int index)
    {
        this.newItemType = newItemType;
        this.characterIndex = characterIndex;
        skinIndex = index;
        SetExclamationMarks(index);
    }

    /// <summary>
    /// Clears one category's button mark and every panel mark in that category, not only the one
    /// that was lit.
    /// </summary>
    public void NewItemChecked(NewItemType newItemType)
    {
        switch (newItemType)
        {
            case NewItemType.Skin:
                skinsButtonExclamationMark.SetActive(false);
                newSkin = false;
                DeactivateExclamationMarks(skinPanelExclamationMarks);
                break;
            case NewItemType.Ball:
                ballsButtonExclamationMark.SetActive(false);
                newBall = false;
                DeactivateExclamationMarks(ballPanelExclamationMarks);
                break;
            case NewItemType.Dance:
                dancesButtonExclamationMark.SetActive(false);
                newDance = false;
                DeactivateExclamationMarks(dancePanelExclamationMarks);
                break;
        }

        // The store mark goes off only when all three flags are false; clearing balls while a new
        // dance is pending keeps it lit.
        if (!newSkin && !newBall && !newDance)
        {
            storeButtonExclamationMark.SetActive(false);
        }

        Save();
    }

    public void DeactivateExclamationMarks(List<GameObject> exclamationMarks)
    {
        // Each mark in the given list is deactivated, whatever its current state.
        foreach (GameObject exMark in exclamationMarks)
        {
            exMark.SetActive(false);
        }
    }

    void Save()
    {
        StoreData storeData = new StoreData();
        storeData.newSkin = newSkin;
        storeData.newBall = newBall;
        storeData.newDance = newDance;

        // One entry per panel mark in list order, 1 when the mark itself is active; activeSelf
        // ignores the parents, so a lit mark under a closed panel still saves as 1.
        for (int i = 0; i < skinPanelExclamationMarks.Count; i++)
        {
            storeData.skinPanelIndexes.Add(skinPanelExclamationMarks[i].activeSelf ? 1 : 0);
        }

        for (int i = 0; i < ballPanelExclamationMarks.Count; i++)
        {
            storeData.ballPanelIndexes.Add(ballPanelExclamationMarks[i].activeSelf ? 1 : 0);
        }

        for (int i = 0; i < dancePanelExclamationMarks.Count; i++)
        {
            storeData.dancePanelIndexes.Add(dancePanelExclamationMarks[i].activeSelf ? 1 : 0);
        }

        // Save runs after each change, so the stored JSON follows the marks as they are at that
        // moment.
        string jsonForStoreData = JsonUtility.ToJson(storeData, true);
        PlayerPrefs.SetString("StoreData", jsonForStoreData);
    }

    void Load()
    {
        string jsonForStoreData = PlayerPrefs.GetString("StoreData");
        StoreData storeData = JsonUtility.FromJson<StoreData>(jsonForStoreData);

        newSkin = storeData.newSkin;
        newBall = storeData.newBall;
        newDance = storeData.newDance;

        // Loops are bounded by the saved counts: a scene list shorter than the saved one makes the
        // indexer throw, and a longer one leaves its extra marks in their scene state.
        for (int i = 0; i < storeData.skinPanelIndexes.Count; i++)
        {
            skinPanelExclamationMarks[i].SetActive(storeData.skinPanelIndexes[i] == 1);
        }

        for (int i = 0; i < storeData.ballPanelIndexes.Count; i++)
        {
            ballPanelExclamationMarks[i].SetActive(storeData.ballPanelIndexes[i] == 1);
        }

        for (int i = 0; i < storeData.dancePanelIndexes.Count; i++)
        {
            dancePanelExclamationMarks[i].SetActive(storeData.dancePanelIndexes[i] == 1);
        }

        // Category and store marks are only switched on here; an unset flag leaves the mark as the
        // scene has it.
        if (newSkin)
        {
            skinsButtonExclamationMark.SetActive(true);
        }

        if (newBall)
        {
            ballsButtonExclamationMark.SetActive(true);
        }

        if (newDance)
        {
            dancesButtonExclamationMark.SetActive(true);
        }

        if (newSkin || newBall || newDance)
        {
            storeButtonExclamationMark.SetActive(true);
        }
    }
}

/// <summary>
/// Serialised form of the store marks; each panel list holds 1 for a lit mark and 0 otherwise, in
/// the order of the matching list.
/// </summary>
[System.Serializable]
public class StoreData
{
    public bool newSkin;
    public bool newBall;
    public bool newDance;

    public List<int> skinPanelIndexes = new List<int>();
    public List<int> ballPanelIndexes = new List<int>();
    public List<int> dancePanelIndexes = new List<int>();
}
