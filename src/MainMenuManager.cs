/*
 * Runs the main menu scene: it unlocks level 1, colours the level buttons from saved "LevelN"
 * flags, applies first-run defaults and the chosen language, and loads an interstitial ad that
 * many buttons later show. PlayerPrefs holds the state that the methods share: level flags,
 * per-truck "TruckNPurc" and "TruckNisSelected" flags, the language code, the reward flags and a
 * server id. Arrow buttons step TruckOrder and raise one CamPosN flag, and Update then glides the
 * camera to that truck. ClickLevel lets a level load only when a high enough truck is owned and
 * selected. Panels fade in and out through the CloseWindow coroutine.
 */
using FlyMob;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Implements the interstitial listener so that the callbacks near the end of the class receive ad
/// events once Start has called AddListener(this).
/// </summary>
public class MainMenuManager : MonoBehaviour, IFlyMobInterstitialListener
{
    public int zoneId = 845689;
    /// <summary>
    /// Created in Start, so the buttons that call Show depend on Start having run first.
    /// </summary>
    private FlyMobInterstitial flyMobInterstitial;

    public GameObject Missions, Settings;
    public GameObject[] Levels;
    public Sprite lockSprite, unlockSprite;
    public Color LevelTextColor1, LevelTextColor2;
    public Text MissionsStatus;
    public GameObject Loading;
    public GameObject EngButton, TrButton, FrButton, RusButton;
    public Color SelectedLangColor, UnSelectedLangColor;
    public Text CompletedMissionsT;
    /// <summary>
    /// Incremented by LevelControl once for each unlocked level, so it includes level 1, which
    /// Start always unlocks.
    /// </summary>
    private int completedMissions;

    public GameObject earnMoneyMenu;

    public int FaceMoneyAmount, VideoMoneyAmount;

    public Image FacebookButton1, FacebookButton2, FacebookButtonI, WatchVideoButton, WatchVideoButtonI;
    public Color NotPressFace, PressFace, NotPressWatchVideo, PressWatchVideo, PressI, NotPressI;
    /// <summary>
    /// Static, so the count lasts across scene loads within one run, but it is never written to
    /// PlayerPrefs.
    /// </summary>
    public static int CountOfWatchVideo;

    public Transform Camera;
    public GameObject Menu, Garage;
    public float CameraMoveSpeed;
    public Transform[] CameraPositions;
    public Color BuyedColor, BuyColor, SelectedColor;
    /// <summary>
    /// Indexed by TruckOrder - 1, so entry 0 is the price of truck 1.
    /// </summary>
    public int[] TrucksPrice;
    public int TruckCount = 5;
    /// <summary>
    /// Flag N moves the camera toward CameraPositions[N-1]; Update clears the flag when the camera
    /// arrives.
    /// </summary>
    private bool CamPos1, CamPos2, CamPos3, CamPos4, CamPos5, CamPos6;
    public Text GarageStatus;
    /// <summary>
    /// 1-based index of the truck shown in the garage. It starts at 0, which the buy and refresh
    /// code treat as no truck.
    /// </summary>
    private int TruckOrder;
    /// <summary>
    /// True while Update is moving the camera; DirectionButtons ignores presses until it is false
    /// again.
    /// </summary>
    private bool cameraMoving;
    public Image BuyButton;
    public Text BuyButtonText;
    public Text PriceT;
    public GameObject GarageFreeMoneyMenu;

    LanguageSystem languageSystem;
    public ADSManager ADS;
    /// <summary>
    /// Endpoint used by both form posts, KullaniciEkle and LevelGuncelle.
    /// </summary>
    public string url = "";

    void Awake()
    {
        // Fetched in Awake so that takeData is available when Start reaches RefreshGarageButtons.
        languageSystem = gameObject.GetComponent<LanguageSystem>();
    }

