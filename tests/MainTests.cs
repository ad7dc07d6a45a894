/*
 * Checks main- and welcome-scene features outside the garage: parachute and free-coin rewards with
 * wall-clock cooldowns, rain and wipers, the native ad panel, score-panel order, the arrow and
 * water, and extension methods. Cooldowns are made due by writing past times into private DateTime
 * fields through Expire, time advances with Game.Frames, mostly in one-second steps, and console
 * output is captured where the ad calls only print.
 */
using System;
using System.IO;
using System.Reflection;
using DigitalRuby.RainMaker;
using FluffyUnderware.DevTools.Extensions;
using UnityEngine;
using Xunit;

public class MainTests
{
    const string Para = "UI/ParachuteGoods";

    // The cooldowns run on the wall clock: a test moves a due time into the past instead of waiting.
    static void Expire(object owner, string field)
    {
        // The field must be a private instance field declared on the owner's own class; otherwise
        // GetField gives null and SetValue throws.
        owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(owner, DateTime.Now.AddSeconds(-1));
    }

    [Fact]
    public void ParachuteIsOfferedAfterTheCooldown_AndYesPaysAfterTheVideo()
    {
        Game.Start("Main", ("Money", 1000));
        ParachuteGoods para = Game.Get<ParachuteGoods>(Para);
        Game.Frames();
        Assert.False(Game.Shown(Para + "/Parachute"));

        // Expiring the cooldown brings the parachute on the next frame; tapping it hides it, opens
        // WatchAds and already starts a new cooldown.
        Expire(para, "nextWatchDateTime");
        Game.Frames();
        Assert.True(Game.Shown(Para + "/Parachute"));

        Game.Click(Para + "/Parachute");
        Assert.False(Game.Shown(Para + "/Parachute"));
        Assert.True(Game.Shown(Para + "/WatchAds"));
        Assert.False(para.IsCoolingDownOver());

        Game.Click(Para + "/WatchAds/Yes");
        // Yes takes 1,000 to 26,000, so the reward is 25,000.
        Assert.Equal(26000f, Prefs.Money);
        Assert.False(Game.Shown(Para + "/WatchAds"));
        Assert.True(Game.Shown(Para + "/Reward"));

        // A restart keeps the saved due time, here already past.
        Game.Start("Main", ("ParachuteCD", DateTime.Now.AddSeconds(-5).ToString()));
        Game.Frames();
        Assert.True(Game.Shown(Para + "/Parachute"));
    }

    [Fact]
    public void ParachuteLeavesAfterTwentySeconds_IsSkippedOnceTheThreeTrucksAreOwned_AndNoPaysNothing()
    {
        Game.Start("Main");
        ParachuteGoods para = Game.Get<ParachuteGoods>(Para);
        Expire(para, "nextWatchDateTime");
        Game.Frames();
        Assert.True(Game.Shown(Para + "/Parachute"));
        // Expiring DelayTimeToAD makes an untouched parachute leave, with a new cooldown already
        // running.
        Expire(para, "DelayTimeToAD");
        Game.Frames();
        Assert.False(Game.Shown(Para + "/Parachute"));
        Assert.False(para.IsCoolingDownOver());

        Expire(para, "nextWatchDateTime");
        Game.Frames();
        Game.Click(Para + "/Parachute");
        Game.Click(Para + "/WatchAds/No");
        Assert.False(Game.Shown(Para + "/WatchAds"));
        Assert.Equal(0f, Prefs.Money);
        Expire(para, "nextWatchDateTime");
        Game.Frames();
        Assert.True(Game.Shown(Para + "/Parachute"));

        // With Daf, Iveco and Volvo owned the due parachute is not shown and the cooldown starts
        // over.
        Game.Start("Main", ("BoughtDaf", 1), ("BoughtIveco", 1), ("BoughtVolvo", 1));
        para = Game.Get<ParachuteGoods>(Para);
        Expire(para, "nextWatchDateTime");
        Game.Frames();
        Assert.False(Game.Shown(Para + "/Parachute"));
        Assert.False(para.IsCoolingDownOver());
    }

    [Fact]
    public void FreeCoinsAreReadyAtFirstStart_ThenCoolDown_AndARestartKeepsTheSavedTime()
    {
        Game.Start("Main");
        FreeCoinsCtrl free = Game.Get<FreeCoinsCtrl>("UI/FreeCoins");
        // No FreeCD is saved, so the coins are ready at first start; the Free tap first shows
        // DelayTime, whose three-second delay has not passed yet.
        Assert.True(free.IsCoolingDownOver());

        Game.Click("UI/DashBoard/Free");
        Assert.True(Game.Shown("UI/FreeCoins/DelayTime"));
        Assert.False(free.Delay3SecondsIsFinish());

        // FreeSuccess saves the cooldown's end as FreeCD; the pattern accepts two readings to
        // allow for time passing between the calls.
        free.FreeSuccess();
        Assert.False(free.IsCoolingDownOver());
        Assert.Matches(@"^00:00:2[34]$", free.GetCoolingDownTime());
        Assert.True(DateTime.Parse(PlayerPrefs.GetString("FreeCD")) > DateTime.Now);

        Game.Start("Main", ("FreeCD", DateTime.Now.AddHours(1).ToString()));
        Assert.Matches(@"^(00:59:5\d|01:00:00)$", Game.Get<FreeCoinsCtrl>("UI/FreeCoins").GetCoolingDownTime());
    }

