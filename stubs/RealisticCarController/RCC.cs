// Stand-in for Realistic Car Controller: only the members this game calls.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool engineRunning;
    public float fuelInput;
    public bool automaticGear;
}

public class RCC_Chassis : MonoBehaviour
{
}

public class RCC_TruckTrailer : MonoBehaviour
{
    public RCC_CarControllerV3 carController;
}

public class RCC_WheelCollider : MonoBehaviour
{
    public RCC_CarControllerV3 carController;

    // Takes the car controller of the trailer this wheel belongs to.
    public void SetCarController()
    {
        Transform t = transform.parent;
        while (t.GetComponent<RCC_TruckTrailer>() == null)
        {
            t = t.parent;
        }
        carController = t.GetComponent<RCC_TruckTrailer>().carController;
    }
}

public class RCC_Settings
{
    /// <summary>
    /// RCC_Settings is a plain class created with new in this stub; in Realistic Car Controller it
    /// is a ScriptableObject asset loaded from Resources.
    /// </summary>
    public static RCC_Settings instance = new RCC_Settings();
    public float fixedTimeStep = 0.02f;
}

public class RCC_MobileButtons : MonoBehaviour
{
    RCC_CarControllerV3 carController;

    public void SetController()
    {
        carController = FindObjectOfType<RCC_CarControllerV3>();
    }
}

public class RCC_DashboardInputs : MonoBehaviour
{
    RCC_CarControllerV3 carController;

    public void SetLabels()
    {
        carController = FindObjectOfType<RCC_CarControllerV3>();
    }
}
