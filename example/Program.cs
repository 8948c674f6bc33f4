// The engine's part, in place of the scene files and the player's screen: lays out the objects each scene
// holds, drives frames, and turns typed lines into the clicks a player makes.
using System;
using System.Globalization;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Boot();
        // Each console line becomes one Type call until input ends, when ReadLine gives null.
        // Nothing runs between lines, so game time passes only through the frames each Type call
        // runs.
        for (string line; (line = Console.ReadLine()) != null;) Type(line);
    }

    // Build index 0 is the main menu, 1-30 the missions, 31 the free drive.
    public static void Boot()
    {
        // A scene's position in this array is its build index, so LoadLevel by name finds it with
        // Array.IndexOf; for example "Mission7" gives 7 and "FreeDrive" gives 31.
        Engine.Scenes = Enumerable.Range(0, 32).Select(i => i == 0 ? "MainMenu" : i == 31 ? "FreeDrive" : "Mission" + i).ToArray();
        // Engine.Load calls this after the old scene's objects are killed. Every index but 0, the
        // free drive included, gets the same mission layout.
        Engine.Build = index => { if (index == 0) MainMenu(); else Mission(); };
        Engine.Load(0);
        // Load only awakes the new scripts; this first frame sends them Start and then Update.
        Engine.Frame();
    }

    // One typed line, then one frame (wait S: S seconds of frames).
    public static void Type(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // One frame by default, so each click or key gets one frame to take effect before the next
        // line is read.
        var frames = 1;
        // A bad line is printed and dropped, and the frames below still run. Bad lines include an
        // unknown button, a missing argument and an unparsable key or number. If the wait number
        // cannot be parsed, frames stays 1.
        Engine.Try(() =>
        {
            switch (words.FirstOrDefault())
            {
                case null: break;
                case "show": Show(); break;
                // Sets the first RCCUIController on an active object. The flag stays until a
                // release line, unlike key. In the menu there is none, so First throws and Try
                // prints it.
                case "press": case "release": Find<RCCUIController>().pressing = words[0] == "press"; break;
                // Frame clears Input.held at its end, so the key is seen during the next frame
                // only.
                case "key": Input.held = Enum.Parse<KeyCode>(words[1]); break;
                // Seconds become frames at 60 per second, rounded: "wait 1" runs 60 frames, "wait
                // 0.1" 6, "wait 0" none.
                case "wait": frames = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) * 60); break;
                default: Click(words); break;
            }
        });
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    // Class.Method [argument]: the public method on the live script, as a UI button's click calls it.
    static void Click(string[] words)
    {
        var name = words[0].Split('.');
        // Matches the first component on an active object whose type name equals the part before
        // the dot. "GameManager.MainMenuButton" finds the GameManager script and looks up
        // MainMenuButton on it.
        var script = Engine.Objects.SelectMany(o => o.components).FirstOrDefault(c => c.GetType().Name == name[0]);
        // GetMethod by name alone: a name with overloads throws AmbiguousMatchException, which Try
        // prints.
        var method = script?.GetType().GetMethod(name[^1]);
        if (method == null) throw new ArgumentException("no button " + words[0]);
        // Word i+1 is converted to parameter i's type with the invariant culture, so
        // "MainMenuManager.ClickLevel 2" passes the int 2. Extra words are ignored. A missing word
        // throws when ToArray enumerates the conversions.
        var args = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture));
        method.Invoke(script, args.ToArray());
    }

    /// <summary>
    /// Looks only at active objects. It throws InvalidOperationException when none carries a T.
    /// </summary>
    static T Find<T>() => Engine.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);

    static void Show()
    {
        Console.WriteLine(FormattableString.Invariant($"scene {Application.loadedLevel} {Engine.Scenes[Application.loadedLevel]}, time scale {Time.timeScale}"));
        foreach (var o in Engine.Objects)
        {
            // Each component gives one description or null. A Transform is shown only when moved
            // off the origin, and an AudioSource only while it plays.
            var what = o.components.Select(c => c switch
            {
                Text t => $"\"{t.text}\" {t.color}",
                Image i => $"image {i.color} {i.sprite?.name}",
                CanvasGroup g => FormattableString.Invariant($"alpha {g.alpha:0.##}"),
                AudioSource a when a.isPlaying => FormattableString.Invariant($"playing volume {a.volume:0.##}"),
                Transform t when t.position != default => "at " + t.position,
                _ => null,
            });
            // Nulls are dropped, so an object with nothing to show prints just its name.
            Console.WriteLine($"  {o.name} {string.Join(", ", what.Where(w => w != null))}");
        }
        // Banners are not game objects; they come from the ad stub's list of undestroyed banners.
        foreach (var b in BannerView.live) Console.WriteLine($"  banner at {b.position} {(b.shown ? "shown" : "hidden")}");
    }

    /// <summary>
    /// The GameObject constructor registers the object in Engine.objects, so creating it is what
    /// puts it in the scene. An inactive one is skipped by Objects and by GameObject.Find until
    /// activated.
    /// </summary>
    static GameObject Thing(string name, bool active = true)
    {
        var o = new GameObject(name);
        // SetActive(true) awakes the object now, while it has no scripts. Scripts added afterward
        // are awoken by Load once Build returns.
        o.SetActive(active);
        return o;
    }

    static Text Label(string name) => Thing(name).AddComponent<Text>();
    static Image Picture(string name) => Thing(name).AddComponent<Image>();

    static GameObject Panel(string name, bool open)
    {
        var o = Thing(name, open);
        // Alpha follows the open state: a closed panel starts fully transparent and an open one
        // opaque, the two ends the fade tests check.
        o.AddComponent<CanvasGroup>().alpha = open ? 1 : 0;
        return o;
    }

    static void MainMenu()
    {
        // Every menu load lays out a fresh ADS object. OneAdsObjectLivesAcrossScenes expects only
        // one active ADS after a round trip.
        var ads = Thing("ADS").AddComponent<ADSManager>();
        var menu = Thing("MainMenuManager");
        menu.AddComponent<LanguageSystem>();
        var language = menu.AddComponent<LanguageManager>();
        var money = menu.AddComponent<MoneySystem>();
        var m = menu.AddComponent<MainMenuManager>();
        // Both links are set before Load sends Awake, so each script can reach the other from its
        // first message.
        ads.MMM = m;
        m.ADS = ads;
        // With the variable unset the address is empty, and the WWW stub then gives an empty text
        // and an error.
        m.url = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "";
        m.Menu = Panel("Menu", true);
        m.Garage = Panel("Garage", false);
        m.Missions = Panel("Missions", false);
        m.Settings = Panel("Settings", false);
        m.earnMoneyMenu = Panel("FreeMoney", false);
        m.GarageFreeMoneyMenu = Panel("GarageFreeMoney", false);
        m.Loading = Thing("Loading", false);
        m.lockSprite = new Sprite { name = "lock" };
        m.unlockSprite = new Sprite { name = "unlock" };
        // Levels[i-1] is mission i's button. Its number is a child Text, which the tests reach by
        // enumerating the button's transform.
        m.Levels = Enumerable.Range(1, 30).Select(i =>
        {
            var button = Picture("Level" + i);
            var text = Label("Text");
            text.text = i.ToString();
            // The parent link makes the text enumerable under the button and hides it with the
            // button through activeInHierarchy.
            text.transform.parent = button.transform;
            return button.gameObject;
        }).ToArray();
        m.LevelTextColor1 = new Color(1, 1, 1);
        m.LevelTextColor2 = new Color(0.5f, 0.5f, 0.5f);
        m.SelectedLangColor = new Color(0, 1, 0);
        m.UnSelectedLangColor = new Color(0.9f, 0.9f, 0.9f);
        m.NotPressFace = new Color(0.2f, 0.3f, 0.8f);
        m.PressFace = new Color(0.3f, 0.3f, 0.3f);
        m.NotPressWatchVideo = new Color(1, 0.5f, 0);
        m.PressWatchVideo = new Color(0.4f, 0.4f, 0.4f);
        m.NotPressI = new Color(1, 1, 0.8f);
        m.PressI = new Color(0.6f, 0.6f, 0.6f);
        m.BuyedColor = new Color(0, 0.6f, 1);
        m.BuyColor = new Color(1, 0.8f, 0);
        m.SelectedColor = new Color(0, 0.8f, 0.2f);
        m.MissionsStatus = Label("MissionsStatus");
        m.CompletedMissionsT = Label("CompletedMissions");
        m.EngButton = Picture("EN").gameObject;
        m.TrButton = Picture("TR").gameObject;
        m.FrButton = Picture("FR").gameObject;
        m.RusButton = Picture("RU").gameObject;
        // The tests trace these amounts: one share pays $1000, and six videos pay 6 × 250 = $1500.
        m.FaceMoneyAmount = 1000;
        m.VideoMoneyAmount = 250;
        m.FacebookButton1 = Picture("ShareFacebook1");
        m.FacebookButton2 = Picture("ShareFacebook2");
        m.FacebookButtonI = Picture("ShareFacebookIcon");
        m.WatchVideoButton = Picture("WatchVideo");
        m.WatchVideoButtonI = Picture("WatchVideoIcon");
        m.Camera = Thing("GarageCamera").transform;
        m.CameraMoveSpeed = 10;
        // Five garage spots at x = 5, 10, 15, 20 and 25, one for each of the five trucks priced
        // below.
        m.CameraPositions = Enumerable.Range(1, 5).Select(i =>
        {
            var spot = Thing("CameraPosition" + i).transform;
            spot.position = new Vector3(5 * i, 2, -6);
            return spot;
        }).ToArray();
        // Index i is truck i+1's price. Truck 2 costs 2000, so a purchase with 2500 leaves 500.
        m.TrucksPrice = new[] { 0, 2000, 5000, 10000, 20000 };
        m.GarageStatus = Label("GarageStatus");
        m.BuyButton = Picture("BuySelect");
        m.BuyButtonText = Label("BuySelectText");
        m.PriceT = Label("Price");
        money.MainMoneyT1 = Label("Money1");
        money.MainMoneyT2 = Label("Money2");
        language.mainMenu = new LanguageManager.MainMenu
        {
            MissionsCompletedT = Label("MissionsCompletedLabel"),
            GarageT = Label("GarageLabel"),
            ShareFacebookT = Label("ShareFacebookLabel"),
            WatchVideoT = Label("WatchVideoLabel"),
            LanguageT = Label("LanguageLabel"),
            PriceT = Label("PriceLabel"),
            LoadingT = Label("LoadingLabel"),
            Back = new[] { Label("BackLabel1"), Label("BackLabel2") },
            FreeMoneyT = new[] { Label("FreeMoneyLabel1"), Label("FreeMoneyLabel2") },
            MoneyT = new[] { Label("MoneyLabel") },
            MissionsT = new[] { Label("MissionsLabel") },
            SettingsT = new[] { Label("SettingsLabel") },
        };
    }

    static void Mission()
    {
        var game = Thing("GameManager");
        game.AddComponent<LanguageSystem>();
        var language = game.AddComponent<LanguageManager>();
        var g = game.AddComponent<GameManager>();
        g.HornButton = Thing("HornButton").AddComponent<RCCUIController>();
        g.Camera = Thing("Camera").AddComponent<RCCCarCamera>();
        g.Loading = Thing("Loading", false);
        g.Pause = Thing("Pause", false);
        g.PlayerUI = Thing("PlayerUI");
        // Trucks[0] is Truck1. All five start inactive, spaced 4 apart on x, each with its own
        // horn AudioSource.
        for (int i = 1; i <= 5; i++)
        {
            var truck = Thing("Truck" + i, false);
            truck.transform.position = new Vector3(4 * i, 0, 0);
            // The horn object is created active, but activeInHierarchy stays false while its
            // parent truck is inactive.
            Thing("HornAudio").AddComponent<AudioSource>().transform.parent = truck.transform;
            g.Trucks.Add(truck);
        }
        language.level = new LanguageManager.Level
        {
            PausedT = Label("PausedLabel"),
            RestartT = Label("RestartLabel"),
            ResumeT = Label("ResumeLabel"),
            MissionCompletedT = Label("MissionCompletedLabel"),
            TimeT = Label("TimeLabel"),
            EarningsT = Label("EarningsLabel"),
            NextT = Label("NextLabel"),
            LoadingT = Label("LoadingLabel"),
            MainMenuT = new[] { Label("MainMenuLabel1"), Label("MainMenuLabel2") },
        };
    }
}