    // Use this for initialization
    void Start()
    {
        // Level 1 is unlocked before LevelControl counts the flags, so the completed count is
        // always at least 1.
        PlayerPrefs.SetInt("Level1", 1);
        ADS = ADSManager.instance;
        // LevelControl runs before LanguageControl, so on the very first run no server id exists
        // yet and no level update is sent.
        LevelControl();
        LanguageControl();
        // Load is called here so an ad can be ready by the time a button calls Show.
        flyMobInterstitial = new FlyMobInterstitial(zoneId);
        flyMobInterstitial.AddListener(this);
        // load ads
        flyMobInterstitial.Load();
    }
    // Update is called once per frame
    void Update()
    {
        // The six blocks below work the same way. MoveTowards advances at most deltaTime *
        // CameraMoveSpeed per frame; for example, at speed 10 and 60 fps that is about 0.17 units.
        // Once the camera is within one step, MoveTowards returns the target itself, so the exact
        // equality test is met and the flag is cleared.
        if (CamPos1)
        {
            cameraMoving = true;
            Camera.position = Vector3.MoveTowards(Camera.position, CameraPositions[0].position, Time.deltaTime * CameraMoveSpeed);
            if (Camera.position == CameraPositions[0].position)
            {
                CamPos1 = false;
                cameraMoving = false;
            }
        }
        if (CamPos2)
        {
            cameraMoving = true;
            Camera.position = Vector3.MoveTowards(Camera.position, CameraPositions[1].position, Time.deltaTime * CameraMoveSpeed);
            if (Camera.position == CameraPositions[1].position)
            {
                CamPos2 = false;
                cameraMoving = false;
            }
        }
        if (CamPos3)
        {
            cameraMoving = true;
            Camera.position = Vector3.MoveTowards(Camera.position, CameraPositions[2].position, Time.deltaTime * CameraMoveSpeed);
            if (Camera.position == CameraPositions[2].position)
            {
                CamPos3 = false;
                cameraMoving = false;
            }
        }
        if (CamPos4)
        {
            cameraMoving = true;
            Camera.position = Vector3.MoveTowards(Camera.position, CameraPositions[3].position, Time.deltaTime * CameraMoveSpeed);
            if (Camera.position == CameraPositions[3].position)
            {
                CamPos4 = false;
                cameraMoving = false;
            }
        }
        if (CamPos5)
        {
            cameraMoving = true;
            Camera.position = Vector3.MoveTowards(Camera.position, CameraPositions[4].position, Time.deltaTime * CameraMoveSpeed);
            if (Camera.position == CameraPositions[4].position)
            {
                CamPos5 = false;
                cameraMoving = false;
            }
        }
        if (CamPos6)
        {
            cameraMoving = true;
            Camera.position = Vector3.MoveTowards(Camera.position, CameraPositions[5].position, Time.deltaTime * CameraMoveSpeed);
            if (Camera.position == CameraPositions[5].position)
            {
                CamPos6 = false;
                cameraMoving = false;
            }
        }
    }

    public void MissionsButton()
    {
        // Fades the missions panel in and hides the banner ad while it is open; MissionsBackButton
        // shows the banner again and fades the panel out.
        StartCoroutine(CloseWindow("Open", Missions.GetComponent<CanvasGroup>()));
        // Finds the object named "ADS" on every press instead of using the ADS field.
        GameObject.Find("ADS").GetComponent<ADSManager>().HideBanner();
    }

    public void MissionsBackButton()
    {
        GameObject.Find("ADS").GetComponent<ADSManager>().ShowBanner();
        StartCoroutine(CloseWindow("Close", Missions.GetComponent<CanvasGroup>()));
    }

    public void SettingsButton()
    {
        // The interstitial is shown both when settings opens and when it closes.
        flyMobInterstitial.Show();
        StartCoroutine(CloseWindow("Open", Settings.GetComponent<CanvasGroup>()));
    }

    public void SettingsBackButton()
    {
        flyMobInterstitial.Show();
        StartCoroutine(CloseWindow("Close", Settings.GetComponent<CanvasGroup>()));
    }