    [Fact]
    public void RainComesAndGoes_AndTheWipersTakeTheirSpeeds()
    {
        Game.Start("Main");
        WeatherTs weather = UnityEngine.Object.FindObjectOfType<WeatherTs>();
        TOD_Sky sky = Game.Get<TOD_Sky>("Assets/Sky Dome");
        string wiper = "Truck/Renault/Chassis/Head/Interior/Wiper";
        float fog = RenderSettings.fogEndDistance;
        weather.rainMinute = 0f;

        Game.Frames(10, 1f);
        Assert.True(Game.Shown("Assets/Rain"));
        Assert.True(Game.Shown("Assets/Sky Dome/Lightning"));
        Assert.True(Game.Shown(wiper + "/Rain"));
        float rain = Game.Get<RainScript>("Assets/Rain").RainIntensity;
        // One intensity drives fog, lightning, fog distance and road gloss: rain 0.5 takes 300 off
        // the starting fog end distance and sets gloss to 0.7 + 0.1 = 0.8.
        Assert.InRange(rain, 0.01f, 1f);
        Assert.Equal(rain, sky.Atmosphere.Fogginess);
        Assert.Equal(rain, Game.Get<Ligtning>("Assets/Rain/Ligtning").rainIntensity);
        Assert.Equal(fog - rain * 600f, RenderSettings.fogEndDistance, 3);
        Assert.Equal(0.7f + rain * 0.2f, weather.RoadMaterials[0].GetFloat("_GlossMapScale"), 3);

        // Speed 2 runs Wiper1 at animator speed 1 with its sound; speed 0 stops the sound at once.
        weather.wiperSpeed = 2;
        Game.Frames(1, 1f);
        Assert.True(Game.Shown(wiper + "/Wiper1"));
        Assert.Equal(1f, Game.Get<Animator>(wiper + "/Wiper1").speed);
        Assert.True(weather.GetComponent<AudioSource>().isPlaying);
        weather.wiperSpeed = 0;
        Game.Frames(1, 1f);
        Assert.False(weather.GetComponent<AudioSource>().isPlaying);
        // The wiper leaves at the end of its stroke, when the animation calls EndFrame.
        Game.Get<WiperAnim>(wiper + "/Wiper1").EndFrame();
        Assert.False(Game.Shown(wiper + "/Wiper1"));
        foreach (int speed in new[] { 1, 2, 1 })
        {
            weather.wiperSpeed = speed;
            Game.Frames(1, 1f);
        }
        Assert.True(Game.Shown(wiper + "/Wiper1"));
        Assert.Equal(0.7f, Game.Get<Animator>(wiper + "/Wiper2").speed);
        Assert.Equal(0.7f, weather.GetComponent<AudioSource>().pitch);

        // A large timer ends the rain within sixty one-second frames: fogginess drops to 0 and fog
        // end distance returns exactly to its start.
        weather.timer = 10000f;
        Game.Frames(60, 1f);
        Assert.False(Game.On("Assets/Rain"));
        Assert.False(Game.On("Assets/Sky Dome/Lightning"));
        Assert.False(Game.On(wiper + "/Rain"));
        Assert.Equal(0f, sky.Atmosphere.Fogginess);
        Assert.Equal(fog, RenderSettings.fogEndDistance);
    }

    [Fact]
    public void NativeAdPanelShowsOnOppoThenItsButtonThenCloses()
    {
        // finally restores Console.Out even if an assert fails, so later tests print normally.
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            Game.Start("Welcome", ("Player", "Ann"));
            Assert.True(Game.Shown("UI/NativeAd/Panel"));
            // With one-second frames the panel shows at once, the big native ad is printed by two
            // seconds, Next appears by three and the panel closes by six.
            Game.Frames(2, 1f);
            Assert.Contains("big native ad would show at the bottom", log.ToString());
            Assert.False(Game.Shown("UI/NativeAd/Panel/Next"));
            Game.Frames(1, 1f);
            Assert.True(Game.Shown("UI/NativeAd/Panel/Next"));
            Game.Frames(3, 1f);
            Assert.False(Game.Shown("UI/NativeAd/Panel"));

            Game.Click("UI/Privacy");
            Game.Click("UI/Quit");
            Game.Click("UI/MoreGames");
            Assert.Contains("privacy policy would show", log.ToString());
            Assert.Contains("quit dialog would show", log.ToString());
            Assert.Contains("more-games page would show", log.ToString());
            Assert.Contains("banner would show at the top", log.ToString());
        }
        finally { Console.SetOut(console); }

