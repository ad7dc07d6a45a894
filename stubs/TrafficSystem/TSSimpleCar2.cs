// Stand-in for the traffic system's car: only the member this game calls.
using UnityEngine;

public class TSSimpleCar2 : MonoBehaviour
{
    RCC_CarControllerV3 player;

    // The traffic car looks up the truck now driven.
    public void UpdateTS()
    {
        player = FindObjectOfType<RCC_CarControllerV3>();
    }
}
