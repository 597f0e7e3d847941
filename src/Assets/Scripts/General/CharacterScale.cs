/*
 * Once at start, multiplies each listed transform's x scale by 9/16 divided by the screen's
 * width/height ratio. A 1080x2340 screen scales x by about 1.22.
 */
using System.Collections.Generic;
using Melmenix;
using UnityEngine;

public class CharacterScale : MonoBehaviour
{
    public List<Transform> characterList;
    private float _ratio;

    private void Start()
    {
        _ratio = 9f/16f;
        
        var myRatio = (float)Screen.width/Screen.height;
        for (int i = 0; i < characterList.Count; i++)
        {
            Transform trans = characterList[i];
            trans.localScale = trans.localScale.ChangeX(trans.localScale.x * (_ratio/myRatio));
        }
        
    }
}