    public void GarageButton()
    {
        flyMobInterstitial.Show();
        // Loads the scene named FreeDrive through the legacy LoadLevel call.
        Application.LoadLevel("FreeDrive");
    }

    /// <summary>
    /// An owned truck is selected: every flag from 1 to TruckCount is cleared first, so exactly one
    /// truck stays selected. A truck that is not owned is bought if the money covers its price. For
    /// example, with TruckOrder 3, TrucksPrice[2] 5000 and 6000 in hand, Truck3Purc becomes 1 and
    /// 1000 remains. Buying does not select the truck; a second press does.
    /// </summary>
    public void BuySelectedButton()
    {
        if (PlayerPrefs.GetInt("Truck" + TruckOrder + "Purc") == 1)
        {
            for (int i = 1; i <= TruckCount; i++)
            {
                PlayerPrefs.SetInt("Truck" + i + "isSelected", 0);
            }
            PlayerPrefs.SetInt("Truck" + TruckOrder + "isSelected", 1);
            RefreshGarageButtons();
        }
        else if (TruckOrder != 0)
        {
            if (MoneySystem.MainMoney >= TrucksPrice[TruckOrder - 1])
            {
                PlayerPrefs.SetInt("Truck" + TruckOrder + "Purc", 1);
                GarageStatus.text = languageSystem.takeData("PURCHASED");
                MoneySystem.MoneyAddRemove(-TrucksPrice[TruckOrder - 1]);
                // CleanStatus empties the status labels 3.6 seconds later.
                StartCoroutine(CleanStatus());
                RefreshGarageButtons();
            }
            else
            {
                GarageStatus.text = languageSystem.takeData("NOT_ENOUGH_MONEY");
                StartCoroutine(CleanStatus());
            }
        }
    }

    public void FreeMoneyButton()
    {
        StartCoroutine(CloseWindow("Open", earnMoneyMenu.GetComponent<CanvasGroup>()));
        flyMobInterstitial.Show();
    }


    public void GooglePlayServices()
    {
    }

    public void FreeMoneyBackButton()
    {
        StartCoroutine(CloseWindow("Close", earnMoneyMenu.GetComponent<CanvasGroup>()));
    }

    public void LinkGit()
    {
        Application.OpenURL("market://details?id=com.zalnotor.busdrivingsim2017");
    }

    /// <summary>
    /// Pays out only once, while SharedFace is not 1. The share page opens, and LoadFacebookMoney
    /// then adds FaceMoneyAmount and sets the flag, without reading any result from the page.
    /// </summary>
    public void ShareFacebookButton()
    {
        if (PlayerPrefs.GetInt("SharedFace") != 1)
        {
            string url = "https://www.facebook.com/sharer/sharer.php?u=https%3A//play.google.com/store/apps/details?id=com.zalnotor.cardrivingsim2017";
            Application.OpenURL(url);
            StartCoroutine(LoadFacebookMoney());
        }
    }
    public void watchVideoButton()
    {
        // Counts 0 through 5 pass this check, so six video requests go through in each run. For
        // example, a press at 5 raises the count to 6 and asks for a video. The next press fails
        // the check and runs EarnMoneyControl, which greys the button because the count is at
        // least 6.
        if (CountOfWatchVideo <= 5)
        {
            CountOfWatchVideo++;
            ADS.wantVideo = true;
        }
        else
        {
            EarnMoneyControl();
        }
    }
    /// <summary>
    /// Chooses one of three states. An owned and selected truck shows SELECTED in SelectedColor. An
    /// owned truck shows SELECT in BuyedColor, with PURCHASED in the price label. A truck that is
    /// not owned shows BUY in BuyColor and its price; for example, truck 2 priced 3000 shows
    /// "$3000". When TruckOrder is 0, the price label is left unchanged.
    /// </summary>
    void RefreshGarageButtons()
    {
        if (PlayerPrefs.GetInt("Truck" + TruckOrder + "Purc") == 1)
        {
            BuyButtonText.text = languageSystem.takeData("SELECT");
            BuyButton.color = BuyedColor;
            PriceT.text = languageSystem.takeData("PURCHASED");
            if (PlayerPrefs.GetInt("Truck" + TruckOrder + "isSelected") == 1)
            {
                BuyButtonText.text = languageSystem.takeData("SELECTED");
                BuyButton.color = SelectedColor;

            }
        }
        else
        {
            BuyButtonText.text = languageSystem.takeData("BUY");
            BuyButton.color = BuyColor;
            if (TruckOrder != 0)
            {
                PriceT.text = "$" + TrucksPrice[TruckOrder - 1];
            }
        }
    }
    public void GarageFreeMoneyButton()
    {
        StartCoroutine(CloseWindow("Open", GarageFreeMoneyMenu.GetComponent<CanvasGroup>()));
        flyMobInterstitial.Show();
    }

