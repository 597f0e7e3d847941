/*
 * Destroys its own GameObject as soon as it awakes.
 */
using UnityEngine;

public class DeleteObje : MonoBehaviour
{
    private void Awake()
    {
        Destroy(gameObject);
    }
}
