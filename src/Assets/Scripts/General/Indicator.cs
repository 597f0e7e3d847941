/*
 * Advances the tutorial when a collider tagged Player enters this trigger.
 */
using UnityEngine;

public class Indicator : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            TutorialManager.tutorialManager.Move();
        }
    }
}
