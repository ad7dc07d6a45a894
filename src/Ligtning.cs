/*
 * A component with one public float, rainIntensity, and no behaviour.
 */
using UnityEngine;

public class Ligtning : MonoBehaviour
{
    public float rainIntensity;
}