    public void GarageFreeMoneyBackButton()
    {
        StartCoroutine(CloseWindow("Close", GarageFreeMoneyMenu.GetComponent<CanvasGroup>()));
    }
    /// <summary>
    /// Starts two coroutines that run together, so the menu fades in while the garage fades out.
    /// The bottom banner is created again.
    /// </summary>
    public void GarageBackButton()
    {
        GameObject.Find("ADS").GetComponent<ADSManager>().CreateBannerBottom();
        StartCoroutine(CloseWindow("Open", Menu.GetComponent<CanvasGroup>()));
        StartCoroutine(CloseWindow("Close", Garage.GetComponent<CanvasGroup>()));
        flyMobInterstitial.Show();
    }

    /// <summary>
    /// "Right" steps forward; any other string steps back. A step past TruckCount is undone with no
    /// refresh and no camera move. For example, going from TruckOrder 2 with "Right" gives 3,
    /// refreshes the buttons and raises CamPos3, which moves the camera to CameraPositions[2]. Case
    /// 6 can be reached only when TruckCount is at least 6.
    /// </summary>
    public void DirectionButtons(string type)
    {
        if (type == "Right")
        {
            if (!cameraMoving)
            {
                TruckOrder++;
                if (TruckOrder > TruckCount)
                {
                    TruckOrder = TruckCount;
                }
                else
                {
                    RefreshGarageButtons();
                    switch (TruckOrder)
                    {
                        case 1:
                            CamPos1 = true;
                            break;
                        case 2:
                            CamPos2 = true;
                            break;
                        case 3:
                            CamPos3 = true;
                            break;
                        case 4:
                            CamPos4 = true;
                            break;
                        case 5:
                            CamPos5 = true;
                            break;
                        case 6:
                            CamPos6 = true;
                            break;
                    }
                }
            }
        }
        else
        {
            if (!cameraMoving)
            {
                TruckOrder--;
                // Undoes the step, so from 1 the index returns to 1 and from the starting 0 it
                // returns to 0.
                if (TruckOrder <= 0)
                {
                    TruckOrder++;
                }
                else
                {
                    RefreshGarageButtons();
                    switch (TruckOrder)
                    {
                        case 1:
                            CamPos1 = true;
                            break;
                        case 2:
                            CamPos2 = true;
                            break;
                        case 3:
                            CamPos3 = true;
                            break;
                        case 4:
                            CamPos4 = true;
                            break;
                        case 5:
                            CamPos5 = true;
                            break;
                        case 6:
                            CamPos6 = true;
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Levels come in blocks of six, and each block needs a truck at least as high as its block
    /// number. Levels 1–6 accept trucks 1–5, levels 7–12 accept trucks 2–5, and so on, up to levels
    /// 25–30, which need truck 5. One of the allowed trucks must be owned and one must be selected.
    /// For example, level 14 with truck 4 owned but truck 2 selected removes the banner and shows
    /// the PICK3 message. Levels 1–6 show no message when they fail, and levels above 30 do
    /// nothing.
    /// </summary>
    public void ClickLevel(int Level)
    {
        if (PlayerPrefs.GetInt("Level" + Level) == 1)
        {
            if (Level <= 6)
            {
                if (PlayerPrefs.GetInt("Truck" + 1 + "Purc") == 1
                        || PlayerPrefs.GetInt("Truck" + 2 + "Purc") == 1
                        || PlayerPrefs.GetInt("Truck" + 3 + "Purc") == 1
                        || PlayerPrefs.GetInt("Truck" + 4 + "Purc") == 1
                        || PlayerPrefs.GetInt("Truck" + 5 + "Purc") == 1)
                {
                    if (PlayerPrefs.GetInt("Truck" + 1 + "isSelected") == 1
                        || PlayerPrefs.GetInt("Truck" + 2 + "isSelected") == 1
                        || PlayerPrefs.GetInt("Truck" + 3 + "isSelected") == 1
                        || PlayerPrefs.GetInt("Truck" + 4 + "isSelected") == 1
                        || PlayerPrefs.GetInt("Truck" + 5 + "isSelected") == 1)
                    {

                        OpenScene(Level);
                    }
                }
            }
            if (Level > 6 && Level <= 12)
            {
                if (PlayerPrefs.GetInt("Truck" + 2 + "Purc") == 1
                            || PlayerPrefs.GetInt("Truck" + 3 + "Purc") == 1
                            || PlayerPrefs.GetInt("Truck" + 4 + "Purc") == 1
                            || PlayerPrefs.GetInt("Truck" + 5 + "Purc") == 1)
                {
                    if (PlayerPrefs.GetInt("Truck" + 2 + "isSelected") == 1
                        || PlayerPrefs.GetInt("Truck" + 3 + "isSelected") == 1
                        || PlayerPrefs.GetInt("Truck" + 4 + "isSelected") == 1
                        || PlayerPrefs.GetInt("Truck" + 5 + "isSelected") == 1)
                    {
                        OpenScene(Level);
                    }
                    else
                    {
                        GameObject.Find("ADS").GetComponent<ADSManager>().RemoveBanner();
                        MissionsStatus.text = languageSystem.takeData("YOU_MUST_PİCK2");
                        StartCoroutine(CleanStatus());
                    }
                }
                else
                {
                    GameObject.Find("ADS").GetComponent<ADSManager>().RemoveBanner();
                    MissionsStatus.text = languageSystem.takeData("YOU_MUST_BUY2");
                    StartCoroutine(CleanStatus());
                }
            }
            if (Level > 12 && Level <= 18)
            {
                if (PlayerPrefs.GetInt("Truck" + 3 + "Purc") == 1
                                || PlayerPrefs.GetInt("Truck" + 4 + "Purc") == 1
                                || PlayerPrefs.GetInt("Truck" + 5 + "Purc") == 1)
                {
                    if (PlayerPrefs.GetInt("Truck" + 3 + "isSelected") == 1
                        || PlayerPrefs.GetInt("Truck" + 4 + "isSelected") == 1
                        || PlayerPrefs.GetInt("Truck" + 5 + "isSelected") == 1)
                    {

                        OpenScene(Level);
                    }
                    else
                    {
                        GameObject.Find("ADS").GetComponent<ADSManager>().RemoveBanner();
                        MissionsStatus.text = languageSystem.takeData("YOU_MUST_PİCK3");
                        StartCoroutine(CleanStatus());
                    }
                }
                else
                {
                    GameObject.Find("ADS").GetComponent<ADSManager>().RemoveBanner();
                    MissionsStatus.text = languageSystem.takeData("YOU_MUST_BUY3");
                    StartCoroutine(CleanStatus());
                }
            }
            if (Level > 18 && Level <= 24)
            {
                if (PlayerPrefs.GetInt("Truck" + 4 + "Purc") == 1
                    || PlayerPrefs.GetInt("Truck" + 5 + "Purc") == 1)
                {
                    if (PlayerPrefs.GetInt("Truck" + 4 + "isSelected") == 1
                        || PlayerPrefs.GetInt("Truck" + 5 + "isSelected") == 1)
                    {
                        OpenScene(Level);
                    }
                    else
                    {
                        GameObject.Find("ADS").GetComponent<ADSManager>().RemoveBanner();
                        MissionsStatus.text = languageSystem.takeData("YOU_MUST_PİCK4");
                        StartCoroutine(CleanStatus());
                    }
                }
                else
                {
                    GameObject.Find("ADS").GetComponent<ADSManager>().RemoveBanner();
                    MissionsStatus.text = languageSystem.takeData("YOU_MUST_BUY4");
                    StartCoroutine(CleanStatus());
                }
            }
            if (Level > 24 && Level <= 30)
            {
                if (PlayerPrefs.GetInt("Truck" + 5 + "Purc") == 1)
                {
                    if (PlayerPrefs.GetInt("Truck" + 5 + "isSelected") == 1)
                    {
                        OpenScene(Level);
                    }
                    else
                    {
                        GameObject.Find("ADS").GetComponent<ADSManager>().RemoveBanner();
                        MissionsStatus.text = languageSystem.takeData("YOU_MUST_PİCK5");
                        StartCoroutine(CleanStatus());
                    }
                }
                else
                {
                    GameObject.Find("ADS").GetComponent<ADSManager>().RemoveBanner();
                    MissionsStatus.text = languageSystem.takeData("YOU_MUST_BUY5");
                    StartCoroutine(CleanStatus());
                }
            }
        }
        else
        {
            Debug.Log("Kapalı");
        }
    }

    /// <summary>
    /// Loads the scene whose build index equals the level number, so build index N must hold level
    /// N. The loading overlay is shown first.
    /// </summary>
    public void OpenScene(int level)
    {
        GameObject.Find("ADS").GetComponent<ADSManager>().ShowAdmobInterstital();
        Loading.SetActive(true);
        Application.LoadLevel(level);
    }

    /// <summary>
    /// Saves the code; prepareLang then recolours the language buttons and refreshes the texts.
    /// </summary>
    public void ClickLanguage(string LangCode)
    {
        PlayerPrefs.SetString("selectedLang", LangCode);
        prepareLang();
    }

    public void AddVideoEarnings()
    {
        // Goes through MoneySystem, which saves the new total to PlayerPrefs.
        MoneySystem.MoneyAddRemove(VideoMoneyAmount);
    }

    /// <summary>
    /// The Facebook buttons follow the SharedFace flag both ways. The video buttons are only set to
    /// the pressed colours, once six requests have been made, and are never set back here.
    /// </summary>
    void EarnMoneyControl()
    {
        if (PlayerPrefs.GetInt("SharedFace") != 1)
        {
            FacebookButton1.color = NotPressFace;
            FacebookButton2.color = NotPressFace;
            FacebookButtonI.color = NotPressI;
        }
        else
        {
            FacebookButton1.color = PressFace;
            FacebookButton2.color = PressFace;
            FacebookButtonI.color = PressI;
        }

        if (CountOfWatchVideo >= 6)
        {
            WatchVideoButton.color = PressFace;
            WatchVideoButtonI.color = PressI;
        }
    }
    /// <summary>
    /// The FirstEnter flag separates the first launch from later ones. On both paths, the server
    /// registration is tried again until it succeeds.
    /// </summary>
    void LanguageControl()
    {
        if (PlayerPrefs.GetInt("FirstEnter") == 1)
        {
            prepareLang();
            RefreshGarageButtons();
            EarnMoneyControl();
            if (PlayerPrefs.GetInt("kullaniciKaydedildi") != 1)
            {
                StartCoroutine(KullaniciEkle());
            }
        }
        else
        {
            // Giving truck 1 as owned and selected lets levels 1–6 pass ClickLevel on a new
            // install.
            PlayerPrefs.SetInt("Truck" + 1 + "isSelected", 1);
            PlayerPrefs.SetInt("Truck" + 1 + "Purc", 1);
            RefreshGarageButtons();
            // Matches the name of the system language enum. English, Turkish, French and Russian
            // get their own codes; every other language falls back to EN.
            switch (Application.systemLanguage.ToString())
            {
                case "English":
                    PlayerPrefs.SetString("selectedLang", "EN");
                    break;
                case "Turkish":
                    PlayerPrefs.SetString("selectedLang", "TR");
                    break;
                case "French":
                    PlayerPrefs.SetString("selectedLang", "FR");
                    break;
                case "Russian":
                    PlayerPrefs.SetString("selectedLang", "RU");
                    break;
                default:
                    PlayerPrefs.SetString("selectedLang", "EN");
                    break;
            }
            PlayerPrefs.SetInt("FirstEnter", 1);
            prepareLang();
            if (PlayerPrefs.GetInt("kullaniciKaydedildi") != 1)
            {
                StartCoroutine(KullaniciEkle());
            }
        }
    }

    void prepareLang()
    {
        // The button matching the saved code is highlighted. An unknown or empty code highlights
        // English, as the default case does.
        switch (PlayerPrefs.GetString("selectedLang"))
        {
            case "EN":
                EngButton.GetComponent<Image>().color = SelectedLangColor;
                TrButton.GetComponent<Image>().color = UnSelectedLangColor;
                FrButton.GetComponent<Image>().color = UnSelectedLangColor;
                RusButton.GetComponent<Image>().color = UnSelectedLangColor;
                break;
            case "TR":
                EngButton.GetComponent<Image>().color = UnSelectedLangColor;
                TrButton.GetComponent<Image>().color = SelectedLangColor;
                FrButton.GetComponent<Image>().color = UnSelectedLangColor;
                RusButton.GetComponent<Image>().color = UnSelectedLangColor;
                break;
            case "FR":
                EngButton.GetComponent<Image>().color = UnSelectedLangColor;
                TrButton.GetComponent<Image>().color = UnSelectedLangColor;
                FrButton.GetComponent<Image>().color = SelectedLangColor;
                RusButton.GetComponent<Image>().color = UnSelectedLangColor;
                break;
            case "RU":
                EngButton.GetComponent<Image>().color = UnSelectedLangColor;
                TrButton.GetComponent<Image>().color = UnSelectedLangColor;
                FrButton.GetComponent<Image>().color = UnSelectedLangColor;
                RusButton.GetComponent<Image>().color = SelectedLangColor;
                break;
            default:
                EngButton.GetComponent<Image>().color = SelectedLangColor;
                TrButton.GetComponent<Image>().color = UnSelectedLangColor;
                FrButton.GetComponent<Image>().color = UnSelectedLangColor;
                RusButton.GetComponent<Image>().color = UnSelectedLangColor;
                break;
        }
        ChangeTexts();
    }

    /// <summary>
    /// The ad callbacks below only log the event.
    /// </summary>
    public void FlyMobInterstitialLoaded()
    {
        Debug.Log("Loaded");
    }

    public void FlyMobInterstitialFailed()
    {
        Debug.Log("Failed");
    }

    public void FlyMobInterstitialShown()
    {
        Debug.Log("Shown");
    }

    public void FlyMobInterstitialClicked()
    {
        Debug.Log("Clicked");
    }

    public void FlyMobInterstitialClosed()
    {
        Debug.Log("Closed");
    }

    public void FlyMobInterstitialExpired()
    {
        Debug.Log("Expired");
    }
    /// <summary>
    /// Key "Level{i}" maps to Levels[i-1]. Unlocked levels get the unlock sprite, locked levels get
    /// the lock sprite, and child objects named "Text" are recoloured to match.
    /// </summary>
    void LevelControl()
    {

        for (int i = 1; i <= Levels.Length; i++)
        {

            if (PlayerPrefs.GetInt("Level" + i) == 1)
            {
                completedMissions++;
                Levels[i - 1].GetComponent<Image>().sprite = unlockSprite;
                foreach (Transform tr in Levels[i - 1].transform)
                {

                    if (tr.name == "Text")
                    {
                        tr.GetComponent<Text>().color = LevelTextColor1;
                    }
                }
            }
            else
            {
                Levels[i - 1].GetComponent<Image>().sprite = lockSprite;
                foreach (Transform tr in Levels[i - 1].transform)
                {

                    if (tr.name == "Text")
                    {
                        tr.GetComponent<Text>().color = LevelTextColor2;
                    }
                }
            }
        }
        // Shows the count minus the always-unlocked level 1. For example, Level1 to Level4 set
        // gives completedMissions 4 and displays "3".
        CompletedMissionsT.text = (completedMissions - 1) + "";

        if (PlayerPrefs.GetInt("kullaniciKaydedildi") == 1)
        {
            // Sent only after registration has stored an id; the raw count (4 in the example
            // above) is what gets sent.
            StartCoroutine(LevelGuncelle(completedMissions + ""));
        }

    }

    IEnumerator CleanStatus()
    {
        yield return new WaitForSeconds(3.6f);
        GarageStatus.text = string.Empty;
        MissionsStatus.text = string.Empty;
    }

    /// <summary>
    /// Waits briefly, then adds the money, sets the flag and recolours the buttons, in that order.
    /// </summary>
    IEnumerator LoadFacebookMoney()
    {
        yield return new WaitForSeconds(0.01f);
        MoneySystem.MoneyAddRemove(FaceMoneyAmount);
        PlayerPrefs.SetInt("SharedFace", 1);
        EarnMoneyControl();
    }

    /// <summary>
    /// "Close" lowers alpha by 0.05 over 20 steps, from 1 to 0, and deactivates the object once
    /// alpha reaches 0. Any other type first sets alpha to 0, activates the object, and raises
    /// alpha over 20 steps. Waits this short resume no sooner than the next frame, so each fade
    /// takes about 20 frames.
    /// </summary>
    IEnumerator CloseWindow(string type, CanvasGroup canvasGroup)
    {
        if (type == "Close")
        {
            for (int i = 0; i < 20; i++)
            {
                yield return new WaitForSeconds(0.005f);
                canvasGroup.alpha -= 0.05f;
                if (canvasGroup.alpha <= 0)
                {
                    canvasGroup.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            canvasGroup.alpha = 0;
            canvasGroup.gameObject.SetActive(true);
            for (int i = 0; i < 20; i++)
            {
                yield return new WaitForSeconds(0.01f);
                canvasGroup.alpha += 0.05f;
            }
        }
    }

    void ChangeTexts()
    {
        // Passes the work to the LanguageManager on the same GameObject.
        gameObject.GetComponent<LanguageManager>().ChangeTexts();
    }

    /// <summary>
    /// On success, the response body is stored as "id" and kullaniciKaydedildi is set. On error,
    /// neither is stored, so the next Start tries again.
    /// </summary>
    IEnumerator KullaniciEkle()
    {

        WWWForm form = new WWWForm();
        form.AddField("action", "Giris");

        WWW w = new WWW(url, form);
        yield return w;
        if (string.IsNullOrEmpty(w.error))
        {
            PlayerPrefs.SetString("id", w.text);
            PlayerPrefs.SetInt("kullaniciKaydedildi", 1);
        }
    }

    /// <summary>
    /// Posts the saved id and level count; the response is not read.
    /// </summary>
    IEnumerator LevelGuncelle(string LevelX)
    {

        WWWForm form = new WWWForm();
        form.AddField("action", "LevelUpdate");
        form.AddField("id", PlayerPrefs.GetString("id"));
        form.AddField("Level", LevelX);

        WWW w = new WWW(url, form);
        yield return w;
    }

}
