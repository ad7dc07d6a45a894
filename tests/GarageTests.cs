/*
 * Exercises the main scene's garage the way a player would, through taps with Game, and calls
 * TruckList directly where a tap would take several steps. Every test starts a fresh scene with
 * Game.Start and its own saved prefs, most then open the garage with OpenGarage, and each reads
 * Prefs, PlayerPrefs and the scene objects to see what changed. The constants are the scene paths
 * those taps and reads use.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

public class GarageTests
{
    const string List = "UI/Menu/Garage/TruckList", Cards = List + "/ScrollView/Viewport/Content", Detail = List + "/Detail/Panel";
    const string Buy = "UI/Menu/Garage/Buy", Trailers = "UI/Menu/Garage/Trailers/ScrollView/Viewport/Content";

    /// <summary>
    /// Two taps, the dashboard's Menu and then the menu's Garage tab, so both buttons must be shown
    /// and interactable; the TruckList returned belongs to the current scene, which is why tests
    /// that restart call this again.
    /// </summary>
    static TruckList OpenGarage()
    {
        Game.Click("UI/DashBoard/Menu");
        Game.Click("UI/Menu/Tabs/Garage");
        return Game.Get<TruckList>(List);
    }

    // The preview shows one card at a time: step right to the truck, then tap its card.
    static void TapCard(string truck)
    {
        // The number of Right taps is the truck's index in Scenes.TruckNames, so this counts on
        // the preview starting at the first truck, as after a fresh start: Daf takes one tap, and
        // only then is its card active to be tapped.
        for (int i = 0; i < System.Array.IndexOf(Scenes.TruckNames, truck); i++) Game.Click(List + "/Right");
        Game.Click(Cards + "/" + truck + "/TruckButton");
    }

    [Fact]
    public void GarageListsTrucksAndTrailersWithPricesLocksAndOwnership()
    {
        Game.Start("Main");
        OpenGarage();

        // Cards follow Scenes.TruckNames order and only the shown truck's card is active; at a
        // fresh start that is Renault, owned and driven, so Owned replaces its price.
        Assert.Equal(Scenes.TruckNames, Game.Find(Cards).transform.Cast<Transform>().Select(c => c.name));
        Assert.True(Game.On(Cards + "/Renault"));
        Assert.False(Game.On(Cards + "/Daf"));
        Assert.True(Game.On(Cards + "/Renault/Header/Driving"));
        Assert.True(Game.On(Cards + "/Renault/Price/Owned"));
        Assert.False(Game.On(Cards + "/Renault/Price/Value"));
        Assert.Equal("$20,000", Game.Text(Cards + "/Daf/Price/Value"));
        Assert.Equal("410 马力", Game.Text(Cards + "/Daf/HP/Value"));
        // The Lvl badge marks a card the saved level does not yet reach: Volvo's reads level 3,
        // while Daf has none at the starting level.
        Assert.False(Game.On(Cards + "/Daf/Lvl"));
        Assert.True(Game.On(Cards + "/Volvo/Lvl"));
        Assert.Equal("等级 3", Game.Text(Cards + "/Volvo/Lvl/Text"));
        Assert.Equal(4 * 210 + 40, Game.Find(Cards).GetComponent<RectTransform>().sizeDelta.y);

        Assert.Equal(Scenes.TrailerNames, Game.Find(Trailers).transform.Cast<Transform>().Select(c => c.name));
        Assert.Equal("集装箱", Game.Text(Trailers + "/Container/Header/Text"));
        Assert.True(Game.On(Trailers + "/Woods/Lvl"));
        // A level-locked trailer's picture is dimmed to alpha 120/255, about 0.47, and tapping it
        // opens no buy dialog, while the unlocked, unowned FlatBed opens one.
        Assert.Equal(120 / 255f, Game.Get<Image>(Trailers + "/Woods/Truck").color.a, 3);
        Game.Click(Trailers + "/Woods");
        Assert.False(Game.Shown(Buy));
        Game.Click(Trailers + "/FlatBed");
        Assert.True(Game.Shown(Buy));
    }

    [Fact]
    public void ListIsRebuiltOnlyWhenTheLevelChanges()
    {
        Game.Start("Main");
        TruckList list = OpenGarage();
        GameObject volvo = Game.Find(Cards + "/Volvo");

        // SetList with the level unchanged keeps the very same card objects, compared by reference
        // after a frame.
        list.SetList();
        Game.Frames();
        Assert.Same(volvo, Game.Find(Cards + "/Volvo"));

        // Once the saved Level is 3 the cards are rebuilt: the old Volvo object is destroyed, so
        // Unity's bool conversion of it is false, seven new cards replace the old ones and Volvo
        // loses its lock.
        PlayerPrefs.SetInt("Level", 3);
        list.SetList();
        Game.Frames();
        Assert.False(volvo);
        Assert.Equal(7, Game.Find(Cards).transform.childCount);
        Assert.False(Game.On(Cards + "/Volvo/Lvl"));
        Game.Click(List + "/Right");
        Assert.True(Game.On(Cards + "/Daf"));
    }

    [Fact]
    public void DetailShowsBalancePriceAndTheBuyButton()
    {
        // 5,000 is less than Daf's 20,000, yet BuyButton is shown: the shortfall is only handled
        // when buying, as the NeedMoney case below shows.
        Game.Start("Main", ("Money", 5000));
        OpenGarage();
        TapCard("Daf");

        Assert.True(Game.Shown(Detail));
        Assert.Equal("余额: $5,000", Game.Text(Detail + "/Header/Balance"));
        Assert.Equal("$20,000", Game.Text(Detail + "/Price/Value"));
        Assert.Equal("410", Game.Text(Detail + "/Hp/Value"));
        Assert.True(Game.Shown(Detail + "/BuyButton"));
        Assert.False(Game.Shown(Detail + "/DriveButton"));
        Assert.False(Game.Shown(Detail + "/Revive"));
        Assert.False(Game.Shown(Detail + "/Lvl"));
    }

    [Fact]
    public void DetailLocksByLevelUnlessOwned_AndOffersTheAdOnlyOutsideATrial()
    {
        Game.Start("Main", ("BoughtMercedes", 1), ("CurrentTruck", "Daf"));
        TruckList list = OpenGarage();

        // Ford is above the level and unowned, so the detail shows its lock and the Revive ad
        // offer in place of Buy or Drive; owned Mercedes shows Drive only.
        list.ShowDetail("Ford");
        Assert.True(Game.Shown(Detail + "/Lvl"));
        Assert.Equal("等级 4", Game.Text(Detail + "/Lvl/Text"));
        Assert.False(Game.Shown(Detail + "/BuyButton"));
        Assert.False(Game.Shown(Detail + "/DriveButton"));
        Assert.True(Game.Shown(Detail + "/Revive"));

        list.ShowDetail("Mercedes");
        Assert.False(Game.Shown(Detail + "/Lvl"));
        Assert.True(Game.Shown(Detail + "/DriveButton"));
        Assert.False(Game.Shown(Detail + "/BuyButton"));
        Assert.False(Game.Shown(Detail + "/Revive"));

        list.ShowDetail("Renault");
        Assert.False(Game.Get<Button>(Detail + "/DriveButton").interactable);
        // Drive answers for the truck shown only, not for those shown before.
        list.ShowDetail("Mercedes");
        Game.Click(Detail + "/DriveButton");
        Assert.Equal("Daf", Prefs.CurrentTruck);

        // With IsInRevive saved as 1 a trial is running, and Revive is no longer offered, here for
        // Scania.
        PlayerPrefs.SetInt("IsInRevive", 1);
        list.ShowDetail("Scania");
        Assert.False(Game.Shown(Detail + "/Revive"));
    }

    [Fact]
    public void BuyingATruckChargesOnceAndMarksItOwned()
    {
        Game.Start("Main", ("Money", 50000));
        OpenGarage();
        TapCard("Daf");

        Game.Click(Detail + "/BuyButton");
        Assert.Equal("你想买这辆卡车花费 $20,000 ?", Game.Text(Buy + "/Sure/Text"));
        Game.Click(Buy + "/Sure/Yes");

        // 50,000 minus 20,000 leaves 30,000; MoneySpent takes the 20,000, the dialog closes, the
        // detail switches to Drive, the card to Owned and the menu's balance label updates.
        Assert.Equal(30000f, Prefs.Money);
        Assert.Equal(20000f, Prefs.MoneySpent);
        Assert.True(Prefs.GetTruckBought("Daf"));
        Assert.False(Game.Shown(Buy));
        Assert.True(Game.Shown(Detail + "/DriveButton"));
        Assert.True(Game.Shown(Cards + "/Daf/Price/Owned"));
        Assert.Equal("$30,000", Game.Text("UI/Menu/Navigation/Panel/Profile/Panel/Balance"));

        // A second Yes on the same dialog does not charge again.
        Game.Get<Button>(Buy + "/Sure/Yes").onClick.Invoke();
        Assert.Equal(30000f, Prefs.Money);
    }

    [Fact]
    public void BuyingWithTooLittleMoneyAsksForMore_AndTheAllTrucksAchievementNeedsASignIn()
    {
        Game.Start("Main", ("Money", 100));
        TruckList list = OpenGarage();
        list.Buy("Daf", false);
        Assert.True(Game.Shown(Buy + "/NeedMoney"));
        Assert.False(Game.Shown(Buy + "/Sure"));
        Assert.Equal(100f, Prefs.Money);

        // Each pass restarts the scene so the runs share no state; level 6 and five saved
        // purchases, with Renault owned from the start, leave Scania as the one truck missing.
        foreach (bool signedIn in new[] { false, true })
        {
            Game.Start("Main", ("Money", 100000), ("Level", 6), ("BoughtDaf", 1), ("BoughtIveco", 1), ("BoughtVolvo", 1), ("BoughtFord", 1), ("BoughtMercedes", 1));
            // A signed-in local user makes the stub Social.ReportProgress answer true; signed out
            // it answers false.
            if (signedIn) Host.SignIn("7", "Ann");
            list = OpenGarage();
            list.Buy("Scania", true);
            Assert.True(Prefs.GetTruckBought("Scania"));
            // The pref trnasdbaoogn2sd reads 1 only in the signed-in pass and its default 0
            // otherwise.
            Assert.Equal(signedIn ? 1 : 0, PlayerPrefs.GetInt("trnasdbaoogn2sd"));
        }
    }

    [Fact]
    public void BuyingATrailerMarksItOwnedAndStopsItsButton()
    {
        Game.Start("Main", ("Money", 20000));
        OpenGarage();

        Game.Click(Trailers + "/FlatBed");
        Assert.Equal("你想买这辆车厢花费 $10,000 ?", Game.Text(Buy + "/Sure/Text"));
        Game.Click(Buy + "/Sure/Yes");

        Assert.Equal(10000f, Prefs.Money);
        // Trailer ownership goes through the same Prefs.GetTruckBought as trucks; once owned,
        // FlatBed shows Owned instead of its price and a tap opens no dialog.
        Assert.True(Prefs.GetTruckBought("FlatBed"));
        Assert.True(Game.On(Trailers + "/FlatBed/Price/Owned"));
        Assert.False(Game.On(Trailers + "/FlatBed/Price/Value"));
        Game.Click(Trailers + "/FlatBed");
        Assert.False(Game.Shown(Buy));
    }

    [Fact]
    public void DrivingAnotherTruckSwapsItAndRebindsTheScene()
    {
        Game.Start("Main", ("BoughtDaf", 1));
        Game.Frames();
        GameObject renault = Game.Find("Truck/Renault");
        // The dashboard's fuel fill is set to 0.4 so the test can see it carried across the swap
        // as Prefs.Fuel.
        Game.Get<Image>("UI/DashBoard/Fuel/Radial").fillAmount = 0.4f;
        OpenGarage();
        TapCard("Daf");

        Game.Click(Detail + "/DriveButton");
        // The swap completes over a frame: the old Renault is destroyed, the arrow follows the
        // Daf's head, the navigation camera targets its root, and the traffic spawner sits under
        // it.
        Game.Frames();

        GameObject daf = Game.Find("Truck/Daf");
        Assert.Equal("Daf", Prefs.CurrentTruck);
        Assert.False(renault);
        Assert.Same(daf.transform.Find("Chassis/Head"), Game.Get<FollowTarget>("Truck/Arrow").target);
        Assert.NotNull(daf.transform.Find("TrafficSpawner"));
        Assert.Same(daf.transform, Object.FindObjectOfType<NavigationCamera>().target);
        Assert.True(daf.GetComponent<RCC_CarControllerV3>().engineRunning);
        Assert.True(daf.GetComponent<RCC_CarControllerV3>().automaticGear);
        Assert.Equal(0.4f, Prefs.Fuel, 3);
        Assert.True(Game.On(Cards + "/Daf/Header/Driving"));
        Assert.False(Game.On(Cards + "/Renault/Header/Driving"));
        Assert.False(Game.Shown(List + "/Detail"));
        Assert.NotNull(Game.Find("Assets/MenuNavigation/Tractor/Daf/Chassis(Clone)"));
        // Host.Exceptions collects what Debug.LogException logs, so no exception was logged during
        // the swap.
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DrivingIsRefusedWithATrailerAttached_AndAJobsTrailerFollowsTheNewTruck()
    {
        Game.Start("Main", ("BoughtDaf", 1), ("IsTrailerContacted", 1));
        TruckList list = OpenGarage();
        list.ShowDetail("Daf");
        Game.Click(Detail + "/DriveButton");
        Assert.True(Game.Shown("UI/Menu/Garage/Warn"));
        Assert.Equal("Renault", Prefs.CurrentTruck);

        // After a restart with a saved JobID of 3, Drive and a frame leave the Daf's Static child
        // active and the tagged trailer's RCC_TruckTrailer and every wheel collider bound to the
        // Daf's controller.
        Game.Start("Main", ("BoughtDaf", 1), ("JobID", 3));
        list = OpenGarage();
        list.ShowDetail("Daf");
        Game.Click(Detail + "/DriveButton");
        Game.Frames();

        RCC_CarControllerV3 daf = Game.Get<RCC_CarControllerV3>("Truck/Daf");
        Assert.True(Game.On("Truck/Daf/Static"));
        GameObject trailer = GameObject.FindWithTag("Trailer");
        Assert.Same(daf, trailer.GetComponent<RCC_TruckTrailer>().carController);
        Assert.All(trailer.GetComponentsInChildren<RCC_WheelCollider>(true), w => Assert.Same(daf, w.carController));
    }

    [Fact]
    public void PreviewStepsThroughTheModelsInTheirColours()
    {
        Game.Start("Main", ("DisplayColor", "Red"));
        TruckList list = OpenGarage();
        Assert.True(Game.Shown("Assets/Showroom/Renault"));
        Assert.True(Game.Shown("Assets/Showroom/ModelCamera"));
        Assert.True(Game.Shown(List + "/Model"));
        Assert.Equal("Red", Game.Get<MeshRenderer>("Assets/Showroom/Renault/truckNew").sharedMaterial.name);

        // Right shows the next model and card and saves it as Prefs.DisPlayTruck; from Daf, two
        // Left taps pass Renault and wrap round to Scania.
        Game.Click(List + "/Right");
        Assert.True(Game.Shown("Assets/Showroom/Daf"));
        Assert.False(Game.Shown("Assets/Showroom/Renault"));
        Assert.True(Game.On(Cards + "/Daf"));
        Assert.Equal("Daf", Prefs.DisPlayTruck);

        Game.Click(List + "/Left");
        Game.Click(List + "/Left");
        Assert.True(Game.Shown("Assets/Showroom/Scania"));
        Assert.True(Game.On(Cards + "/Scania"));

        // UpdataShowTruckColor reapplies the saved DisplayColor; Grey gives the very material
        // loaded from the Deafault folder for Scania.
        PlayerPrefs.SetString("DisplayColor", "Grey");
        list.UpdataShowTruckColor();
        Assert.Same(Resources.Load("Truck/Colors/Materials/Deafault/Scania"), Game.Get<MeshRenderer>("Assets/Showroom/Scania/truckNew").sharedMaterial);

        // Leaving the menu hides the preview; coming back to the garage shows it again.
        Game.Click("UI/Menu/Resume");
        Assert.False(Game.On("Assets/Showroom/ModelCamera"));
        Assert.False(Game.On(List + "/Model"));
        Game.Click("UI/DashBoard/Menu");
        Assert.True(Game.Shown("Assets/Showroom/ModelCamera"));
        Assert.True(Game.Shown(List + "/Model"));
    }

    [Fact]
    public void AdTrialGrantsTheTruckDrivesItAndTakesItBack()
    {
        Game.Start("Main", ("BoughtMercedes", 1));
        OpenGarage();
        TapCard("Ford");

        // Revive on the level-locked Ford starts a trial: IsInRevive 1, ReviveName Ford, Ford
        // saved as bought, and the menu closes.
        Game.Click(Detail + "/Revive");
        Assert.Equal(1, PlayerPrefs.GetInt("IsInRevive"));
        Assert.Equal("Ford", PlayerPrefs.GetString("ReviveName"));
        Assert.True(Prefs.GetTruckBought("Ford"));
        Assert.False(Game.Shown("UI/Menu"));

        // Only the trial's own truck is driven through the trial.
        TruckList list = OpenGarage();
        list.ShowDetail("Mercedes");
        Game.Click(Detail + "/DriveButton");
        Assert.Equal("Renault", Prefs.CurrentTruck);
        list.ShowDetail("Ford");
        Game.Click(Detail + "/DriveButton");
        Game.Frames();
        Assert.Equal("Ford", Prefs.CurrentTruck);

        Time.timeScale = 0f;
        Game.Click("UI/DashBoard/EndTrial");
        Game.Frames();
        // Ending the trial takes Ford back, clears IsInRevive, rebuilds Renault under Truck and
        // restores timeScale from 0 to 1.
        Assert.False(Prefs.GetTruckBought("Ford"));
        Assert.Equal(0, PlayerPrefs.GetInt("IsInRevive"));
        Assert.Equal("Renault", Prefs.CurrentTruck);
        Assert.NotNull(Game.Find("Truck/Renault"));
        Assert.False(Game.Shown("UI/Menu"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void NavigationModelIsAStillCopyOnTheUiLayer()
    {
        Game.Start("Main");
        TruckList list = Game.Get<TruckList>(List);

        // Two calls before any frame leave one copy, Scania's, beside the Shadow child; the Volvo
        // call adds nothing.
        list.SetNavTruck("Scania");
        list.SetNavTruck("Volvo");
        Game.Frames();

        Transform tractor = Game.Find("Assets/MenuNavigation/Tractor").transform;
        Assert.Equal(new[] { "Shadow", "Scania" }, tractor.Cast<Transform>().Select(t => t.name));
        Transform copy = tractor.Find("Scania");
        Assert.Null(copy.Find("Chassis(Clone)/Head/Interior"));
        Assert.Null(copy.Find("Chassis(Clone)/Head").GetComponent<ConfigurableJoint>());
        Assert.Null(copy.Find("Chassis(Clone)").GetComponent<RCC_Chassis>());
        Assert.NotNull(copy.Find("Wheel Models(Clone)/FL"));
        // Layer 5 is UI in the stub's LayerMask table; every transform of the copy, inactive ones
        // included, sits on it.
        Assert.All(copy.gameObject.GetComponentsInChildren<Transform>(true), t => Assert.Equal(5, t.gameObject.layer));
    }
}
