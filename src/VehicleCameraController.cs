using UnityEngine;

public class VehicleCameraController : MonoBehaviour
{
    RCC_CarControllerV3 truck;

    // Follows the truck now driven.
    public void SetCamera()
    {
        truck = FindObjectOfType<RCC_CarControllerV3>();
    }
}
