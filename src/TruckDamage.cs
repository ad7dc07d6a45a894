using UnityEngine;

// Only stripped from the menu's display truck by WelcomeInit.
public class TruckDamage : MonoBehaviour
{
}
