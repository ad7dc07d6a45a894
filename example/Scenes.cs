/*
 * Registers the game's resources and the two scene builders with Host, and supplies the helpers
 * those builders use. Make walks a slash path, reusing existing children and creating missing
 * ones. Label and Btn build on Make to add a Text or a Button with a localised caption.
 * TruckPrefab and TrailerPrefab lay out the child paths each vehicle carries. Resources are keyed
 * by path strings such as Truck/Daf, so the names in TruckNames and TrailerNames are also the
 * lookup keys.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's resources and its two scenes, built in code as the Unity scenes would hold them:
/// blank placeholders with every object path the scripts look up, buttons wired as in the inspector.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// TruckNames drives both the Truck/ resources and the Main scene's showroom models.
    /// </summary>
    public static readonly string[] TruckNames = { "Renault", "Daf", "Iveco", "Volvo", "Ford", "Mercedes", "Scania" };
    public static readonly string[] TrailerNames = { "Container", "FlatBed", "Woods", "Refrigerated" };
    public static readonly string[] Colours = { "Red", "Blue", "Green", "Yellow", "Black", "White" };

    public static void Register()
    {
        foreach (string n in TruckNames) Host.AddResource("Truck/" + n, TruckPrefab(n));
        foreach (string n in TrailerNames) Host.AddResource("Trailer/" + n, TrailerPrefab(n));
        // Three slots with items 1 to 3 each, nine resources in all, each a bare object named by
        // its number.
        foreach (string slot in new[] { "Middle", "Bottom", "Top" })
            for (int i = 1; i <= 3; i++) Host.AddResource("Truck/Upgrade/" + slot + "/" + i, Make(i.ToString()));
        foreach (string c in Colours)
        {
            Host.AddResource("Truck/Colors/" + c, new Texture2D(64, 64) { name = c });
            Host.AddResource("Truck/Colors/Materials/" + c, Mat(c));
        }
        // One default material per truck, keyed by the truck's name.
        foreach (string n in TruckNames) Host.AddResource("Truck/Colors/Materials/Deafault/" + n, Mat(n));
        Host.AddScene("Welcome", BuildWelcome);
        Host.AddScene("Main", BuildMain);
    }

    // Makes the objects along path under parent (reusing those that exist); only the last one
    // takes `active`. Under a UI object the new objects are UI objects (RectTransform).
    static GameObject Make(string path, Transform parent = null, bool active = true)
    {
        GameObject go = null;
        // For example, Make("Fuel/Radial", dash) finds or creates Fuel under dash, then Radial
        // under Fuel, and returns Radial.
        foreach (string name in path.Split('/'))
        {
            // With no parent nothing is looked up, so each call makes a new root object even if
            // one of that name exists.
            Transform found = parent != null ? parent.Find(name) : null;
            if (found != null) go = found.gameObject;
            else
            {
                go = parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
                if (parent != null) go.transform.parent = parent;
            }
            parent = go.transform;
        }
        // A reused object is deactivated too, which is how Lvl, NeedMoney and Sure get hidden
        // after their children exist; active true never reactivates anything.
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A blank material carrying only a name.
    /// </summary>
    static Material Mat(string name) { return new Material { name = name }; }

    // A Text; with loc, a LangaugeLocalize label whose key is its text.
    static Text Label(string path, Transform parent, string text, bool loc = false, bool active = true)
    {
        Text t = Make(path, parent, active).AddComponent<Text>();
        t.text = text;
        // With loc, the displayed text is also the localisation key.
        if (loc) t.gameObject.AddComponent<LangaugeLocalize>().WY_key = text;
        return t;
    }

    /// <summary>
    /// Listeners are added in argument order; a null caption leaves the button without a Text
    /// child.
    /// </summary>
    static Button Btn(string path, Transform parent, string caption, params UnityAction[] onClick)
    {
        GameObject go = Make(path, parent);
        Button b = go.AddComponent<Button>();
        foreach (UnityAction a in onClick) b.onClick.AddListener(a);
        // A non-null caption is always a localised label, keyed by the caption itself.
        if (caption != null) Label("Text", go.transform, caption, true);
        return b;
    }

    /// <summary>
    /// Every truck shares this layout; only the root name and the material names differ.
    /// </summary>
    static GameObject TruckPrefab(string name)
    {
        GameObject t = Make(name);
        t.AddComponent<Rigidbody>();
        t.AddComponent<RCC_CarControllerV3>();
        t.AddComponent<TruckDamage>();
        Transform tr = t.transform;
        Make("Wheel Colliders", tr);
        Make("PlayerTraffic", tr);
        Make("Chassis", tr).AddComponent<RCC_Chassis>();
        // Reuses the Chassis made on the previous line.
        GameObject head = Make("Chassis/Head", tr);
        head.AddComponent<ConfigurableJoint>();
        head.AddComponent<Rigidbody>();
        head.AddComponent<MeshRenderer>().sharedMaterial = Mat(name + " Head");
        Transform wiper = Make("Chassis/Head/Interior/Wiper", tr).transform;
        // Rain, Rain2 and both wipers start inactive under Interior/Wiper.
        Make("Rain", wiper, false).AddComponent<MeshRenderer>().sharedMaterial = Mat(name + " Rain Drops");
        Make("Rain2", wiper, false);
        foreach (string w in new[] { "Wiper1", "Wiper2" })
        {
            GameObject go = Make(w, wiper, false);
            go.AddComponent<WiperAnim>();
            go.AddComponent<Animator>();
        }
        Make("Chassis/Head/Upgrade/Top", tr);
        GameObject body = Make("Chassis/Body", tr);
        body.AddComponent<MeshRenderer>().sharedMaterial = Mat(name + " Body");
        body.AddComponent<BoxCollider>();
        body.AddComponent<BoxCollider>();
        foreach (string p in new[] { "Chassis/Upgrade/Middle", "Chassis/Upgrade/Bottom", "Chassis/Lights", "Chassis/Shadow",
            "Sounds", "All Contact Particles", "All Audio Sources", "Wheel Models/FL", "Wheel Models/FR", "Wheel Models/RL", "Wheel Models/RR" })
            Make(p, tr);
        // Static stays inactive even after Static/ConnectPoint below reuses it, since Make only
        // ever deactivates.
        Make("Static", tr, false);
        // The truck's connect point sits 1.5 back and 1.2 up; a trailer's sits 6 forward at the
        // same height.
        Make("Static/ConnectPoint", tr).transform.localPosition = new Vector3(0f, 1.2f, -1.5f);
        return t;
    }

    static GameObject TrailerPrefab(string name)
    {
        GameObject t = Make(name);
        // Trailers are tagged Trailer, unlike trucks.
        t.tag = "Trailer";
        t.AddComponent<Rigidbody>();
        t.AddComponent<RCC_TruckTrailer>();
        t.AddComponent<ConfigurableJoint>();
        // Each of the six wheel names gets a collider object and a matching model object.
        foreach (string w in new[] { "LF", "LM", "LR", "RF", "RM", "RR" })
        {
            Make("Wheel Colliders/" + w, t.transform).AddComponent<RCC_WheelCollider>();
            Make("Wheel Models/" + w, t.transform);
        }
        Make("Static/ConnectPoint", t.transform).transform.localPosition = new Vector3(0f, 1.2f, 6f);
        return t;
    }

    static void BuildWelcome()
    {
        Make("Bg");
        Make("Localization").AddComponent<LocalizationText>();
        // init is filled in at the end; the toggle listener captures it and reads it only when the
        // toggle changes.
        WelcomeInit init = null;
        Transform ui = new GameObject("UI", typeof(RectTransform)).transform;
        Label("Profile/Name", ui, "");
        WelcomeButton("Play", ui, "PLAY", "Play");
        WelcomeButton("ShowStats", ui, "STATS", "ShowStats");

        Transform stats = Make("Stats", ui, false).transform;
        Label("Title", stats, "MY SCORE", true);
        Label("Trucks", stats, "Trucks Owned", true);
        Label("Spent", stats, "Money Spent", true);
        WelcomeButton("Close", stats, "Back", "CloseState");

        Transform enter = Make("EnterName", ui, false).transform;
        Label("Bg/Title", enter, "ENTER YOUR NAME", true);
        InputField input = Make("Bg/InputField", enter).AddComponent<InputField>();
        input.textComponent = Label("Text", input.transform, "");
        WelcomeButton("Bg/OK", enter, "SUBMIT", "EnterName");

        Transform load = Make("LoadScreen", ui, false).transform;
        Label("Panel/Text", load, "LOADING...", true);
        Make("Panel/Slider", load).AddComponent<Slider>();
        Label("Panel/Slider/Fill Area/Fill/Text", load, "0%");

        Transform board = Make("LeaderBoard", ui).transform;
        // isOn is set before the listener is added, so this assignment never reaches
        // ChangeLeaderBoard while init is still null.
        Toggle me = Make("Show/Me", board).AddComponent<Toggle>();
        me.isOn = true;
        // The new value is ignored; every change asks for the Me board.
        me.onValueChanged.AddListener(on => init.ChangeLeaderBoard("Me"));
        Label("Text", me.transform, "MY SCORE", true);
        Label("Loading", board, "LOADING...", true, false);
        Label("Error", board, "Error", false, false);
        // An inactive template row, handed to init.user below.
        GameObject user = Make("Users/User", board, false);
        user.AddComponent<Image>();
        Label("Rank/Text", user.transform, "");
        Label("Distance", user.transform, "");
        Label("UserName", user.transform, "");
        Make("Img", user.transform).AddComponent<RawImage>();

        SHowYinsiBack links = ui.gameObject.AddComponent<SHowYinsiBack>();
        Btn("Privacy", ui, "Privacy", links.Btn_yinsi);
        Btn("Quit", ui, "Quit", links.Btn_back);
        Btn("MoreGames", ui, "More Games", links.Btn_GDJC);
        Make("Banner", ui).AddComponent<ShowBanner>();

        GameObject ad = Make("NativeAd", ui);
        // The panel starts hidden; ClickNext and IFTEXT both point at it, and the Next button
        // inside it starts hidden too.
        GameObject adPanel = Make("Panel", ad.transform, false);
        ClickNext next = adPanel.AddComponent<ClickNext>();
        next.Load = adPanel;
        next.Buton = Btn("Next", adPanel.transform, "Next", next.Btn_click).gameObject;
        next.Buton.SetActive(false);
        ad.AddComponent<IFTEXT>().Load = adPanel;

        init = Make("Welcome").AddComponent<WelcomeInit>();
        init.spin = new RuntimeAnimatorController { name = "Spin" };
        init.rt = new RenderTexture(512, 512, 16);
        init.user = user;
        init.selected = new Sprite { name = "Selected" };
    }

    static void WelcomeButton(string path, Transform parent, string caption, string action)
    {
        // Btn gets no actions, so WelcomeButtons.OnClick is the button's only listener, with the
        // action name held in its Button field.
        Button b = Btn(path, parent, caption);
        WelcomeButtons w = b.gameObject.AddComponent<WelcomeButtons>();
        w.Button = action;
        b.onClick.AddListener(w.OnClick);
    }
}
