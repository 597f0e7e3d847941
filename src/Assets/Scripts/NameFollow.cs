/*
 * Each LateUpdate puts this object at player's position plus offset, and destroys it once player
 * is null or destroyed.
 */
using UnityEngine;

public class NameFollow : MonoBehaviour
{
    public Transform player;
    public Vector3 offset;

    private void LateUpdate()
    {
        if (player == null)
        {
            Destroy(gameObject);
            return;
        }

        transform.position = player.position + offset;
    }
}
