/*
 * Builds the Main scene as placeholder objects: a camera whose Init places the truck, the Truck
 * parent with its arrow and traffic spawner, the environment under Assets, a showroom model per
 * truck, a Container trailer and the UI tree. Buttons are wired with lambdas that capture menu,
 * list, free and the two score panels before those objects exist. The lambdas read those variables
 * only when clicked, after BuildMain has assigned them. The trailer is instantiated from a
 * resource added by Scenes.Register, so Register must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Water;
using DigitalRuby.RainMaker;

public static partial class Scenes
{
    static void BuildMain()
    {
        // Init places the player's truck under "Truck" in its Awake.
        GameObject cam = Make("Main Camera");
        // The MainCamera tag is what Unity's Camera.main looks up.
        cam.tag = "MainCamera";
        cam.AddComponent<VehicleCameraController>();
        cam.AddComponent<Init>();

        Transform truck = Make("Truck").transform;
        // FollowTarget's target is set by Init to the placed truck's Chassis/Head.
        Make("Arrow", truck).AddComponent<FollowTarget>();
        Make("TrafficSpawner", truck);

        Transform assets = Make("Assets").transform;
        TOD_Sky sky = Make("Sky Dome", assets).AddComponent<TOD_Sky>();
        sky.Clouds.Coverage = 0.3f;
        sky.Clouds.Attenuation = 0.8f;
        sky.Clouds.Brightness = 1f;
        sky.Atmosphere.Brightness = 1f;
        Make("Lightning", sky.transform, false);
        // Rain starts inactive, and its Ligtning child is hidden with it.
        GameObject rain = Make("Rain", assets, false);
        rain.AddComponent<RainScript>();
        Make("Ligtning", rain.transform).AddComponent<Ligtning>();
        Transform nav = Make("MenuNavigation", assets).transform;
        // Make creates both Tractor and its Shadow child.
        Make("Tractor/Shadow", nav);
        Make("Camera", nav).AddComponent<NavigationCamera>();
        GameObject water = Make("Water", assets);
        Material waterMat = Mat("Water");
        waterMat.SetVector("WaveSpeed", new Vector4(9f, 4.5f, -8f, -3.5f));
        waterMat.SetFloat("_WaveScale", 0.1f);
        water.AddComponent<MeshRenderer>().sharedMaterial = waterMat;
        water.AddComponent<WaterBasic>();

        // The garage's 3D preview: one model per truck and the camera that films them.
        Transform showroom = Make("Showroom", assets).transform;
        // Showroom models follow TruckNames order, and that list becomes list.truckPrefabs, so
        // index i matches Trucks[i] below; each model starts inactive with a truckNew child whose
        // material carries the truck's name.
        List<GameObject> models = new List<GameObject>();
        foreach (string n in TruckNames)
        {
            GameObject m = Make(n, showroom, false);
            Make("truckNew", m.transform).AddComponent<MeshRenderer>().sharedMaterial = Mat(n);
            models.Add(m);
        }
        GameObject modelCam = Make("ModelCamera", showroom, false);

        GameObject weatherGo = Make("Weather", assets);
        weatherGo.AddComponent<AudioSource>();
        WeatherTs weather = weatherGo.AddComponent<WeatherTs>();
        weather.RoadMaterials = new[] { Mat("Road"), Mat("Road Lines") };

        // The instance is named Container explicitly, the same name as the resource it came from.
        GameObject trailer = (GameObject)Object.Instantiate(Resources.Load("Trailer/Container"), null);
        trailer.name = "Container";
        trailer.transform.position = new Vector3(20f, 0f, 10f);

        Transform traffic = Make("TrafficCarsContainer").transform;
        Make("Car 1", traffic).AddComponent<TSSimpleCar2>();
        Make("Car 2", traffic).AddComponent<TSSimpleCar2>();

        Make("Localization").AddComponent<LocalizationText>();

        // Made with a RectTransform so that Make gives every object created under it a
        // RectTransform too.
        Transform ui = new GameObject("UI", typeof(RectTransform)).transform;
        // Declared before the dashboard so its button lambdas can capture them; they are assigned
        // further down and read only when a button is clicked.
        GameObject menu = null, scores = null, scores2 = null;
        TruckList list = null;
        FreeCoinsCtrl free = null;

        // The dashboard.
        Transform dash = Make("DashBoard", ui).transform;
        dash.gameObject.AddComponent<RCC_MobileButtons>();
        dash.gameObject.AddComponent<RCC_DashboardInputs>();
        dash.gameObject.AddComponent<DashboardButtons>();
        // The fuel gauge starts full and the damage gauge empty.
        Make("Fuel/Radial", dash).AddComponent<Image>().fillAmount = 1f;
        Make("TruckDamage/Radial", dash).AddComponent<Image>().fillAmount = 0f;
        // Listeners run in the order given: the menu opens first, then list.PaustToGarge is
        // called.
        Btn("Menu", dash, "Menu", () => menu.SetActive(true), () => list.PaustToGarge());
        Btn("EndTrial", dash, "End Trial", () => list.ReviveEnd());
        Btn("Free", dash, "Free", () => free.OnFreeBtnClick(), () => free.Delay3Seconds());
        Btn("Results", dash, "Results", () => scores.SetActive(true), () => scores2.SetActive(true));
        // Wiper speeds are 0, 1 and 2 for the Off, Slow and Fast buttons.
        Btn("Wipers/Off", dash, "Off", () => weather.wiperSpeed = 0);
        Btn("Wipers/Slow", dash, "Slow", () => weather.wiperSpeed = 1);
        Btn("Wipers/Fast", dash, "Fast", () => weather.wiperSpeed = 2);

        // The pause menu: Bg, Garage, Navigation, Resume, Tabs (MenuChange is the fifth child).
        menu = Make("Menu", ui, false);
        Transform mt = menu.transform;
        Make("Bg", mt).AddComponent<Image>();
        // The garage page starts hidden until the Garage tab shows it.
        GameObject garage = Make("Garage", mt, false);
        Transform g = garage.transform;
        list = Make("TruckList", g).AddComponent<TruckList>();
        Transform tl = list.transform;
        // Each numbered line adds exactly one direct child of TruckList, which keeps the indices
        // true; Make returns the deepest object, so content is Content while ScrollView is child
        // 0.
        Transform content = Make("ScrollView/Viewport/Content", tl).transform;               // 0
        Btn("Left", tl, "<", list.LeftButtonClick);                                         // 1
        Btn("Right", tl, ">", list.RightButtonClick);                                       // 2
        GameObject model = Make("Model", tl, false);                                        // 3
        model.AddComponent<RawImage>().texture = new RenderTexture(512, 512, 16);
        Transform card = Make("Truck Card", tl, false).transform;                            // 4
        // Only Driving is inactive; Make leaves Header active.
        Label("Header/Driving", card, "Driving", true, false);
        Make("Truck", card).AddComponent<Image>();
        Label("Lvl/Text", card, "");
        // Make reuses the Lvl object created with Lvl/Text just above and only deactivates it, so
        // the level text is hidden with it.
        Make("Lvl", card, false);
        Label("Price/Value", card, "");
        Label("Price/Owned", card, "Owned", true, false);
        Label("HP/Value", card, "");
        // With no caption there is no Text child, and no listeners are added here.
        Btn("TruckButton", card, null);
        GameObject tcard = Make("Trailer Card", tl, false);                                 // 5
        // The trailer card itself is the Button.
        tcard.AddComponent<Button>();
        Label("Header/Text", tcard.transform, "");
        Make("Truck", tcard.transform).AddComponent<Image>();
        Label("Lvl/Text", tcard.transform, "");
        Make("Lvl", tcard.transform, false);
        Label("Price/Value", tcard.transform, "");
        Label("Price/Owned", tcard.transform, "Owned", true, false);
        Text title = Label("Title", tl, "TRUCKS", true);                                   // 6
        Btn("Close", tl, "Back", list.Close);                                               // 7
        GameObject detail = Make("Detail", tl, false);                                      // 8: WatchAdsToGet hides it
        Transform panel = Make("Panel", detail.transform).transform;
        Make("Image", panel).AddComponent<Image>();
        Label("Header/Balance", panel, "");
        Label("Price/Value", panel, "");
        Label("Price/Text", panel, "Price", true);
        Label("Price/Owned", panel, "Owned", true);
        Btn("Revive", panel, "Watch an AD", list.Revive);
        Label("Lvl/Text", panel, "");
        Make("Lvl", panel, false);
        Label("Hp/Value", panel, "");
        // BuyButton gets no listener here.
        Btn("BuyButton", panel, "Buy");
        Btn("DriveButton", panel, "Drive", list.Drive_Panduan);
        Btn("Close", panel, "Back", () => detail.SetActive(false));

        Make("Trailers/ScrollView/Viewport/Content", g);
        GameObject buy = Make("Buy", g, false);
        Label("NeedMoney/Text", buy.transform, "No Enough Coin !", true);
        Btn("NeedMoney/OK", buy.transform, "OK", () => buy.SetActive(false));
        // As with Lvl, NeedMoney is built through its children first and then hidden as a whole;
        // Sure below works the same way.
        Make("NeedMoney", buy.transform, false);
        Label("Sure/Text", buy.transform, "");
        Btn("Sure/Yes", buy.transform, "Yes");
        Btn("Sure/No", buy.transform, "No", () => buy.SetActive(false));
        Make("Sure", buy.transform, false);
        GameObject warn = Make("Warn", g, false);
        Label("Text", warn.transform, "You have an active job!you can drive this truck after you complete or cancel.", true);
        Btn("OK", warn.transform, "OK", () => warn.SetActive(false));

        // The page names Garage and Navigation must match the strings the tab buttons pass, since
        // OnMenuChanged compares page.name.
        GameObject navPage = Make("Navigation", mt);
        Label("Panel/Title", navPage.transform, "NAVIGATION", true);
        Label("Panel/Profile/Panel/Balance", navPage.transform, "");
        Btn("Resume", mt, "CONTINUE", () => menu.SetActive(false));
        MenuChange tabs = Make("Tabs", mt).AddComponent<MenuChange>();
        tabs.Menus = new[] { garage, navPage };
        // After switching pages, the Garage tab also calls list.SetList.
        Btn("Garage", tabs.transform, "GARAGE", () => tabs.OnMenuChanged("Garage"), list.SetList);
        Btn("Navigation", tabs.transform, "NAVIGATION", () => tabs.OnMenuChanged("Navigation"));

        // Same names and order as TruckNames; Renault's price of 0 matches Prefs treating Renault
        // as bought when no key is set.
        list.Trucks = new[]
        {
            new TruckList.Truck { Name = "Renault", Price = 0, Hp = 360, Level = 1 },
            new TruckList.Truck { Name = "Daf", Price = 20000, Hp = 410, Level = 1 },
            new TruckList.Truck { Name = "Iveco", Price = 30000, Hp = 420, Level = 2 },
            new TruckList.Truck { Name = "Volvo", Price = 40000, Hp = 460, Level = 3 },
            new TruckList.Truck { Name = "Ford", Price = 50000, Hp = 480, Level = 4 },
            new TruckList.Truck { Name = "Mercedes", Price = 60000, Hp = 510, Level = 5 },
            new TruckList.Truck { Name = "Scania", Price = 75000, Hp = 580, Level = 6 },
        };
        // Names match TrailerNames; Hp is left at its default.
        list.Trailers = new[]
        {
            new TruckList.Truck { Name = "Container", Price = 0, Level = 1 },
            new TruckList.Truck { Name = "FlatBed", Price = 10000, Level = 1 },
            new TruckList.Truck { Name = "Woods", Price = 15000, Level = 2 },
            new TruckList.Truck { Name = "Refrigerated", Price = 25000, Level = 3 },
        };
        // These fields connect TruckList to the objects built above: the content holder, one
        // showroom model per truck, the model camera and RawImage, the garage page and the two
        // card templates.
        list.truckUIParent = content;
        list.truckPrefabs = models.ToArray();
        list.truckUIList = new List<GameObject>();
        list.modelCamera = modelCam.transform;
        list.modelRawImage = model;
        list.GargeParentPanel = garage;
        list.sampleTruck = card.gameObject;
        list.sampleTrailer = tcard;
        list.title = title.gameObject;

        // The parachute offer: shown after a one-minute cooldown of its own, for 20 seconds.
        ParachuteGoods para = Make("ParachuteGoods", ui).AddComponent<ParachuteGoods>();
        para._timeType = ParachuteGoods.TimeType.Type_Second;
        para.CollingDownTime = 60;
        para.CollingDownTag = "ParachuteCD";
        para.trucklist = list;
        para.Parachute = Btn("Parachute", para.transform, "Surprise Gift", para.ClickToParachute).gameObject;
        // The gift button starts hidden.
        para.Parachute.SetActive(false);
        para.Parachute_WatchAdsPanel = Make("WatchAds", para.transform, false);
        Label("Text", para.Parachute_WatchAdsPanel.transform, "Watch the ads and get a car and a reward", true);
        Btn("Yes", para.Parachute_WatchAdsPanel.transform, "Yes", para.ClickYesButton);
        Btn("No", para.Parachute_WatchAdsPanel.transform, "No", para.ClickNoButton);
        // The chained assignment keeps a local for the OK lambda.
        GameObject reward = para.Parachute_WatchAdsPanel_Reward = Make("Reward", para.transform, false);
        Label("Text", reward.transform, "Congratulations on winning the following awards!", true);
        Btn("OK", reward.transform, "OK", () => reward.SetActive(false));

        // Assigned here, which the dashboard's Free button lambdas read when clicked.
        free = Make("FreeCoins", ui).AddComponent<FreeCoinsCtrl>();
        GameObject delay = free.Panel_DelayTime = Make("DelayTime", free.transform, false);
        // _timeLeft is an empty Text under the inactive DelayTime panel.
        free._timeLeft = Label("TimeLeft", delay.transform, "");
        Btn("OK", delay.transform, "OK", () => delay.SetActive(false));

        Showbig big = Make("Showbig", ui).AddComponent<Showbig>();
        Btn("Showbig", ui, "Show", big.Btn_SHWO);
        Make("Closebig", ui).AddComponent<Closebig>();
        // scores and scores2 fill the variables the Results button captured; each has its own Back
        // button that hides it.
        scores = Make("chengji", ui, false);
        scores.AddComponent<chengji>();
        Btn("Close", scores.transform, "Back", () => scores.SetActive(false));
        scores2 = Make("chengji2", ui, false);
        scores2.AddComponent<chengji2>();
        Btn("Close", scores2.transform, "Back", () => scores2.SetActive(false));
    }
}
