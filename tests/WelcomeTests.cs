/*
 * Tests of the welcome scene: text lookup in Chinese and English, the stripped and animated
 * display truck and trailer, saved colours and upgrade items on the truck, name entry, the stats
 * panel, the loading bar on Play and the leaderboard while signed out. Most tests begin with
 * Game.Start, and some pass key and value pairs to it that the scene then reads, such as the
 * width, the current truck, colours, items and the player name. Game.Frames advances the scene
 * before later checks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WelcomeTests
{
    /// <summary>
    /// Hierarchy paths of the display truck and trailer. With no CurrentTruck given, the tests
    /// expect the Renault clone.
    /// </summary>
    const string Truck = "Bg/Renault(Clone)", Trailer = "Bg/Container(Clone)";

    [Fact]
    public void LabelsAreTranslatedToChineseByDefault()
    {
        Game.Start("Welcome");

        Assert.Equal("开始", Game.Text("UI/Play/Text"));
        // Translated values can carry a trailing space.
        Assert.Equal("等级 ", LocalizationText.GetLocalizeTextByKey("Lvl "));
        // A missing key returns the fallback argument.
        Assert.Equal("fallback", LocalizationText.GetLocalizeTextByKey("no such key", "fallback"));
    }

    [Fact]
    public void EnglishIsUsedWhenChosenFirst_AndATranslationAnswersForItself()
    {
        // The host and dictionary are reset, and English is set, before the scene loads. This way
        // the language is in place when the labels are first filled.
        Host.Reset();
        LocalizationText.dictionary1.Clear();
        LocalizationText.Curlanguage = LocalizationText.GameLanguage.Language_EN;
        Scenes.Register();
        Host.LoadScene("Welcome");

        Assert.Equal("PLAY", Game.Text("UI/Play/Text"));
        Assert.Equal("Lvl ", LocalizationText.GetLocalizeTextByKey("Lvl "));

        Game.Start("Welcome");
        // A Chinese value used as a key returns itself. A missing key with no fallback gives an
        // empty string.
        Assert.Equal("开始", LocalizationText.GetLocalizeTextByKey("开始"));
        Assert.Equal("", LocalizationText.GetLocalizeTextByKey("no such key"));
    }

    [Fact]
    public void DisplayTruckAndTrailerAreStrippedSpinningAndHitched()
    {
        // A deliberately large step that the final assertion shows the scene overwrites with 0.02.
        Time.fixedDeltaTime = 0.5f;
        Game.Start("Welcome");
        // Running frames lets the changes made after startup show before the checks.
        Game.Frames();

        GameObject truck = Game.Find(Truck);
        Assert.Null(truck.GetComponent<RCC_CarControllerV3>());
        Assert.Null(truck.GetComponent<Rigidbody>());
        Assert.Null(truck.GetComponent<TruckDamage>());
        foreach (string part in new[] { "Wheel Colliders", "PlayerTraffic", "Chassis/Head/Interior", "Sounds", "All Contact Particles", "All Audio Sources" })
            Assert.Null(truck.transform.Find(part));
        Assert.Null(Game.Find(Trailer + "/Wheel Colliders"));
        Assert.Null(Game.Get<RCC_TruckTrailer>(Trailer));

        // Truck animators come first, then the trailer's, each in hierarchy order. So the expected
        // array is the truck's FL and RL followed by the trailer's LF, LM and LR.
        string[] spinning = truck.GetComponentsInChildren<Animator>(true).Select(a => a.name)
            .Concat(Game.Find(Trailer).GetComponentsInChildren<Animator>(true).Select(a => a.name)).ToArray();
        Assert.Equal(new[] { "FL", "RL", "LF", "LM", "LR" }, spinning);
        // The wheel's controller is the very object held in WelcomeInit.spin.
        Assert.Same(Game.Get<WelcomeInit>("Welcome").spin, Game.Get<Animator>(Truck + "/Wheel Models/FL").runtimeAnimatorController);

        // The trailer's hitch meets the truck's, in line behind it.
        Vector3 hitch = Game.Find(Truck + "/Static/ConnectPoint").transform.position;
        Vector3 trailerHitch = Game.Find(Trailer + "/Static/ConnectPoint").transform.position;
        // The third argument compares to three decimal places. Equal z plus a trailer local x of
        // zero puts the trailer in line.
        Assert.Equal(hitch.z, trailerHitch.z, 3);
        Assert.Equal(0f, Game.Find(Trailer).transform.localPosition.x, 3);

        // With no width passed, 1280 is what ends up saved.
        Assert.Equal(1280, PlayerPrefs.GetInt("width"));
        Assert.Equal("Grey", PlayerPrefs.GetString("sdm33433clrmrikelbmScania"));
        Assert.Equal(0.02f, Time.fixedDeltaTime);
    }

    [Fact]
    public void SavedColoursAndItemsDressTheDisplayTruck()
    {
        // Custom.MiddleItemsPos is a static list, so the entry is cleared in finally to keep it
        // out of other tests even if startup throws.
        Custom.MiddleItemsPos.Add(new Custom.UpgradePos { truck = "Daf", item = 2, pos = new Vector3(0, 1, 2), rot = new Vector3(0, 90, 0), scale = new Vector3(2, 2, 2) });
        try
        {
            Game.Start("Welcome", ("width", 800), ("height", 600), ("CurrentTruck", "Daf"),
                ("sdm33433clrmrikelmDaf", "Red"), ("sdm33433clrmrikelbmDaf", "Blue"), ("TruckMiddleItemDaf", 2), ("TruckTopItemDaf", 3));
            Game.Frames();
        }
        finally { Custom.MiddleItemsPos.Clear(); }

        string chassis = "Bg/Daf(Clone)/Chassis/";
        Material head = Game.Get<MeshRenderer>(chassis + "Head").sharedMaterial;
        Material body = Game.Get<MeshRenderer>(chassis + "Body").sharedMaterial;
        // The head takes its texture from the clrmrikelm key, and the body from the clrmrikelbm
        // key.
        Assert.Equal("Red", head.GetTexture("_DetailAlbedoMap").name);
        Assert.Equal("Blue", body.GetTexture("_DetailAlbedoMap").name);
        // Different colours need two separate materials.
        Assert.NotSame(head, body);

        Transform middle = Game.Find(chassis + "Upgrade/Middle/2(Clone)").transform;
        Assert.Equal(new Vector3(0, 1, 2), middle.localPosition);
        Assert.Equal(new Vector3(2, 2, 2), middle.localScale);
        // Rotation is checked through its Euler y angle with tolerance, matching the 90 degrees
        // registered above.
        Assert.Equal(90f, middle.localRotation.eulerAngles.y, 3);
        Assert.NotNull(Game.Find(chassis + "Head/Upgrade/Top/3(Clone)"));
        // No bottom item was saved, so Bottom stays empty.
        Assert.Equal(0, Game.Find(chassis + "Upgrade/Bottom").transform.childCount);
        Assert.Equal(800, Screen.width);
    }

    [Fact]
    public void OneColourForTopAndBottomSharesTheHeadMaterial()
    {
        Game.Start("Welcome", ("width", 800), ("sdm33433clrmrikelmRenault", "Green"), ("sdm33433clrmrikelbmRenault", "Green"));

        Material head = Game.Get<MeshRenderer>(Truck + "/Chassis/Head").sharedMaterial;
        // When both keys hold the same colour, the body reuses the head's material object instead
        // of getting its own.
        Assert.Same(head, Game.Get<MeshRenderer>(Truck + "/Chassis/Body").sharedMaterial);
        Assert.Equal("Green", head.GetTexture("_DetailAlbedoMap").name);
    }

    [Fact]
    public void GuestEntersAName()
    {
        Game.Start("Welcome");
        // A player with no saved name is asked for one, and the input field gets focus.
        Assert.True(Game.Shown("UI/EnterName"));
        Assert.True(Game.Get<InputField>("UI/EnterName/Bg/InputField").isFocused);

        Game.Get<InputField>("UI/EnterName/Bg/InputField").text = "Bob";
        Game.Click("UI/EnterName/Bg/OK");

        Assert.Equal("Bob", Prefs.Player);
        Assert.Equal("Bob", Game.Text("UI/Profile/Name"));
        Assert.False(Game.Shown("UI/EnterName"));
    }

    [Fact]
    public void EmptyNameStaysGuest_AndANamedPlayerIsNotAsked()
    {
        Game.Start("Welcome");
        // Pressing OK with an empty field keeps the name Guest.
        Game.Click("UI/EnterName/Bg/OK");
        Assert.Equal("Guest", Prefs.Player);
        Assert.Equal("Guest", Game.Text("UI/Profile/Name"));

        // A saved Player name skips the dialog.
        Game.Start("Welcome", ("Player", "Ann"));
        Assert.False(Game.Shown("UI/EnterName"));
    }

    [Fact]
    public void StatsPanelOpensAndCloses()
    {
        Game.Start("Welcome", ("Player", "Ann"));

        // Opening stats hides Play and ShowStats, and closing restores both.
        Game.Click("UI/ShowStats");
        Assert.True(Game.Shown("UI/Stats"));
        Assert.False(Game.Shown("UI/Play"));
        Assert.False(Game.Shown("UI/ShowStats"));

        Game.Click("UI/Stats/Close");
        Assert.False(Game.Shown("UI/Stats"));
        Assert.True(Game.Shown("UI/Play"));
        Assert.True(Game.Shown("UI/ShowStats"));
    }

    [Fact]
    public void PlayShowsTheLoadingBarThenLoadsMain()
    {
        Game.Start("Welcome", ("Player", "Ann"));

        Game.Click("UI/Play");
        Assert.True(Game.Shown("UI/LoadScreen"));
        Slider bar = Game.Get<Slider>("UI/LoadScreen/Panel/Slider");
        Text percent = Game.Get<Text>("UI/LoadScreen/Panel/Slider/Fill Area/Fill/Text");
        // After two frames the bar is partway and the scene is still Welcome. One more frame
        // completes the switch to Main.
        Game.Frames(2);
        Assert.Equal(0.6f, bar.value, 3);
        Assert.Equal("56% ", percent.text);
        Assert.Equal("Welcome", Host.SceneName);
        Game.Frames();
        Assert.Equal(1f, bar.value);
        Assert.Equal("99% ", percent.text);
        Assert.Equal("Main", Host.SceneName);
        Assert.NotNull(Game.Find("Truck/Renault"));
        // The Main scene loads without any exceptions being recorded by the host.
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void LeaderBoardToggleShowsLoadingThenErrorWhileSignedOut()
    {
        Game.Start("Welcome", ("Player", "Ann"));
        Toggle me = Game.Get<Toggle>("UI/LeaderBoard/Show/Me");

        // While signed out, switching the board ends on Error with Loading already hidden.
        me.isOn = false;
        Assert.False(Game.Shown("UI/LeaderBoard/Loading"));
        Assert.True(Game.Shown("UI/LeaderBoard/Error"));

        // The same choice again does not reload.
        Game.Find("UI/LeaderBoard/Error").SetActive(false);
        Game.Get<WelcomeInit>("Welcome").ChangeLeaderBoard("Me");
        Assert.False(Game.Shown("UI/LeaderBoard/Error"));

        // Switching the toggle back on reloads and shows Error again.
        me.isOn = true;
        Assert.True(Game.Shown("UI/LeaderBoard/Error"));
    }
}