        // Game.Start's steps are repeated by hand to pick VIVO instead of OPPO; on VIVO no native
        // ad panel shows.
        Host.Reset();
        CytarenSdk.Instance.CurrentSdkType = AdSdkType.VIVO;
        Scenes.Register();
        Host.LoadScene("Welcome");
        Assert.False(Game.Shown("UI/NativeAd/Panel"));
    }

    [Fact]
    public void ScorePanelsTakeTheirFixedSlots()
    {
        Game.Start("Main");
        Transform ui = Game.Find("UI").transform;

        Game.Click("UI/DashBoard/Results");
        // chengji2 must sit at child index 10 of UI, or last when UI has fewer children;
        // reactivated chengji goes to index 19 by the same rule.
        Assert.Same(Game.Find("UI/chengji2").transform, ui.GetChild(Math.Min(10, ui.childCount - 1)));

        Game.Click("UI/chengji/Close");
        Game.Find("UI/chengji").SetActive(true);
        Assert.Same(Game.Find("UI/chengji").transform, ui.GetChild(Math.Min(19, ui.childCount - 1)));
    }

    [Fact]
    public void ArrowFollowsTheTruck_AndTheWaterScrolls()
    {
        Game.Start("Main");
        Transform head = Game.Find("Truck/Renault/Chassis/Head").transform;
        Game.Find("Truck/Renault").transform.position = new Vector3(10, 0, 5);

        Game.Frames(2, 1f);

        Assert.Equal(head.position + new Vector3(0, 7.5f, 0), Game.Find("Truck/Arrow").transform.position);
        Vector4 offset = Game.Get<MeshRenderer>("Assets/Water").sharedMaterial.GetVector("_WaveOffset");
        // The offset is WaveSpeed times 2 s / 20 × 0.1, so 0.01 per unit of speed; z is wrapped
        // into [0, 1) with Mathf.Repeat, x is compared unwrapped.
        Vector4 expected = Game.Get<MeshRenderer>("Assets/Water").sharedMaterial.GetVector("WaveSpeed") * (2f / 20f * 0.1f);
        Assert.Equal(expected.x, offset.x, 4);
        Assert.Equal(Mathf.Repeat(expected.z, 1f), offset.z, 4);
    }

    [Fact]
    public void ExtensionsConvertColoursTrimAndTurnVectors()
    {
        // 0x80 gives 128/255, about 0.50 in alpha; a bad digit or a missing # gives white.
        Color orange = "#FF8000".ColorFromHtml();
        Assert.Equal(new Color(1f, 128 / 255f, 0f, 1f), orange);
        Assert.Equal(0.5f, "#FF800080".ColorFromHtml().a, 2);
        Assert.Equal(Color.white, "#FFF".ColorFromHtml());
        Assert.Equal(Color.white, "#GG0000".ColorFromHtml());
        Assert.Equal(Color.white, "FF8000".ColorFromHtml());

        Assert.Equal("Truck", "myTruck".TrimStart("MY"));
        Assert.Equal("my", "myTruck".TrimEnd("truck"));
        Assert.Equal("myTruck", "myTruck".TrimEnd("car"));

        Assert.Equal(90f, new Vector3(1, 0, 0).AngleSigned(new Vector3(0, 0, 1), new Vector3(0, -1, 0)), 3);
        Assert.Equal(-90f, new Vector3(1, 0, 0).AngleSigned(new Vector3(0, 0, 1), new Vector3(0, 1, 0)), 3);
        // (2,0,0) is 1 from the pivot (1,0,0); 90° about y turns that offset to (0,0,-1), giving
        // (1,0,-1).
        Vector3 turned = new Vector3(2, 0, 0).RotateAround(new Vector3(1, 0, 0), Quaternion.Euler(0, 90, 0));
        Assert.Equal(1f, turned.x, 4);
        Assert.Equal(-1f, turned.z, 4);
        Assert.Equal(new Vector2(1, 2), new Vector3(1, 2, 3).ToVector2());

        var parent = new GameObject("Parent");
        var child = new GameObject("Child");
        child.transform.parent = parent.transform;
        parent.transform.position = new Vector3(0, 0, 4);
        // CopyFrom gives the copy the child's world position, (0,0,4) inherited from its parent.
        parent.transform.SetChildrenHideFlags(HideFlags.HideInHierarchy);
        Assert.Equal(HideFlags.HideInHierarchy, child.transform.hideFlags);
        var copy = new GameObject("Copy").transform;
        copy.CopyFrom(child.transform);
        Assert.Equal(new Vector3(0, 0, 4), copy.position);
    }
}
