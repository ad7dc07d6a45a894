using UnityEngine;

public class DashboardButtons : MonoBehaviour
{
    RCC_CarControllerV3 truck;

    // Binds the buttons to the truck now driven.
    public void SetButtons()
    {
        truck = FindObjectOfType<RCC_CarControllerV3>();
    }
}
