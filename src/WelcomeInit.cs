/*
 * Builds a still display of the player's current truck and trailer on the welcome screen. Awake
 * loads both prefabs under Bg and removes their physics, driving, damage, sound and collider
 * parts. It joins the trailer at the truck's connect point and spins chosen wheels with the spin
 * controller. It also saves first-run settings, sets resolution and time, then applies saved paint
 * and items through SetUpgrade. Start opens name entry for guest players, and the leaderboard
 * methods switch between "Me" and "Top" views and lay out up to seven rows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class WelcomeInit : MonoBehaviour
{
    string n = "WelcomeInit";
    Transform UIRoot;
    public RuntimeAnimatorController spin;
    public RenderTexture rt;
    /// <summary>
    /// Remembers the view on screen so ChangeLeaderBoard skips a reload when the toggle has not
    /// changed; starts as "Me".
    /// </summary>
    string lastLeaderBoard = "Me";
    GameObject truck;
    public GameObject user;
    public Sprite selected;
    /// <summary>
    /// Fallback score for rows with no matching loaded profile, used only on platforms other than
    /// iPhone.
    /// </summary>
    IScore localUserScore = null;
    void Awake()
    {
        AudioListener.volume = Prefs.Audio;

        truck = Instantiate(Resources.Load("Truck/" + Prefs.CurrentTruck), GameObject.Find("Bg").transform) as GameObject;
        // Kinematic is set first because Destroy only acts at the end of the frame, so until then
        // the body must not fall under physics.
        truck.GetComponent<Rigidbody>().isKinematic = true;
        // Each Find path must exist in the prefab; a missing child throws here and stops the rest
        // of Awake.
        Destroy(truck.transform.Find("Wheel Colliders").gameObject);
        Destroy(truck.GetComponent<RCC_CarControllerV3>());
        Destroy(truck.GetComponent<TruckDamage>());
        Destroy(truck.GetComponent<Rigidbody>());
        Destroy(truck.transform.Find("PlayerTraffic").gameObject);
        Destroy(truck.transform.Find("Chassis/Head").Find("Interior").gameObject);
        Destroy(truck.transform.Find("Chassis").GetComponent<RCC_Chassis>());
        Destroy(truck.transform.Find("Chassis/Head").GetComponent<ConfigurableJoint>());
        Destroy(truck.transform.Find("Chassis/Head").GetComponent<Rigidbody>());
        Destroy(truck.transform.Find("Sounds").gameObject);
        Destroy(truck.transform.Find("All Contact Particles").gameObject);
        Destroy(truck.transform.Find("All Audio Sources").gameObject);

        UIRoot = GameObject.Find("UI").transform;

        // Only the FL and RL wheel models get the spin controller; AddComponent followed by
        // GetComponent returns the same Animator.
        foreach (Transform i in truck.transform.Find("Wheel Models"))
        {
            if (i.name == "FL" || i.name == "RL")
            {
                i.gameObject.AddComponent<Animator>();
                i.gameObject.GetComponent<Animator>().runtimeAnimatorController = spin;
            }
        }

        string load = Prefs.Job.Name;
        // The trailer prefab is named after the current job; an empty job name falls back to
        // "Container".
        GameObject trailer = Instantiate(Resources.Load("Trailer/" + (load != string.Empty ? load : "Container")), GameObject.Find("Bg").transform) as GameObject;

        Destroy(trailer.transform.Find("Wheel Colliders").gameObject);
        trailer.GetComponent<Rigidbody>().isKinematic = true;
        Destroy(trailer.GetComponent<RCC_TruckTrailer>());
        Destroy(trailer.GetComponent<ConfigurableJoint>());
        Destroy(trailer.GetComponent<Rigidbody>());

        Vector3 p = truck.transform.Find("Static/ConnectPoint").transform.position;
        Vector3 po = trailer.transform.Find("Static/ConnectPoint").localPosition;
        // The trailer's own connect-point offset is made positive in y and turned by its yaw minus
        // 180° before being added to the truck's connect point. Example: yaw 0 and offset (0,
        // -1.2, 5) becomes (0, 1.2, -5).
        trailer.transform.position = p + Quaternion.Euler(0f, trailer.transform.eulerAngles.y - 180f, 0f) * new Vector3(0f, Mathf.Abs(po.y), po.z);
        // Local x and y are then reset to zero, so only the depth along Bg from the step above is
        // kept.
        trailer.transform.localPosition = new Vector3(0f, 0f, trailer.transform.localPosition.z);

        foreach (Transform i in trailer.transform.Find("Wheel Models"))
        {
            // The three left trailer wheel models (LF, LM, LR) get the spin controller.
            if (i.name == "LF" || i.name == "LM" || i.name == "LR")
            {
                i.gameObject.AddComponent<Animator>();
                i.gameObject.GetComponent<Animator>().runtimeAnimatorController = spin;
            }
        }

        // A stored width of 0 marks the first run: the current screen size and default grey
        // colours are saved once, and later launches reuse the stored size.
        if (PlayerPrefs.GetInt("width", 0) == 0)
        {
            PlayerPrefs.SetInt("width", Screen.width);
            PlayerPrefs.SetInt("height", Screen.height);
            PlayerPrefs.SetString("sdm33433clrmrikelmRenault", "Grey");
            PlayerPrefs.SetString("sdm33433clrmrikelmDaf", "Grey");
            PlayerPrefs.SetString("sdm33433clrmrikelmIveco", "Grey");
            PlayerPrefs.SetString("sdm33433clrmrikelmVolvo", "Grey");
            PlayerPrefs.SetString("sdm33433clrmrikelmFord", "Grey");
            PlayerPrefs.SetString("sdm33433clrmrikelmMercedes", "Grey");
            PlayerPrefs.SetString("sdm33433clrmrikelmScania", "Grey");
            PlayerPrefs.SetString("sdm33433clrmrikelbmRenault", "Grey");
            PlayerPrefs.SetString("sdm33433clrmrikelbmDaf", "Grey");
            PlayerPrefs.SetString("sdm33433clrmrikelbmIveco", "Grey");
            PlayerPrefs.SetString("sdm33433clrmrikelbmVolvo", "Grey");
            PlayerPrefs.SetString("sdm33433clrmrikelbmFord", "Grey");
            PlayerPrefs.SetString("sdm33433clrmrikelbmMercedes", "Grey");
            PlayerPrefs.SetString("sdm33433clrmrikelbmScania", "Grey");
        }

        Screen.SetResolution(PlayerPrefs.GetInt("width"), PlayerPrefs.GetInt("height"), true);


        Time.timeScale = 1f;
        // timeScale is forced to 1 so this screen runs at normal speed, and the physics step is
        // copied from RCC_Settings.
        Time.fixedDeltaTime = RCC_Settings.instance.fixedTimeStep;


        // Any exception in SetUpgrade is swallowed, so a missing child or resource leaves the
        // truck partly customised without stopping Awake.
        try { SetUpgrade(); }
        catch { }
    }

    /// <summary>
    /// Needs truck from Awake. It repaints the body and head from the saved colours, then rebuilds
    /// the three item slots from the saved item ids.
    /// </summary>
    public void SetUpgrade()
    {
        string name = Prefs.CurrentTruck;

        // When the colours differ, the body gets its own material copy (.material) with the bottom
        // colour. When they match, the body shares the head's material, so the top colour set
        // below also paints the body.
        if (Prefs.TruckBottomColor != Prefs.TruckTopColor)
        {
            if (Prefs.TruckBottomColor != "Grey")
            {
                Debug.Log("welcomeInit");
                truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + Prefs.TruckBottomColor) as Texture);
            }
            else truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", null);
        }
        else truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial = truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial;

        if (Prefs.TruckTopColor != "Grey")
        {
            // This changes sharedMaterial, so the texture is set on the material asset itself and
            // on every renderer that uses it.
            truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + Prefs.TruckTopColor) as Texture);
        }
        else truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_DetailAlbedoMap", null);

        // Id 0 means no item; the slot's old children are cleared either way, and a nonzero id
        // loads the prefab named by that number.
        if (Prefs.TruckMiddleItem != 0)
        {
            int id = Prefs.TruckMiddleItem;

            foreach (Transform i in truck.transform.Find("Chassis/Upgrade/Middle").transform)
            {
                Destroy(i.gameObject);
            }

            GameObject newMiddleItem = Instantiate(Resources.Load("Truck/Upgrade/Middle/" + id), truck.transform.Find("Chassis/Upgrade/Middle").transform) as GameObject;

            // The first entry that matches this truck name and id sets local position, rotation
            // and scale; with no match the prefab keeps its own transform.
            foreach (Custom.UpgradePos i in Custom.MiddleItemsPos)
            {
                if (i.truck == name && id == i.item) { newMiddleItem.transform.localPosition = i.pos; newMiddleItem.transform.localRotation = Quaternion.Euler(i.rot); newMiddleItem.transform.localScale = i.scale; break; }
            }
        }
        else
        {
            foreach (Transform i in truck.transform.Find("Chassis/Upgrade/Middle").transform)
            {
                Destroy(i.gameObject);
            }
        }

        // The bottom slot follows the same clear-then-load rule, with positions from
        // BottomItemsPos.
        if (Prefs.TruckBottomItem != 0)
        {
            int id = Prefs.TruckBottomItem;

            foreach (Transform i in truck.transform.Find("Chassis/Upgrade/Bottom").transform)
            {
                Destroy(i.gameObject);
            }

            GameObject newBottomItem = Instantiate(Resources.Load("Truck/Upgrade/Bottom/" + id), truck.transform.Find("Chassis/Upgrade/Bottom").transform) as GameObject;

            foreach (Custom.UpgradePos i in Custom.BottomItemsPos)
            {
                if (i.truck == name && id == i.item) { newBottomItem.transform.localPosition = i.pos; newBottomItem.transform.localRotation = Quaternion.Euler(i.rot); newBottomItem.transform.localScale = i.scale; break; }
            }
        }
        else
        {
            foreach (Transform i in truck.transform.Find("Chassis/Upgrade/Bottom").transform)
            {
                Destroy(i.gameObject);
            }
        }

        // The top slot sits under the head rather than the chassis, with positions from
        // TopItemsPos.
        if (Prefs.TruckTopItem != 0)
        {
            int id = Prefs.TruckTopItem;

            foreach (Transform i in truck.transform.Find("Chassis/Head/Upgrade/Top").transform)
            {
                Destroy(i.gameObject);
            }

            GameObject newTopItem = Instantiate(Resources.Load("Truck/Upgrade/Top/" + id), truck.transform.Find("Chassis/Head/Upgrade/Top").transform) as GameObject;

            foreach (Custom.UpgradePos i in Custom.TopItemsPos)
            {
                if (i.truck == name && id == i.item) { newTopItem.transform.localPosition = i.pos; newTopItem.transform.localRotation = Quaternion.Euler(i.rot); newTopItem.transform.localScale = i.scale; break; }
            }
        }
        else
        {
            foreach (Transform i in truck.transform.Find("Chassis/Head/Upgrade/Top").transform)
            {
                Destroy(i.gameObject);
            }
        }
    }

    void Start()
    {
        string lastName = "";

        switch (Prefs.Player)
        {
            case "Guest":
                // For a guest, the name-entry panel is shown and the input field is given focus so
                // typing starts at once.
                GameObject.Find("UI").transform.Find("EnterName").gameObject.SetActive(true);

                if (lastName != "")
                    GameObject.Find("UI/EnterName/Bg/InputField").GetComponent<InputField>().text = lastName;
                GameObject.Find("UI/EnterName/Bg/InputField").GetComponent<InputField>().Select();
                GameObject.Find("UI/EnterName/Bg/InputField").GetComponent<InputField>().ActivateInputField();
                break;
            default:
                lastName = Prefs.Player;
                break;
        }
    }
    /// <summary>
    /// Ends after ten waits of 2 seconds, about 20 seconds, with no other effect.
    /// </summary>
    IEnumerator LoadImage()
    {
        bool isImageLoaded = false;
        int tryTime = 0;
        while (!isImageLoaded)
        {
            yield return new WaitForSeconds(2);
            tryTime++;
            if (tryTime >= 10)
            {
                isImageLoaded = true;
            }
        }
    }
    /// <summary>
    /// Checks every 2 seconds and shows the profile image as soon as it is not null. The check runs
    /// before the try count, so the tenth wait is still checked before it gives up after about 20
    /// seconds.
    /// </summary>
    IEnumerator LoadImageLeaderBoard(IUserProfile u, RawImage i)
    {
        bool isImageLoaded = false;
        int tryTime = 0;
        while (!isImageLoaded)
        {
            yield return new WaitForSeconds(2);
            if (u.image != null)
            {
                i.texture = u.image;
                isImageLoaded = true;
            }
            tryTime++;
            if (tryTime >= 10)
            {
                isImageLoaded = true;
            }
        }
    }

    /// <summary>
    /// The leader argument is not used; the view comes from the state of the Me toggle.
    /// </summary>
    public void ChangeLeaderBoard(string leader)
    {
        Debug.Log(4);
        if (GameObject.Find("UI/LeaderBoard/Show/Me").GetComponent<Toggle>().isOn)
        {
            if (lastLeaderBoard == "Me") return;
            LoadLeaderBoard("Me");
            lastLeaderBoard = "Me";
        }
        else
        {
            if (lastLeaderBoard == "Top") return;
            LoadLeaderBoard("Top");
            lastLeaderBoard = "Top";
        }
        Debug.Log(4.1f);
    }
    /// <summary>
    /// Loading is shown first; when the local user is not authenticated it is replaced by Error.
    /// Any exception in this block is swallowed.
    /// </summary>
    void LoadLeaderBoard(string type)
    {
        try
        {
            GameObject.Find("UI/LeaderBoard").transform.Find("Loading").gameObject.SetActive(true);
            if (!Social.localUser.authenticated)
            {
                GameObject.Find("UI/LeaderBoard").transform.Find("Loading").gameObject.SetActive(false);
                GameObject.Find("UI/LeaderBoard").transform.Find("Error").gameObject.SetActive(true);
            }
            else
            {
                GameObject.Find("UI/LeaderBoard").transform.Find("Error").gameObject.SetActive(false);
                // Every row except the child named "User" is destroyed before new data arrives.
                foreach (Transform i in GameObject.Find("UI/LeaderBoard/Users").transform)
                {
                    if (i.name != "User")
                        Destroy(i.gameObject);
                }
                string userId = Social.localUser.id;

                GameObject.Find("UI/LeaderBoard").transform.Find("Loading").gameObject.SetActive(false);
                GameObject.Find("UI/LeaderBoard").transform.Find("Error").gameObject.SetActive(true);
                return;
            }
        }
        catch { }
    }
    void SetLeaderList(List<string> userIds, IScore[] scores, string userId)
    {
        // Example: a 770-high Users area gives (770 - 70) / 7 = 100 per row, with the first centre
        // at -50.
        float height = GameObject.Find("UI/LeaderBoard/Users").GetComponent<RectTransform>().rect.height - 70;

        float item_height = height / 7;
        float currentPos = -(item_height / 2);

        // Rows are built inside the LoadUsers callback, but Loading is hidden right after the
        // request is made, without waiting for that callback.
        Social.LoadUsers(userIds.ToArray(), users =>
        {
            int i = 1;
            foreach (IScore score in scores)
            {
                string user_name = string.Empty;

                GameObject item = Instantiate(user, GameObject.Find("UI/LeaderBoard/Users").transform);
                item.GetComponent<RectTransform>().sizeDelta = new Vector2(450, item_height);


                // A local copy of the score, so the row can switch to localUserScore when no
                // profile matches.
                var _score = score;
                bool hasData = false;
                foreach (IUserProfile k in users)
                {
                    if (k.id == score.userID)
                    {
                        user_name = k.userName;

                        // On iPhone, each matching profile also starts polling for its avatar
                        // image for this row.
                        if (Application.platform == RuntimePlatform.IPhonePlayer)
                            StartCoroutine(LoadImageLeaderBoard(k, item.transform.Find("Img").GetComponent<RawImage>()));

                        hasData = true;
                    }
                }
                // On other platforms, a score with no matching profile is shown with the local
                // user's score and name.
                if (Application.platform != RuntimePlatform.IPhonePlayer)
                    if (!hasData)
                    {
                        _score = this.localUserScore;
                        user_name = Social.localUser.userName;
                    }
                item.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, currentPos);

                var _rank = _score.rank;
                item.transform.Find("Rank/Text").GetComponent<Text>().text = _rank.ToString();
                // Ranks of two or more digits drop to font size 15 so they fit.
                if (_rank > 9)
                {
                    item.transform.Find("Rank/Text").GetComponent<Text>().fontSize = 15;
                }
                item.transform.Find("Distance").GetComponent<Text>().text = "Distance Driven : <color=#22D800FF>" + TsTools.NumberStr(_score.value) + " KM</color>";
                item.transform.Find("UserName").GetComponent<Text>().text = user_name;

                // The local user's row is highlighted: selected sprite, white tint and labels, and
                // black distance text whose number is coloured white.
                if (userId == _score.userID)
                {
                    item.GetComponent<Image>().sprite = selected;
                    item.GetComponent<Image>().color = new Color(1, 1, 1);


                    item.transform.Find("Distance").GetComponent<Text>().text = "Distance Driven : <color=#ffffff>"  + TsTools.NumberStr(_score.value) + " KM</color>";
                    item.transform.Find("Distance").GetComponent<Text>().color = new Color(0, 0, 0);

                    item.transform.Find("UserName").GetComponent<Text>().color = new Color(1, 1, 1);
                    item.transform.Find("Rank/Text").GetComponent<Text>().color = new Color(1, 1, 1);
                    
                }

                item.SetActive(true);

                // Each next row moves down by the row height plus a 10-unit gap, so with 100-high
                // rows the centres go -50, -160, -270.
                currentPos -= item_height + 10;
                i++;
                // The counter starts at 1, so the loop stops after the seventh row.
                if (i >= 8) break;
            }
        });
        GameObject.Find("UI/LeaderBoard").transform.Find("Loading").gameObject.SetActive(false);
    }
}
