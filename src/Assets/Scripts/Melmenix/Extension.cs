/*
 * Vector3 helpers. ChangeX and ChangeY return a copy with one axis replaced, leaving the caller's
 * struct unchanged. RotateDistanceCenter turns an offset by Euler angles about a center.
 * IsVisibleFrom tests a renderer's bounding box against the camera's frustum planes.
 */
using UnityEngine;

namespace Melmenix
{
    public static class Extension
    {
        public static Vector3 ChangeX(this Vector3 vector, float x)
        {
            vector.x = x;
            return vector;
        }

        public static Vector3 ChangeY(this Vector3 vector, float y)
        {
            vector.y = y;
            return vector;
        }

        public static Vector3 RotateDistanceCenter(Vector3 center, Vector3 distance, Vector3 angles)
        {
            return center + Quaternion.Euler(angles) * distance;
        }

        public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
        {
            Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
            return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
        }
    }
}
