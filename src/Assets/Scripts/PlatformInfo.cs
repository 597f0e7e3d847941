/*
 * InArea tells whether an object's position plus offset lies within radius of this platform's
 * center, ignoring height.
 */
using Melmenix;
using UnityEngine;

public class PlatformInfo : MonoBehaviour
{
    public float radius;

    public bool InArea(GameObject obj, Vector3 offset)
    {
        Vector3 fromCenter = obj.transform.position + offset - transform.position;
        return fromCenter.ChangeY(0).magnitude <= radius;
    }
}
