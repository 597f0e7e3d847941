/*
 * Stars are child objects. Initialize shows the first starCount children and hides the rest, and
 * RemoveRandomStar hides one random active child, doing nothing once none remain.
 */
using System.Collections.Generic;
using UnityEngine;

public class StunEffect : MonoBehaviour
{
    public int starCount;

    public void Initialize()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i < starCount);
        }
    }

    public void RemoveRandomStar()
    {
        List<GameObject> shownStars = new List<GameObject>();
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                shownStars.Add(transform.GetChild(i).gameObject);
            }
        }

        if (shownStars.Count > 0)
        {
            // The int overload's upper bound is exclusive, so the index stays within 0 to Count -
            // 1.
            shownStars[Random.Range(0, shownStars.Count)].SetActive(false);
        }
    }
}
