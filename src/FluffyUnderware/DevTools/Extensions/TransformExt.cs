/*
 * Transform helpers: one copies world position, world rotation and local scale from another
 * transform, and one sets hide flags on direct children.
 */
using UnityEngine;

namespace FluffyUnderware.DevTools.Extensions
{
    public static class TransformExt
    {
        public static void CopyFrom(this Transform t, Transform other)
        {
            t.position = other.position;
            t.rotation = other.rotation;
            // Local scale is copied as it is, so under differently scaled parents the world size
            // can differ.
            t.localScale = other.localScale;
        }

        public static void SetChildrenHideFlags(this Transform t,HideFlags flags)
        {
            // A null transform does nothing, and grandchildren keep their own flags.
            if (t != null)
                for (int i = 0, cc = t.childCount; i < cc; i++)
                    t.GetChild(i).hideFlags = flags;

        }
    }
}
