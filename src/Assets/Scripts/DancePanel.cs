/*
 * When the panel is enabled, it dresses each preview dancer in the current character's mesh and
 * chosen skin texture, starts each dancer's own animation and highlights the frame of the chosen
 * dance. It also hides lock icons for dances that are unlocked. DanceManager's chosenDance counts
 * from 1 while danceCharacters is indexed from 0, which is why OnEnable subtracts 1 and
 * StartDances fires trigger "win" + (i + 1).
 */
using System.Collections.Generic;
using UnityEngine;
using GameAnalyticsSDK;

public class DancePanel : MonoBehaviour
{
    public static DancePanel dancePanel;
    public List<GameObject> danceCharacters = new List<GameObject>();

    private void Awake()
    {
        dancePanel = this;
    }

    private void OnEnable()
    {
        ChangeCharacterModels(CharacterManager.characterManager.currentCharacter);
        StartDances();
        // Converts the 1-based chosenDance to a list index, e.g. chosenDance 3 selects
        // danceCharacters[2].
        ChooseDance(DanceManager.danceManager.chosenDance - 1);
        SetLockImage(DanceManager.danceManager.chosenDance - 1);
        CharacterManager.characterManager.SetCharacterToDancing(DanceManager.danceManager.chosenDance);
    }

    public void StartDances()
    {
        for (int i = 0; i < danceCharacters.Count; i++)
        {
            // Dancer i plays trigger "win" + (i + 1), so the list order must match the animator
            // trigger numbering.
            danceCharacters[i].GetComponent<Animator>().SetTrigger("win" + (i + 1));
        }
    }

    public void ChangeCharacterModels(Character character)
    {
        for (int i = 0; i < danceCharacters.Count; i++)
        {
            // Child 1 of each dancer is expected to hold the SkinnedMeshRenderer; a different
            // hierarchy throws here.
            danceCharacters[i].transform.GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>().sharedMesh = character.mesh;
            // The texture is found through the character id, then through that character's chosen
            // skin index. Reading .material gives each renderer its own material instance, so the
            // texture change affects only this dancer.
            danceCharacters[i].transform.GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>().material.mainTexture = SkinManager.skinManager.skins[character.id].skins[SkinManager.skinManager.chosenSkins[character.id]].texture;

            SetLockImage(i);
        }
    }

    public void SetLockImage(int index)
    {
        // The lock icon is child 1 of the dancer's parent. This method only ever hides it, so a
        // locked dance keeps whatever state the icon already has.
        if (DanceManager.danceManager.dances[index].unlocked)
            danceCharacters[index].transform.parent.GetChild(1).gameObject.SetActive(false);
    }

    public void ChooseDance(int index)
    {
        for (int i = 0; i < danceCharacters.Count ; i++)
        {
            // Resets every frame to the regular texture first, so only one frame shows as chosen
            // after the next line runs.
            danceCharacters[i].transform.parent.GetComponent<MeshRenderer>().material.mainTexture = UIManager.uiManager.regularFrame;
        }

        danceCharacters[index].transform.parent.GetComponent<MeshRenderer>().material.mainTexture = UIManager.uiManager.chosenFrame;
    }
}
