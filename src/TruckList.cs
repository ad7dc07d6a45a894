/*
 * Runs a garage screen. SetList builds truck and trailer cards from the serialized Trucks and
 * Trailers arrays and resets a 3D preview model. The card buttons lead to ShowDetail, and from
 * there to Buy, Drive or the ad-granted trial (Revive, WatchAdsToGet, ReviveEnd). Cards are found
 * again by object name, so SetList must run before Buy, ReviveReward or Drive touch them.
 * ShowDetail stores the shown truck in Wy_nowTruckName, which Revive and Drive_Panduan read later.
 * Trial state persists in the PlayerPrefs keys IsInRevive and ReviveName. Driving a different
 * truck destroys the vehicle in the scene and rebuilds it from Resources.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class TruckList : MonoBehaviour
{
    /// <summary>
    /// Catalogue of trucks edited in the inspector. Truck names are the keys used for ownership in
    /// Prefs, for card object names and for the Resources path "Truck/" + Name.
    /// </summary>
    [SerializeField]
    public Truck[] Trucks = new Truck[] { };
    /// <summary>
    /// Trailers use the same Truck type. GetTruckByName searches them after Trucks, so a name found
    /// in both lists resolves to the truck entry.
    /// </summary>
    [SerializeField]
    public Truck[] Trailers = new Truck[] { };

    /// <summary>
    /// Parent of the truck cards. Buy, ReviveReward and Drive look cards up under it with paths
    /// such as Name + "/Price/Value".
    /// </summary>
    public Transform truckUIParent;
    /// <summary>
    /// Preview models selected by currentIndex. The left and right buttons wrap over seven entries.
    /// </summary>
    public GameObject[] truckPrefabs;
    /// <summary>
    /// Truck cards in the same order as Trucks, so a position here matches both a Trucks index and
    /// a truckPrefabs index.
    /// </summary>
    public List<GameObject> truckUIList;
    public Transform modelCamera;
    /// <summary>
    /// Position of the preview model and card that are shown. The arrow buttons keep it in the
    /// range 0 to 6.
    /// </summary>
    private int currentIndex;
    public GameObject modelRawImage;
    public GameObject GargeParentPanel;
    /// <summary>
    /// Name of the truck last opened in ShowDetail. It is static, so every instance reads the same
    /// value; Revive and Drive_Panduan rely on it.
    /// </summary>
    public static string Wy_nowTruckName;


    public GameObject sampleTruck;
    public GameObject sampleTrailer;

    public GameObject title;
    /// <summary>
    /// isListSet and lastLevel let SetList skip rebuilding when the player level has not changed
    /// since the last build.
    /// </summary>
    private bool isListSet;
    private int lastLevel;
    /// <summary>
    /// Set after the navigation model is built and cleared by Drive, so SetNavTruck rebuilds the
    /// model only after a truck change.
    /// </summary>
    private bool isNavTruckSet;

    /// <summary>
    /// Only ReviveEnd writes this, from a fixed name-to-number table.
    /// </summary>
    public int truck_ownedNum;

    /// <summary>
    /// Gives the preview model's "truckNew" mesh the chosen paint material. An empty or "Grey"
    /// DisplayColor falls back to the default material named after Prefs.DisPlayTruck, which
    /// Open3DModel sets before calling here. Example: DisplayColor "Red" loads
    /// "Truck/Colors/Materials/Red".
    /// </summary>
    public void SetShowTruckColor(GameObject truckPrefab)
    {
        Debug.Log("Prefs.DisplayColor:" + Prefs.DisplayColor);
        if (Prefs.DisplayColor != "Grey" && Prefs.DisplayColor != string.Empty)
        {
            truckPrefab.transform.Find("truckNew").GetComponent<MeshRenderer>().material = Resources.Load<Material>("Truck/Colors/Materials/" + Prefs.DisplayColor);
        }
        else
        {
            truckPrefab.transform.Find("truckNew").GetComponent<MeshRenderer>().material = Resources.Load<Material>("Truck/Colors/Materials/Deafault/" + Prefs.DisPlayTruck);
        }
    }

    /// <summary>
    /// Repaints the model at currentIndex, for use after the paint choice changes.
    /// </summary>
    public void UpdataShowTruckColor()
    {
        SetShowTruckColor(truckPrefabs[currentIndex]);
    }

    /// <summary>
    /// Shows the preview again only when the garage panel is open, then swaps the banner for an
    /// interstitial.
    /// </summary>
    public void PaustToGarge()
    {
        if (GargeParentPanel.activeSelf)
        {
            ModelActive();
        }
        CytarenSdk.Instance.CloseBanner();
        CytarenSdk.Instance.ShowInterstitial();
    }

    /// <summary>
    /// Turns the preview camera off whenever this component is disabled, so it does not keep
    /// rendering while the list is hidden.
    /// </summary>
    void OnDisable()
    {
        HideModelCamera();
    }

    /// <summary>
    /// A null argument falls back to the first prefab. All models are hidden first, so only the
    /// chosen one stays active. Its name is saved as DisPlayTruck before painting, which the
    /// default-colour branch needs.
    /// </summary>
    public void Open3DModel(GameObject showTruck)
    {
        if (showTruck == null)
        {
            showTruck = truckPrefabs[0];
        }
        Prefs.DisPlayTruck = showTruck.name;
        foreach (GameObject truck in truckPrefabs)
        {
            truck.SetActive(false);
        }

        showTruck.SetActive(true);
        SetShowTruckColor(showTruck);
    }

    /// <summary>
    /// Wraps forward over seven slots. From index 6, 7 % 7 gives 0, and the first model and card
    /// are shown.
    /// </summary>
    public void RightButtonClick()
    {
        currentIndex++;
        currentIndex = currentIndex % 7;
        DisPlayTruckModel(truckPrefabs[currentIndex]);
        DisPlayTruckUIData(currentIndex);
    }
    /// <summary>
    /// Wraps backward: from index 0 the decrement gives -1, which is replaced by 6.
    /// </summary>
    public void LeftButtonClick()
    {
        currentIndex--;
        currentIndex = (currentIndex < 0) ? 6 : currentIndex;
        DisPlayTruckModel(truckPrefabs[currentIndex]);
        DisPlayTruckUIData(currentIndex);
    }


    /// <summary>
    /// Turns on the preview image and camera only when at least one of the two is off.
    /// </summary>
    public void ModelActive()
    {
        if (!(modelRawImage.activeSelf && modelCamera.gameObject.activeSelf))
        {
            modelRawImage.SetActive(true);
            modelCamera.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Resets the preview to the first prefab and turns its display on. SetList calls this after
    /// every full rebuild.
    /// </summary>
    public void ModelCameraInit()
    {
        Open3DModel(truckPrefabs[0]);
        modelRawImage.SetActive(true);
        modelCamera.gameObject.SetActive(true);
    }

    public void DisPlayTruckModel(GameObject prefab)
    {
        Open3DModel(prefab);
    }

    /// <summary>
    /// The camera is null-checked, but modelRawImage is used without a check, so it must be
    /// assigned.
    /// </summary>
    public void HideModelCamera()
    {
        if (modelCamera != null && modelCamera.gameObject.activeSelf)
        {
            modelCamera.gameObject.SetActive(false);
        }
        modelRawImage.SetActive(false);
    }

    /// <summary>
    /// Hides every card and shows the one at index. Index must be below truckUIList.Count, which
    /// holds only after SetList has filled the list.
    /// </summary>
    public void DisPlayTruckUIData(int index)
    {
        foreach(var elem in truckUIList)
        {
            elem.SetActive(false);
        }
        truckUIList[index].SetActive(true);
    }

    /// <summary>
    /// Opens the list and resets the scroll to the top on every call. Cards are rebuilt only on the
    /// first call or when Prefs.Level differs from the level of the last build.
    /// </summary>
    public void SetList()
    {
        gameObject.SetActive(true);
        transform.Find("ScrollView/Viewport/Content").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        int level = Prefs.Level;

        if (isListSet && lastLevel == level)
            return;
        lastLevel = level;

        // Old cards are destroyed and the list is cleared, so a rebuild does not stack duplicates
        // or leave stale entries.
        foreach (Transform child in transform.Find("ScrollView/Viewport/Content").transform)
            Destroy(child.gameObject);
        truckUIList.Clear();

        int y = -200;
        int counterX = 1;

        foreach(Truck truck in Trucks)
        {
            // The foreach gives each click lambda below its own truck, so each card opens its own
            // details.
            GameObject go = Instantiate(sampleTruck, truckUIParent);
            // DisPlayTruckUIData indexes into this list by position.
            truckUIList.Add(go);
            // Each new card starts hidden while the first card is kept shown, so after the loop
            // only card 0 is visible.
            go.SetActive(false);
            truckUIList[0].SetActive(true);
            // Marks the card of the truck being driven. Drive later moves this marker.
            if (Prefs.CurrentTruck == truck.Name)
                go.transform.Find("Header/Driving").gameObject.SetActive(true);

            go.transform.Find("Truck").GetComponent<Image>().sprite = truck.Image;

            // An unbought truck shows its price, plus a level badge when the player level is below
            // truck.Level. An owned truck shows only the Owned label.
            if (!Prefs.GetTruckBought(truck.Name))
            {
                if (truck.Level > level)
                {
                    go.transform.Find("Lvl").gameObject.SetActive(true);
                    go.transform.Find("Lvl/Text").GetComponent<Text>().text = LocalizationText.GetLocalizeTextByKey("Lvl ") + truck.Level;
                }
                go.transform.Find("Price/Value").GetComponent<Text>().text = TsTools.MoneyStr(truck.Price);
            }
            else
            {
                go.transform.Find("Price/Owned").gameObject.SetActive(true);
                go.transform.Find("Price/Value").gameObject.SetActive(false);
            }

            go.transform.Find("HP/Value").GetComponent<Text>().text = truck.Hp + LocalizationText.GetLocalizeTextByKey(" HP");
            // Later Find calls match cards by this name.
            go.name = truck.Name;

            go.transform.Find("TruckButton").GetComponent<Button>().onClick.RemoveAllListeners();
            go.transform.Find("TruckButton").GetComponent<Button>().onClick.AddListener(() => { ShowDetail(truck.Name); });

            counterX++;
            if (counterX == 3)
            {
                counterX = 1;
                y += -210;
            }
        }
        // Two cards per row at 210 units each. Example: 7 trucks give Math.Ceiling(3.5) = 4 rows,
        // so 4 * 210 + 40 = 880.
        transform.Find("ScrollView/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0, (float)System.Math.Ceiling(Trucks.Length / 2.0) * 210 + 40);  //后值越大，UI盒子越大

        // The trailer page is a sibling named "Trailers" under the same parent, so it is rebuilt
        // here together with the trucks.
        GameObject trailersPage = transform.parent.Find("Trailers").gameObject;
        foreach (Transform child in trailersPage.transform.Find("ScrollView/Viewport/Content").transform)
            Destroy(child.gameObject);

        // Trailer cards are placed by hand in one column, 150 units apart: y runs -140, -290, -440
        // and so on.
        y = -140;
        foreach (Truck truck in Trailers)
        {
            GameObject go = Instantiate(sampleTrailer, trailersPage.transform.Find("ScrollView/Viewport/Content"));
            go.SetActive(true);
            go.name = truck.Name;

            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(25, y);
            go.transform.Find("Header/Text").GetComponent<Text>().text = LocalizationText.GetLocalizeTextByKey(truck.Name);
            go.transform.Find("Truck").GetComponent<Image>().sprite = truck.Image;

            go.GetComponent<Button>().onClick.RemoveAllListeners();

            // Only an unlocked, unbought trailer gets a buy handler. A locked one is faded to
            // alpha 120 of 255 and has no click action, and an owned one also has none.
            if (!Prefs.GetTruckBought(truck.Name))
            {
                if (truck.Level > level)
                {
                    go.transform.Find("Lvl").gameObject.SetActive(true);
                    go.transform.Find("Lvl/Text").GetComponent<Text>().text = LocalizationText.GetLocalizeTextByKey("Lvl ") + truck.Level;
                    go.transform.Find("Truck").GetComponent<Image>().color =new Color32(255, 255, 255, 120);
                }
                else
                {
                    go.GetComponent<Button>().onClick.AddListener(() => { BuyTrailer(truck.Name, false); });
                }
                go.transform.Find("Price/Value").GetComponent<Text>().text = TsTools.MoneyStr(truck.Price);
            }
            else
            {
                go.transform.Find("Price/Owned").gameObject.SetActive(true);
                go.transform.Find("Price/Value").gameObject.SetActive(false);
            }

            counterX++;
            y += -150;
        }

        // One trailer per row: 5 trailers give 5 * 150 + 20 = 770. Math.Ceiling has no effect on
        // the integer count.
        trailersPage.transform.Find("ScrollView/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0, (float)System.Math.Ceiling((double)(Trailers.Length)) * 150 + 20);
        isListSet = true;

        // Marks the list as built, then resets the preview model to the first prefab.
        ModelCameraInit();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills the detail panel for a truck or trailer. Name must match an entry in Trucks or
    /// Trailers, because a null result from GetTruckByName is used without a check.
    /// </summary>
    public void ShowDetail(string Name)
    {
        transform.Find("Detail").gameObject.SetActive(true);
        Truck truck = GetTruckByName(Name);
        Wy_nowTruckName = truck.Name;
        bool isBought = Prefs.GetTruckBought(truck.Name);

        transform.Find("Detail/Panel/Image").GetComponent<Image>().sprite = truck.Image;

        if (!isBought)
        {
            transform.Find("Detail/Panel/Header/Balance").gameObject.SetActive(true);
            transform.Find("Detail/Panel/Header/Balance").GetComponent<Text>().text = LocalizationText.GetLocalizeTextByKey("Balance: ") + TsTools.MoneyStr(Prefs.Money);
            transform.Find("Detail/Panel/Price/Value").GetComponent<Text>().text = TsTools.MoneyStr(truck.Price);
            transform.Find("Detail/Panel/Price/Value").gameObject.SetActive(true);
            transform.Find("Detail/Panel/Price/Text").gameObject.SetActive(true);
            transform.Find("Detail/Panel/Price/Owned").gameObject.SetActive(false);

            // For an unbought truck the Revive (ad trial) button appears only when no trial is
            // running and the truck is not Daf, Iveco or Volvo.
            if (PlayerPrefs.GetInt("IsInRevive", 0) == 0)  //revive button
            {            
                if (truck.Name == "Daf" || truck.Name == "Iveco" || truck.Name == "Volvo")
                {
                    transform.Find("Detail/Panel/Revive").gameObject.SetActive(false);
                }
                else
                {
                    transform.Find("Detail/Panel/Revive").gameObject.SetActive(true);
                }
                   
            }
            else
            {
                transform.Find("Detail/Panel/Revive").gameObject.SetActive(false);
            }
        }
        else
        {
            transform.Find("Detail/Panel/Header/Balance").gameObject.SetActive(false);
            transform.Find("Detail/Panel/Price/Value").gameObject.SetActive(false);
            transform.Find("Detail/Panel/Revive").gameObject.SetActive(false);
            transform.Find("Detail/Panel/Price/Text").gameObject.SetActive(false);
            transform.Find("Detail/Panel/Price/Owned").gameObject.SetActive(true);
        }

        transform.Find("Detail/Panel").transform.Find("Lvl").gameObject.SetActive(false);

        transform.Find("Detail/Panel/Hp/Value").GetComponent<Text>().text = truck.Hp.ToString();
        // Old listeners are removed first, so each opening leaves at most one Buy and one Drive
        // handler.
        transform.Find("Detail/Panel/BuyButton").GetComponent<Button>().onClick.RemoveAllListeners();
        transform.Find("Detail/Panel/DriveButton").GetComponent<Button>().onClick.RemoveAllListeners();

        // Below the required level, an owned truck can still show Drive, while an unowned one
        // shows only the level badge. At or above the level, Buy or Drive is shown depending on
        // ownership.
        if (Prefs.Level < truck.Level)
        {
            if (Prefs.GetTruckBought(truck.Name))
            {
                transform.Find("Detail/Panel/Lvl").gameObject.SetActive(false);
                transform.Find("Detail/Panel/DriveButton").gameObject.SetActive(true);
                transform.Find("Detail/Panel/BuyButton").gameObject.SetActive(false);
            }
            else
            {
                transform.Find("Detail/Panel/Lvl").gameObject.SetActive(true);
                transform.Find("Detail/Panel/BuyButton").gameObject.SetActive(false);
                transform.Find("Detail/Panel/DriveButton").gameObject.SetActive(false);
            }
            transform.Find("Detail/Panel/Lvl/Text").GetComponent<Text>().text = LocalizationText.GetLocalizeTextByKey("Lvl ") + truck.Level;
        }
        else
        {
            transform.Find("Detail/Panel/BuyButton").GetComponent<Button>().onClick.AddListener(() => { Buy(truck.Name,false); });
            transform.Find("Detail/Panel/DriveButton").GetComponent<Button>().onClick.AddListener(() => { Drive(truck.Name); });
            transform.Find("Detail/Panel/BuyButton").gameObject.SetActive(!isBought);
            transform.Find("Detail/Panel/DriveButton").gameObject.SetActive(isBought);
        }

        // Drive is disabled for the truck already in use, and always for "Renault".
        if (Prefs.CurrentTruck == Name)
            transform.Find("Detail/Panel/DriveButton").GetComponent<Button>().interactable = false;
        else
            transform.Find("Detail/Panel/DriveButton").GetComponent<Button>().interactable = true;
        if (Name == "Renault")
            transform.Find("Detail/Panel/DriveButton").GetComponent<Button>().interactable = false;
    }

    /// <summary>
    /// Drives the truck in the detail panel only while a trial is running and that trial is for
    /// this truck.
    /// </summary>
    public void Drive_Panduan()
    {
        if (PlayerPrefs.GetInt("IsInRevive", 0) == 1 && PlayerPrefs.GetString("ReviveName") == Wy_nowTruckName)
        {
            Drive(Wy_nowTruckName);
        }
    }
    /// <summary>
    /// Two-step purchase. With isSure false it opens a confirm dialog whose Yes button calls back
    /// with isSure true. Money is checked again on the confirmed call, and the owned check stops a
    /// second charge. Example: Money 5000 and Price 3000 leave Money 2000 and add 3000 to
    /// MoneySpent.
    /// </summary>
    public void Buy(string Name,bool isSure)
    {
        Truck truck = GetTruckByName(Name);
        float money = Prefs.Money;
        transform.parent.Find("Buy").gameObject.SetActive(true);

        if (money >= truck.Price)
        {
            if (!isSure)
            {
                transform.parent.Find("Buy/NeedMoney").gameObject.SetActive(false);
                transform.parent.Find("Buy/Sure").gameObject.SetActive(true);
                transform.parent.Find("Buy/Sure/Text").GetComponent<Text>().text = LocalizationText.GetLocalizeTextByKey("Do you want to buy this truck for ") + TsTools.MoneyStr(truck.Price) + " ?";

                transform.parent.Find("Buy/Sure/Yes").GetComponent<Button>().onClick.RemoveAllListeners();
                transform.parent.Find("Buy/Sure/Yes").GetComponent<Button>().onClick.AddListener(() => { Buy(truck.Name,true); });
            }
            else
            {
                if (!Prefs.GetTruckBought(truck.Name))
                {
                    Prefs.Money = (money - truck.Price);
                    Prefs.MoneySpent += truck.Price;
                    Prefs.SetTruckBought(truck.Name);
                    
                    transform.parent.Find("Buy").gameObject.SetActive(false);
                    
                    transform.Find("Detail/Panel/BuyButton").gameObject.SetActive(false);
                    transform.Find("Detail/Panel/DriveButton").gameObject.SetActive(true);
                    
                    // Updates the card in place instead of calling SetList, which would skip the
                    // rebuild because the level has not changed.
                    truckUIParent.Find(Name + "/Price/Value").gameObject.SetActive(false);
                    truckUIParent.Find(Name + "/Price/Owned").gameObject.SetActive(true);
                    
                    transform.Find("Detail/Panel/Revive").gameObject.SetActive(false);

                    transform.parent.parent.Find("Navigation/Panel/Profile/Panel/Balance").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Money);

                    // The all-trucks achievement is reported only while its PlayerPrefs flag is 0
                    // and the player is signed in. The flag becomes 1 only on a successful report,
                    // so a failed report is tried again on a later purchase.
                    if (PlayerPrefs.GetInt("trnasdbaoogn2sd", 0) == 0 && UnityEngine.Social.localUser.authenticated)
                    {
                        bool isAllBought = true;
                        foreach (Truck elem in Trucks)
                        {
                            if (!Prefs.GetTruckBought(elem.Name))
                            {
                                isAllBought = false;
                                break;
                            }
                        }
                        // The platform picks the achievement id: Android uses one id and every
                        // other platform uses the other.
                        bool isGooglePlay = (Application.platform == RuntimePlatform.Android);
                        if (isAllBought)
                            UnityEngine.Social.ReportProgress((isGooglePlay) ? "ACHIEVEMENT_ID_ALL_TRUCKS" : "truckstacker", 100, (bool success) =>
                            {
                                if (success)
                                    PlayerPrefs.SetInt("trnasdbaoogn2sd", 1);
                            });

                    }
                }
            }
        }
        else
        {
            transform.parent.Find("Buy/NeedMoney").gameObject.SetActive(true);
            transform.parent.Find("Buy/Sure").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Makes the menu root active so Find and GetChild work on it, switches its menu to "Garage",
    /// and rebuilds the list. It then grants the truck, shows its details, and hides this object's
    /// ninth child and the menu root again.
    /// </summary>
    public void WatchAdsToGet(string WatchNum)
    {
        transform.parent.parent.gameObject.SetActive(true);
        transform.parent.parent.GetChild(4).GetComponent<MenuChange>().OnMenuChanged("Garage");
        SetList();
        ModelActive();
        ReviveReward(WatchNum);
        ShowDetail(WatchNum);
        this.transform.GetChild(8).gameObject.SetActive(false);
        transform.parent.parent.gameObject.SetActive(false);
    }
    /// <summary>
    /// Plays the video; once it is watched, the ad trial of the truck shown starts and the truck is
    /// granted.
    /// </summary>
    public void Revive()
    {
        // The trial flags are written before the grant. ReviveEnd and Drive_Panduan later read
        // them to know that a trial is running and for which truck.
        CytarenSdk.PlayVideo(() =>
        {
            PlayerPrefs.SetInt("IsInRevive", 1);
            PlayerPrefs.SetString("ReviveName", Wy_nowTruckName);
            WatchAdsToGet(Wy_nowTruckName);
        });
    }

    /// <summary>
    /// Ends the ad trial. truck_ownedNum is set from the trial truck's name, Daf 3 through Scania
    /// 8, and other names leave it unchanged. The garage is then reopened so its UI can be reached,
    /// the truck goes back to unbought, and "Renault" is driven. Drive does nothing if Renault is
    /// already in use. Finally time scale is set back to 1.
    /// </summary>
    public void ReviveEnd()
    {
        string reviveName = PlayerPrefs.GetString("ReviveName");
        if (reviveName == "Daf")
        {
            truck_ownedNum = 3;
        }
        else if (reviveName == "Iveco")
        {
            truck_ownedNum = 4;
        }
        else if (reviveName == "Volvo")
        {
            truck_ownedNum = 5;
        }
        else if (reviveName == "Ford")
        {
            truck_ownedNum = 6;
        }
        else if (reviveName == "Mercedes")
        {
            truck_ownedNum = 7;
        }
        else if (reviveName == "Scania")
        {
            truck_ownedNum = 8;
        }
        ReviveEndReward(PlayerPrefs.GetString("ReviveName"));
        PlayerPrefs.SetInt("IsInRevive", 0);
        transform.parent.parent.gameObject.SetActive(true);
        transform.parent.parent.GetChild(4).GetComponent<MenuChange>().OnMenuChanged("Garage");
        SetList();
        ModelActive();
        Drive("Renault");
        transform.parent.parent.gameObject.SetActive(false);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Marks the truck as owned with no charge.
    /// </summary>
    void ReviveReward(string Name)
    {
        Truck truck = GetTruckByName(Name);

        Prefs.SetTruckBought(truck.Name);

        transform.parent.Find("Buy").gameObject.SetActive(false);

        transform.Find("Detail/Panel/BuyButton").gameObject.SetActive(false);
        transform.Find("Detail/Panel/DriveButton").gameObject.SetActive(true);

        truckUIParent.Find(Name + "/Price/Value").gameObject.SetActive(false);
        truckUIParent.Find(Name + "/Price/Owned").gameObject.SetActive(true);

        transform.Find("Detail/Panel/Revive").gameObject.SetActive(false);

        transform.parent.parent.Find("Navigation/Panel/Profile/Panel/Balance").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Money);

        if (PlayerPrefs.GetInt("trnasdbaoogn2sd", 0) == 0 && UnityEngine.Social.localUser.authenticated)
        {
            bool isAllBought = true;
            foreach (Truck elem in Trucks)
            {
                if (!Prefs.GetTruckBought(elem.Name))
                {
                    isAllBought = false;
                    break;
                }
            }
            bool isGooglePlay = (Application.platform == RuntimePlatform.Android);
            if (isAllBought)
                UnityEngine.Social.ReportProgress((isGooglePlay) ? "ACHIEVEMENT_ID_ALL_TRUCKS" : "truckstacker", 100, (bool success) =>
                {
                    if (success)
                        PlayerPrefs.SetInt("trnasdbaoogn2sd", 1);
                });

        }
    }


    /// <summary>
    /// Undoes a trial grant. Prefs.SetTruckReviveEnd is called for the truck, and the panel returns
    /// to its unbought state with the Buy dialog root, Buy button and Revive button shown.
    /// </summary>
    void ReviveEndReward(string Name)
    {
        Truck truck = GetTruckByName(Name);

        Prefs.SetTruckReviveEnd(truck.Name);

        transform.parent.Find("Buy").gameObject.SetActive(true);

        transform.Find("Detail/Panel/BuyButton").gameObject.SetActive(true);
        transform.Find("Detail/Panel/DriveButton").gameObject.SetActive(false);

        transform.Find("Detail/Panel/Revive").gameObject.SetActive(true);

        transform.parent.parent.Find("Navigation/Panel/Profile/Panel/Balance").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Money);

        if (PlayerPrefs.GetInt("trnasdbaoogn2sd", 0) == 0 && UnityEngine.Social.localUser.authenticated)
        {
            bool isAllBought = true;
            foreach (Truck elem in Trucks)
            {
                if (!Prefs.GetTruckBought(elem.Name))
                {
                    isAllBought = false;
                    break;
                }
            }
            bool isGooglePlay = (Application.platform == RuntimePlatform.Android);
            if (isAllBought)
                UnityEngine.Social.ReportProgress((isGooglePlay) ? "ACHIEVEMENT_ID_ALL_TRUCKS" : "truckstacker", 100, (bool success) =>
                {
                    if (success)
                        PlayerPrefs.SetInt("trnasdbaoogn2sd", 1);
                });

        }
    }


    /// <summary>
    /// Same two-step flow as Buy, but for trailers. It has its own confirm text, its own
    /// achievement and flag key, and it checks ownership over Trailers only.
    /// </summary>
    public void BuyTrailer(string Name,bool isSure)
    {
        Truck truck = GetTruckByName(Name);
        float money = Prefs.Money;
        transform.parent.Find("Buy").gameObject.SetActive(true);

        if (money >= truck.Price)
        {
            if (!isSure)
            {
                transform.parent.Find("Buy/NeedMoney").gameObject.SetActive(false);
                transform.parent.Find("Buy/Sure").gameObject.SetActive(true);
                transform.parent.Find("Buy/Sure/Text").GetComponent<Text>().text = LocalizationText.GetLocalizeTextByKey("Do you want to buy this trailer for ") + TsTools.MoneyStr(truck.Price) +" ?";

                transform.parent.Find("Buy/Sure/Yes").GetComponent<Button>().onClick.RemoveAllListeners();
                transform.parent.Find("Buy/Sure/Yes").GetComponent<Button>().onClick.AddListener(() => { BuyTrailer(truck.Name, true); });
            }
            else
            {
                if (!Prefs.GetTruckBought(truck.Name))
                {
                    Prefs.Money = (money - truck.Price);
                    Prefs.MoneySpent += truck.Price;
                    Prefs.SetTruckBought(truck.Name);

                    transform.parent.Find("Buy").gameObject.SetActive(false);
                    
                    // The card loses its click handler once bought, so an owned trailer no longer
                    // opens the buy dialog.
                    transform.parent.Find("Trailers/ScrollView/Viewport/Content/" + Name).GetComponent<Button>().onClick.RemoveAllListeners();
                    
                    transform.parent.Find("Trailers/ScrollView/Viewport/Content/" + Name + "/Price/Value").gameObject.SetActive(false);
                    transform.parent.Find("Trailers/ScrollView/Viewport/Content/" + Name + "/Price/Owned").gameObject.SetActive(true);
                    transform.parent.parent.Find("Navigation/Panel/Profile/Panel/Balance").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Money);

                    if (PlayerPrefs.GetInt("tra3xnasdbaoogn2sd", 0) == 0 && UnityEngine.Social.localUser.authenticated)
                    {
                        bool isAllBought = true;
                        foreach (Truck elem in Trailers)
                        { 
                            if (!Prefs.GetTruckBought(elem.Name))
                            { 
                                isAllBought = false;
                                break;
                            }
                        }
                        bool isGooglePlay = (Application.platform == RuntimePlatform.Android);
                        if (isAllBought)
                            UnityEngine.Social.ReportProgress((isGooglePlay) ? "ACHIEVEMENT_ID_ALL_TRAILERS" : "trailerstacker", 100, (bool success) =>
                            {
                                if (success)
                                    PlayerPrefs.SetInt("tra3xnasdbaoogn2sd", 1);
                            });

                    }
                }
            }
        }
        else
        {
            transform.parent.Find("Buy/NeedMoney").gameObject.SetActive(true);
            transform.parent.Find("Buy/Sure").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Swaps the scene vehicle like Drive but only up to reattaching the trailer. The card marker,
    /// the Warn panel and the later refreshes of camera, dashboard, traffic and navigation model
    /// are not part of it.
    /// </summary>
    private void Drive_ByRevive(string Name)
    {
        if (Prefs.CurrentTruck != Name && !Prefs.IsTrailerContacted)
        {
            Prefs.Fuel = GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount;
            Prefs.CurrentTruck = Name;

            if (FindObjectOfType<RCC_CarControllerV3>().transform.Find("TrafficSpawner"))
            {
                FindObjectOfType<RCC_CarControllerV3>().transform.Find("TrafficSpawner").parent = GameObject.Find("Truck").transform;
            }

            Transform prevTruckPosition = FindObjectOfType<RCC_CarControllerV3>().transform;
            Destroy(FindObjectOfType<RCC_CarControllerV3>().gameObject);

            GameObject go = Instantiate(Resources.Load("Truck/" + Name), GameObject.Find("Truck").transform) as GameObject;
            go.name = Name;
            go.transform.position = prevTruckPosition.position;
            go.transform.rotation = prevTruckPosition.rotation;

            if (Prefs.Job.JobID != 0)
            {
                go.transform.Find("Static").gameObject.SetActive(true);
                GameObject.FindWithTag("Trailer").GetComponent<RCC_TruckTrailer>().carController = go.GetComponent<RCC_CarControllerV3>();
                foreach (Transform wheel in GameObject.FindWithTag("Trailer").transform.Find("Wheel Colliders").transform)
                {
                    wheel.GetComponent<RCC_WheelCollider>().SetCarController();
                }
            }
        }
    }

    /// <summary>
    /// Replaces the vehicle in the scene with the named truck. Nothing happens when that truck is
    /// already in use. While a trailer is attached, the swap is refused and the Warn panel is
    /// shown.
    /// </summary>
    private void Drive(string Name)
    {
        if (Prefs.CurrentTruck != Name)
        {
            if (!Prefs.IsTrailerContacted)
            {
                truckUIParent.Find(Prefs.CurrentTruck + "/Header/Driving").gameObject.SetActive(false);
                truckUIParent.Find(Name + "/Header/Driving").gameObject.SetActive(true);

                // Fuel is saved from the dashboard gauge before the old truck is removed, and the
                // new truck continues with that value.
                Prefs.Fuel = GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount;
                Prefs.CurrentTruck = Name;

                // The traffic spawner is moved out of the old truck so it is not destroyed with
                // it, and is moved into the new truck further down.
                if (FindObjectOfType<RCC_CarControllerV3>().transform.Find("TrafficSpawner"))
                {
                    FindObjectOfType<RCC_CarControllerV3>().transform.Find("TrafficSpawner").parent = GameObject.Find("Truck").transform;
                }

                // The old transform is still readable after Destroy because Unity removes objects
                // at the end of the frame. The new truck takes its position and rotation from it.
                Transform prevTruckPosition = FindObjectOfType<RCC_CarControllerV3>().transform;
                Destroy(FindObjectOfType<RCC_CarControllerV3>().gameObject);

                GameObject go = Instantiate(Resources.Load("Truck/" + Name), GameObject.Find("Truck").transform) as GameObject;
                go.name = Name;
                go.transform.position = prevTruckPosition.position;
                go.transform.rotation = prevTruckPosition.rotation;

                // When a job is active (JobID not 0), the trailer's controller and every trailer
                // wheel collider are pointed at the new truck, so the trailer stays coupled.
                if (Prefs.Job.JobID != 0)
                {
                    go.transform.Find("Static").gameObject.SetActive(true);
                    GameObject.FindWithTag("Trailer").GetComponent<RCC_TruckTrailer>().carController = go.GetComponent<RCC_CarControllerV3>();
                    foreach (Transform wheel in GameObject.FindWithTag("Trailer").transform.Find("Wheel Colliders").transform)
                    {
                        wheel.GetComponent<RCC_WheelCollider>().SetCarController();
                    }
                }

                if (GameObject.Find("Truck/Arrow"))
                {
                    GameObject.Find("Truck/Arrow").GetComponent<UnityStandardAssets.Utility.FollowTarget>().target = go.transform.Find("Chassis/Head").transform;
                }

                if (GameObject.Find("Truck/TrafficSpawner"))
                {
                    GameObject.Find("Truck/TrafficSpawner").transform.parent = go.transform;
                }

                if (GameObject.Find("TrafficCarsContainer"))
                {
                    foreach (Transform traffic in GameObject.Find("TrafficCarsContainer").transform)
                    {
                        traffic.GetComponent<TSSimpleCar2>().UpdateTS();
                    }
                }

                // Every scene system that cached the old vehicle is told to use the new one.
                GameObject.Find("UI/DashBoard/TruckDamage/Radial").GetComponent<Image>().fillAmount = Prefs.TruckDamage;
                GameObject.FindWithTag("MainCamera").GetComponent<VehicleCameraController>().SetCamera();
                GameObject.FindWithTag("MainCamera").GetComponent<Init>().SetTruck();
                FindObjectOfType<RCC_MobileButtons>().SetController();
                FindObjectOfType<DashboardButtons>().SetButtons();
                FindObjectOfType<RCC_DashboardInputs>().SetLabels();
                FindObjectOfType<NavigationCamera>().target = go.transform;
                FindObjectOfType<WeatherTs>().SetWipers();
                go.GetComponent<RCC_CarControllerV3>().engineRunning = true;
                go.GetComponent<RCC_CarControllerV3>().fuelInput = 1f;
                transform.Find("Detail").gameObject.SetActive(false);
                if (Prefs.Gear == "Auto")
                {
                    go.GetComponent<RCC_CarControllerV3>().automaticGear = true;
                }
                else
                {
                    go.GetComponent<RCC_CarControllerV3>().automaticGear = false;
                }
                // Clears the guard so SetNavTruck rebuilds the navigation model for the new truck.
                isNavTruckSet = false;
                SetNavTruck(Name);
                // Frees assets of the destroyed truck that nothing references any more.
                Resources.UnloadUnusedAssets();
            }
            else
            {
                transform.parent.Find("Warn").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Builds a static copy of the truck for the navigation view and returns early if one is
    /// already built. The previous copy is removed, but any child named "Shadow" is kept.
    /// </summary>
    public void SetNavTruck(string Truck)
    {
        if (isNavTruckSet)
        {
            return;
        }
        GameObject prefab = Resources.Load("Truck/" + Truck) as GameObject;

        foreach (Transform child in GameObject.Find("Assets/MenuNavigation/Tractor").transform)
        {

            if (child.name != "Shadow")
                Destroy(child.gameObject); // Destroy previous tractor
        }

        // The holder is scaled by 7 and rotated 90 degrees about X, so the model is seen from
        // above.
        GameObject navTruck = new GameObject();    // Create gameobjects on navigation scene
        navTruck.name = Truck;
        navTruck.transform.parent = GameObject.Find("Assets/MenuNavigation/Tractor").transform;
        navTruck.transform.localScale = new Vector3(7, 7, 7);
        navTruck.transform.localPosition = new Vector3(0f, 0f, 3.94f);
        navTruck.transform.localRotation = Quaternion.Euler(90, 0, 0);

        Instantiate(prefab.transform.Find("Chassis"), navTruck.transform);
        Instantiate(prefab.transform.Find("Wheel Models"), navTruck.transform);

        // Joints, rigidbodies, colliders, the chassis script, interior, lights and shadow are
        // stripped, leaving only meshes for display.
        Destroy(navTruck.transform.Find("Chassis(Clone)").GetComponent<RCC_Chassis>());
        Destroy(navTruck.transform.Find("Chassis(Clone)/Head").GetComponent<ConfigurableJoint>());
        Destroy(navTruck.transform.Find("Chassis(Clone)/Head").GetComponent<Rigidbody>());
        Destroy(navTruck.transform.Find("Chassis(Clone)/Head/Interior").gameObject);
        Destroy(navTruck.transform.Find("Chassis(Clone)/Body").GetComponent<BoxCollider>());
        Destroy(navTruck.transform.Find("Chassis(Clone)/Body").GetComponent<BoxCollider>());
        Destroy(navTruck.transform.Find("Chassis(Clone)/Lights").gameObject);
        Destroy(navTruck.transform.Find("Chassis(Clone)/Shadow").gameObject);
        navTruck.layer = LayerMask.NameToLayer("UI");
        // Every child, including inactive ones, is moved to the UI layer, so the model is drawn by
        // the camera that renders that layer.
        foreach (Transform trans in navTruck.GetComponentsInChildren<Transform>(true))
        {
            trans.gameObject.layer = LayerMask.NameToLayer("UI");
        }
        isNavTruckSet = true;
    }

    /// <summary>
    /// Returns the first entry with this name, searching Trucks before Trailers, or null when no
    /// entry matches.
    /// </summary>
    Truck GetTruckByName(string Name)
    {
        foreach (Truck truck in Trucks)
        {
            if (truck.Name == Name)
                return truck;
        }
        foreach (Truck truck in Trailers)
        {
            if (truck.Name == Name)
                return truck;
        }

        return null;
    }

    /// <summary>
    /// One catalogue entry. Level is the player level needed to buy it, and Price is the amount
    /// taken from Prefs.Money on purchase.
    /// </summary>
    [System.Serializable]
    public class Truck
    {
        public string Name;
        public float Price;
        public int Hp;
        public Sprite Image;
        public int Level;
    }
}
