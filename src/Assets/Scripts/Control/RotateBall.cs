/*
 * Spins the object each frame by rotate degrees per second.
 */
using UnityEngine;

public class RotateBall : MonoBehaviour
{
    public Vector3 rotate;
    void Update()
    {
        transform.Rotate(rotate*Time.deltaTime);
    }
}
