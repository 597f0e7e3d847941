/*
 * Fills a row of preview slots with every skin of one character, shows a lock overlay on locked
 * skins and a frame on the chosen one. Each preview object's parent is a slot whose child 1 is the
 * lock overlay and whose MeshRenderer shows the frame texture; slots beyond the skin count are
 * hidden. OnEnable rebuilds everything for CharacterManager's listIndex each time the panel is
 * shown, and SkinManager calls ChooseSkin and SetLockImage after unlocks and selections.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinPanel : MonoBehaviour
{
    public static SkinPanel skinPanel;

    public List<GameObject> previewCharacters = new List<GameObject>();

    private void Awake()
    {
        skinPanel = this;
    }

    void Start()
    {
        
    }

    private void OnEnable()
    {
        SetAllLockImages(CharacterManager.characterManager.listIndex);

        SetPreviewCharacters(CharacterManager.characterManager.listIndex);
    }

    public void SetPreviewCharacters(int characterIndex)
    {
        // characterIndex is a position in characterList; it is turned into an ID because
        // SkinManager.skins is looked up by ID.
        int characterID = CharacterManager.characterManager.characterList[characterIndex].id;

        // Hides unused slots. Example: 4 skins and 6 slots leaves slots 4 and 5 hidden.
        for (int i = SkinManager.skinManager.skins[characterID].skins.Count; i < previewCharacters.Count; i++)
        {
            previewCharacters[i].transform.parent.gameObject.SetActive(false);
        }

        for (int i = 0; i < SkinManager.skinManager.skins[characterID].skins.Count; i++)
        {
            previewCharacters[i].transform.parent.gameObject.SetActive(true);

            previewCharacters[i].transform.GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>().sharedMesh =
            CharacterManager.characterManager.characterList[characterIndex].mesh;

            previewCharacters[i].transform.GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>().material.mainTexture =
            SkinManager.skinManager.skins[characterID].skins[i].texture;
        }

        // Highlights the chosen skin of the character CharacterManager currently holds.
        ChooseSkin(characterIndex, SkinManager.skinManager.chosenSkins[CharacterManager.characterManager.currentCharacter.id]);
    }

    public void SetAllLockImages(int characterIndex)
    {
        int characterID = CharacterManager.characterManager.characterList[characterIndex].id;

        for (int i = 0; i < SkinManager.skinManager.skins[characterID].skins.Count; i++)
        {
            SetLockImage(characterID, i);
        }
    }

    public void SetLockImage(int characterIndex, int skinIndex)
    {
        // Lock overlay is child 1 of the slot, shown only while the skin is locked.
        if (SkinManager.skinManager.skins[characterIndex].skins[skinIndex].unlocked == true)
        {
            previewCharacters[skinIndex].transform.parent.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            previewCharacters[skinIndex].transform.parent.GetChild(1).gameObject.SetActive(true);
        }
    }

    public void ChooseSkin(int characterIndex, int skinIndex)
    {
        int characterID = CharacterManager.characterManager.characterList[characterIndex].id;

        // Every frame is reset to the regular texture first, and the chosen frame is applied only
        // when the skin is unlocked, so a locked pick leaves no slot highlighted.
        for (int i = 0; i < SkinManager.skinManager.skins[characterID].skins.Count; i++)
        {
            previewCharacters[i].transform.parent.GetComponent<MeshRenderer>().material.mainTexture = UIManager.uiManager.regularFrame;
        }

        if (SkinManager.skinManager.skins[characterID].skins[skinIndex].unlocked == true)
        {
            previewCharacters[skinIndex].transform.parent.GetComponent<MeshRenderer>().material.mainTexture = UIManager.uiManager.chosenFrame;
        }
    }
}
