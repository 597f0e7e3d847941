/*
 * Holds inspector-set flag sprites and name strings, reached through the static nameManager set in
 * Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class NameManager : MonoBehaviour
{
    public static NameManager nameManager;

    public List<Sprite> flagSprite;
    public string[] nameString;

    private void Awake()
    {
        nameManager = this;
    }
}
