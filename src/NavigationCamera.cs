/*
 * A component holding a single public target Transform and no behaviour.
 */
using UnityEngine;

public class NavigationCamera : MonoBehaviour
{
    public Transform target;
}
