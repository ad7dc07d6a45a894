// Stand-in for Time of Day: only the sky members this game calls.
using UnityEngine;

public class TOD_Sky : MonoBehaviour
{
    public TOD_CloudParameters Clouds = new TOD_CloudParameters();
    public TOD_AtmosphereParameters Atmosphere = new TOD_AtmosphereParameters();
}

[System.Serializable]
public class TOD_CloudParameters
{
    public float Coverage;
    public float Attenuation;
    public float Sharpness;
    public float Brightness;
}

[System.Serializable]
public class TOD_AtmosphereParameters
{
    public float Brightness;
    public float Fogginess;
}
