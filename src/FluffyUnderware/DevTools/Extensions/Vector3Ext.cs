/*
 * Vector helpers: a signed angle between two vectors about a normal, rotating a point about an
 * origin, and dropping z to get a Vector2.
 */
using UnityEngine;

namespace FluffyUnderware.DevTools.Extensions
{
    public static class Vector3Ext
    {

        public static float AngleSigned(this Vector3 a, Vector3 b, Vector3 normal)
        {
            // Atan2 of the triple product and the dot gives degrees in (-180, 180]. The result is
            // positive when Cross(a, b) points along normal.
            return Mathf.Atan2(Vector3.Dot(normal, Vector3.Cross(a, b)), Vector3.Dot(a, b)) * Mathf.Rad2Deg;
        }

        public static Vector3 RotateAround(this Vector3 point, Vector3 origin, Quaternion rotation)
        {
            Vector3 _dir = point - origin;    // get point direction relative to origin
            _dir = rotation * _dir; // rotate it
            return origin + _dir;
        }

        public static Vector2 ToVector2(this Vector3 v)
        {
            // The z component is discarded.
            return new Vector2(v.x, v.y);
        }

    }

}
