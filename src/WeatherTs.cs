/*
 * Runs a repeating rain cycle: after a random wait in minutes, rain fades in toward a random
 * intensity, and later fades out while a new wait, duration and intensity are drawn. A coroutine
 * ticking once per second counts minutes and sets the startRain and stopRain flags. Update reads
 * those flags, eases currentIntensity a little each frame and passes every step to SetRain.
 * SetRain turns that single level into sky, fog, road and windshield values, using the baseline
 * captured in Awake. The same coroutine also applies the wiper speed requested through wiperSpeed,
 * using the wiper objects that SetWipers looks up from Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DigitalRuby.RainMaker;

public class WeatherTs : MonoBehaviour
{
    private TOD_Sky sky;
    private Ligtning ligtning;
    private RainScript rainParticle;
    /// <summary>
    /// Wait in minutes before the next rain; after each stop it is drawn again between
    /// rainMinuteMin and rainMinuteMax.
    /// </summary>
    public float rainMinute;
    [Range(0f, 10f)]
    public float rainMinuteMin = 2;
    [Range(0f, 10f)]
    public float rainMinuteMax = 4;

    [Range(1f, 10f)]
    public float durationMin = 2;
    [Range(1f, 10f)]
    public float durationMax = 5;

    /// <summary>
    /// Minutes the rain lasts, counted from the tick on which it started.
    /// </summary>
    private float duration;
    /// <summary>
    /// Level the fade-in heads for, drawn between 0.6 and 1.
    /// </summary>
    private float intensity;
    /// <summary>
    /// Level actually applied through SetRain, eased toward intensity or toward 0.
    /// </summary>
    private float currentIntensity;
    /// <summary>
    /// Baseline values; SetRain offsets from these, so SetRain(0) restores coverage, attenuation,
    /// both brightness values and fog distance.
    /// </summary>
    private float orjCoverage;
    private float orjAttenuation;
    private float orjBrightness;
    private float orjFog;
    private float orjCloudBrightness;
    private Transform wipers;

    /// <summary>
    /// Awake sets gloss 0.7 and occlusion 0.5 on these, the same values SetRain(0) gives.
    /// </summary>
    public Material[] RoadMaterials = new Material[0];

    private Material rainDrops;

    WiperAnim wiper1Anim, wiper2Anim;
    private Animator anmtr1, anmtr2;
    /// <summary>
    /// 1 is slow, 2 is full speed and 0 is off; the coroutine reads it once per tick, and any other
    /// value is ignored.
    /// </summary>
    [HideInInspector]
    public int wiperSpeed;
    /// <summary>
    /// Ticks since the last rain start or stop; both events reset it.
    /// </summary>
    public float timer;
    private float minutes;
    /// <summary>
    /// A single instance is reused by every tick.
    /// </summary>
    private WaitForSeconds shortWait = new WaitForSeconds(1);
    private bool startRain = false;
    private bool stopRain = false;
    private bool isWiperSpeed1Set, isWiperSpeed2Set;
    void Awake()
    {
        sky = GameObject.Find("Assets/Sky Dome").GetComponent<TOD_Sky>();
        rainParticle = GameObject.Find("Assets").transform.Find("Rain").GetComponent<RainScript>();
        ligtning = rainParticle.transform.Find("Ligtning").GetComponent<Ligtning>();

        orjCoverage = sky.Clouds.Coverage;
        orjAttenuation = sky.Clouds.Attenuation;
        orjBrightness = sky.Atmosphere.Brightness;
        orjCloudBrightness = sky.Clouds.Brightness;
        orjFog = RenderSettings.fogEndDistance;
        foreach (Material m in RoadMaterials)
        {
            m.SetFloat("_GlossMapScale", 0.7f);
            m.SetFloat("_OcclusionStrength", 0.5f);
        }

        // rainMinute and duration are in minutes and are compared against the tick count in
        // UpdateEverySecond.
        rainMinute = UnityEngine.Random.Range(rainMinuteMin, rainMinuteMax);
        duration = UnityEngine.Random.Range(durationMin, durationMax);
        // Every value is drawn in Awake so the first cycle is random too.
        intensity = UnityEngine.Random.Range(0.6f, 1f);
        StartCoroutine(UpdateEverySecond());
    }

    
    void Start()
    {
        SetWipers();
    }

    public void SetWipers()
    {
        wipers = FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head/Interior/Wiper");
        rainDrops = wipers.Find("Rain").GetComponent<MeshRenderer>().sharedMaterial;

        wiper1Anim = wipers.Find("Wiper1").GetComponent<WiperAnim>();
        wiper2Anim = wipers.Find("Wiper2").GetComponent<WiperAnim>();


        anmtr1 = wipers.Find("Wiper1").GetComponent<Animator>();
        anmtr2 = wipers.Find("Wiper2").GetComponent<Animator>();
    }

 
    void Update()
    {
        if (startRain)
        {
            // Lerp with t = deltaTime * 0.1 closes about a tenth of the remaining gap per second;
            // at 60 fps, easing from 0 toward 0.8 first moves to about 0.0013.
            if (currentIntensity != intensity)
            {
                currentIntensity = Mathf.Lerp(currentIntensity, intensity, Time.deltaTime * 0.1f);
                SetRain(currentIntensity);
                if (currentIntensity == intensity)
                {
                    startRain = false;
                }
            }
        }
        if (stopRain)
        {
            if (currentIntensity != 0)
            {
                currentIntensity = Mathf.Lerp(currentIntensity, 0f, Time.deltaTime * 0.1f); ;
                SetRain(currentIntensity);
                // An ease of this kind only approaches 0, so it snaps at 0.05; SetRain(0) then
                // hides the rain objects.
                if (currentIntensity <= 0.05f)
                {
                    currentIntensity = 0;
                    SetRain(0);
                    stopRain = false;
                }
            }
        }
        

    }

    /// <summary>
    /// Loops forever, one pass per second; minutes = timer / 60, so with rainMinute 2.5 the rain
    /// starts on tick 150.
    /// </summary>
    IEnumerator UpdateEverySecond()
    {
        while (true)
        {
            timer++;
            minutes = timer / 60;
            if (!startRain)
            {
                // Starting resets the clock so that duration is measured from here, and shows the
                // rain, the lightning and the windshield drops; Update then fades them in.
                if (rainMinute <= minutes)
                {
                    startRain = true;
                    stopRain = false;
                    timer = 0;
                    minutes = 0;
                    rainParticle.gameObject.SetActive(true);
                    ligtning.gameObject.SetActive(true);
                    sky.transform.Find("Lightning").gameObject.SetActive(true);
                    wipers.transform.Find("Rain").gameObject.SetActive(true);
                    wipers.transform.Find("Rain2").gameObject.SetActive(true);
                }
            }
            if (startRain)
            {
                // While startRain is still set, reaching duration switches to fade-out, restarts
                // the clock for the next wait and draws new values for the next cycle.
                if (!stopRain && duration <= minutes)
                {
                    stopRain = true;
                    startRain = false;
                    timer = 0;
                    minutes = 0;
                    rainMinute = UnityEngine.Random.Range(rainMinuteMin, rainMinuteMax);
                    duration = UnityEngine.Random.Range(durationMin, durationMax);
                    intensity = UnityEngine.Random.Range(0.6f, 1f);
                }
            }

            // The flags make each speed apply once, not on every tick; setting one clears the other,
            // so a speed chosen again applies again. Speed 1 slows both animators and the wiper
            // sound pitch to 0.7.
            if (!isWiperSpeed1Set && wiperSpeed == 1)
            {
                wipers.transform.Find("Wiper1").gameObject.SetActive(true);
                wipers.transform.Find("Wiper2").gameObject.SetActive(true);
                isWiperSpeed1Set = true;
                isWiperSpeed2Set = false;
                anmtr1.speed = 0.7f;
                anmtr2.speed = 0.7f;
                GetComponent<AudioSource>().pitch = 0.7f;
                if (!GetComponent<AudioSource>().isPlaying)
                {
                    GetComponent<AudioSource>().Play();
                }
            }

            // Speed 2 runs both animators and the wiper sound pitch at 1.
            if (!isWiperSpeed2Set && wiperSpeed == 2)
            {
                wipers.transform.Find("Wiper1").gameObject.SetActive(true);
                wipers.transform.Find("Wiper2").gameObject.SetActive(true);
                isWiperSpeed2Set = true;
                isWiperSpeed1Set = false;
                anmtr1.speed = 1f;
                anmtr2.speed = 1f;
                GetComponent<AudioSource>().pitch = 1f;
                if (!GetComponent<AudioSource>().isPlaying)
                {
                    GetComponent<AudioSource>().Play();
                }
            }

            // Runs only if a speed had been applied; it calls off on both WiperAnim components and
            // stops the sound, but leaves the wiper objects active.
            if ((isWiperSpeed1Set || isWiperSpeed2Set) && wiperSpeed == 0)
            {
                isWiperSpeed1Set = false;
                isWiperSpeed2Set = false;
                wiper2Anim.off();
                wiper1Anim.off();
                GetComponent<AudioSource>().Stop();
            }
            yield return shortWait;
        }
    }
    /// <summary>
    /// Maps one rain level to every effect as linear offsets; at 0.8, fog end drops by 480,
    /// atmosphere brightness by 0.4, coverage rises by 0.4, road gloss becomes 0.86 and occlusion
    /// 0.26.
    /// </summary>
    public void SetRain(float value)
    {
        ligtning.rainIntensity = value;
        rainParticle.RainIntensity = value;
        sky.Atmosphere.Fogginess = value;
        sky.Clouds.Coverage = orjCoverage + (value*0.5f);
        sky.Clouds.Attenuation =  orjAttenuation- (value*0.1f);
        sky.Clouds.Sharpness = value;
        sky.Clouds.Brightness = orjCloudBrightness - (value * 0.3f);
        sky.Atmosphere.Brightness = orjBrightness-(value*0.5f);
        RenderSettings.fogEndDistance = orjFog - (value*600f);
        
        // The windshield drop alpha follows the level directly.
        rainDrops.color =new Color(1, 1, 1, value);

        foreach (Material m in RoadMaterials)
        {
            m.SetFloat("_GlossMapScale",0.7f+(value*0.2f));
            m.SetFloat("_OcclusionStrength", 0.5f-(value*0.3f));
        }

        // Only an exact 0, which the fade-out snap provides, hides the objects that the coroutine
        // showed at rain start.
        if (value == 0)
        {
            rainDrops.color = new Color(1, 1, 1, 0);
            rainParticle.gameObject.SetActive(false);
            sky.transform.Find("Lightning").gameObject.SetActive(false);
            ligtning.gameObject.SetActive(false);
            wipers.transform.Find("Rain").gameObject.SetActive(false);
            wipers.transform.Find("Rain2").gameObject.SetActive(false);
        }
    }
}
