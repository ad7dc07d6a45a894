/*
 * Each frame, after all Update calls, moves this object to the target's position plus a fixed
 * offset.
 */
namespace UnityStandardAssets.Utility
{
    using UnityEngine;

    public class FollowTarget : MonoBehaviour
    {
        public Transform target;
        public Vector3 offset = new Vector3(0f, 7.5f, 0f);

        private void LateUpdate()
        {
            transform.position = target.position + offset;
        }
    }
}
