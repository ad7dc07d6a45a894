using UnityEngine;

/// <summary>
/// On the main camera: places the player's truck when the main scene starts and keeps it.
/// </summary>
public class Init : MonoBehaviour
{
    RCC_CarControllerV3 truck;

    void Awake()
    {
        GameObject go = Instantiate(Resources.Load("Truck/" + Prefs.CurrentTruck), GameObject.Find("Truck").transform) as GameObject;
        go.name = Prefs.CurrentTruck;

        // The Arrow follows the truck's head, as TruckList.Drive sets it for a new truck.
        if (GameObject.Find("Truck/Arrow"))
        {
            GameObject.Find("Truck/Arrow").GetComponent<UnityStandardAssets.Utility.FollowTarget>().target = go.transform.Find("Chassis/Head").transform;
        }
        SetTruck();
    }

    public void SetTruck()
    {
        truck = FindObjectOfType<RCC_CarControllerV3>();
    }
}
