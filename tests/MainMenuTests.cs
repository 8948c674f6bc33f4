/*
 * Plays the main menu through Program.Type lines, as a player's clicks, key presses and waits
 * would. Each test checks the outcome in the live objects, the saved preferences and the lines the
 * ad stubs print. Every test begins from the fresh state the Game constructor sets up. Preferences
 * written before Start are read by boot, as on a later run of the game. A one-second wait is 60
 * frames, enough for fades and camera glides to finish. Waits of four seconds outlast the status
 * messages, which the tests then find emptied.
 */
using System.Globalization;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : Game
{
    [Fact]
    public void FirstStartTakesTheSystemLanguageAndLaterStartsKeepWhatIsSaved()
    {
        // Set before the first Start, so Application.systemLanguage reads Turkish on that first
        // boot.
        CultureInfo.CurrentCulture = new CultureInfo("tr-TR");
        Start();
        var m = Menu;
        // A first start owns and selects truck 1.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("Truck1Purc"), PlayerPrefs.GetInt("Truck1isSelected")));
        Assert.Equal(m.SelectedLangColor, m.TrButton.GetComponent<Image>().color);
        Assert.Equal(m.UnSelectedLangColor, m.EngButton.GetComponent<Image>().color);
        Assert.Equal("Garaj", TextOf("GarageLabel"));
        Assert.Equal("$0", TextOf("Money2"));
        // Only mission 1 opens on a first start: Levels[0] shows the unlock sprite and Levels[1]
        // the lock sprite with greyed number text.
        Assert.Equal(new[] { "unlock", "lock" }, m.Levels.Take(2).Select(l => l.GetComponent<Image>().sprite.name));
        Assert.Equal(m.LevelTextColor2, m.Levels[1].transform.Cast<Transform>().Single().GetComponent<Text>().color);
        Assert.Equal("0", m.CompletedMissionsT.text);
        Assert.Equal(AdPosition.Bottom, BannerView.live.Single().position);
        // Each ad SDK is set up once per boot.
        foreach (var ad in new[] { "[AdMob] interstitial loaded", "[Unity Ads] video ready", "[FlyMob] interstitial loaded" })
            Assert.Equal(1, Count(ad));

        // The culture turns English before the second Start, yet the label stays Turkish, so the
        // saved language wins over the system's. The saved Level2 counts as one completed mission.
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        PlayerPrefs.SetInt("MainMoney", 700);
        Save("Level2");
        Start();
        Assert.Equal("Garaj", TextOf("GarageLabel"));
        Assert.Equal("$700", TextOf("Money1"));
        Assert.Equal("1", Menu.CompletedMissionsT.text);
    }

    [Theory]
    [InlineData("fr-FR", "Missions terminées :")]
    [InlineData("ru-RU", "Выполнено миссий :")]
    [InlineData("de-DE", "Missions completed :")]
    public void FirstStartLanguageIsTheSystemsElseEnglish(string culture, string label)
    {
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        Start();
        Assert.Equal(label, TextOf("MissionsCompletedLabel"));
    }

    [Theory]
    [InlineData("MissionsButton", "MissionsBackButton", "Missions", false, 0)]
    [InlineData("SettingsButton", "SettingsBackButton", "Settings", true, 2)]
    [InlineData("FreeMoneyButton", "FreeMoneyBackButton", "earnMoneyMenu", true, 1)]
    [InlineData("GarageFreeMoneyButton", "GarageFreeMoneyBackButton", "GarageFreeMoneyMenu", true, 1)]
    public void PanelsFadeInAndOut(string open, string back, string panel, bool bannerWhileOpen, int flyMobAds)
    {
        Start();
        // The panel is named by its field, read by reflection, so each data row must spell a
        // MainMenuManager field exactly.
        var group = ((GameObject)typeof(MainMenuManager).GetField(panel).GetValue(Menu)).GetComponent<CanvasGroup>();
        Do("MainMenuManager." + open, "wait 1");
        Assert.True(group.gameObject.activeInHierarchy);
        // Compared to two decimals, since the fade may stop near but not exactly on 1 or 0.
        Assert.Equal(1, group.alpha, 2);
        Assert.Equal(bannerWhileOpen, BannerView.live.Single().shown);
        Do("MainMenuManager." + back, "wait 1");
        Assert.Equal(0, group.alpha, 2);
        Assert.True(BannerView.live.Single().shown);
        // FlyMob interstitials are counted over both the opening and the closing; the Missions
        // panel shows none.
        Assert.Equal(flyMobAds, Count("[FlyMob] interstitial shown"));
    }

    [Fact]
    public void ChosenLanguageFillsTheMenuAndLaterMissions()
    {
        Start();
        Do("MainMenuManager.ClickLanguage FR");
        Assert.Equal("FR", PlayerPrefs.GetString("selectedLang"));
        Assert.Equal(Menu.SelectedLangColor, Find<Image>("FR").color);
        Assert.Equal(Menu.UnSelectedLangColor, Find<Image>("EN").color);
        Assert.Equal("Paramètres", TextOf("SettingsLabel"));
        Assert.Equal("Garage", TextOf("GarageLabel"));
        Do("MainMenuManager.ClickLevel 1");
        Assert.Equal("Suivant", TextOf("NextLabel"));
    }

    [Fact]
    public void LockedMissionIsRefusedAndAnUnlockedOneOpensAfterAnAd()
    {
        Start();
        // The refusal shows only as one printed line, and the scene stays at build index 0.
        Do("MainMenuManager.ClickLevel 2");
        Assert.Equal(1, Count("Kapalı"));
        Assert.Equal(0, Application.loadedLevel);
        Do("MainMenuManager.ClickLevel 1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(1, Count("[AdMob] interstitial shown"));
    }

    /// <summary>
    /// The rows trace the tiers: missions 7-12 need truck 2, 13-18 truck 3, 19-24 truck 4 and 25-30
    /// truck 5. For example, mission 18 with truck 3 owned but truck 1 selected gives "You must
    /// pick truck 3".
    /// </summary>
    [Theory]
    [InlineData(7, 1, 1, "You must buy truck 2")]
    [InlineData(7, 2, 1, "You must pick truck 2")]
    [InlineData(12, 2, 2, null)]
    [InlineData(13, 2, 2, "You must buy truck 3")]
    [InlineData(18, 3, 1, "You must pick truck 3")]
    [InlineData(19, 4, 4, null)]
    [InlineData(24, 3, 3, "You must buy truck 4")]
    [InlineData(25, 5, 4, "You must pick truck 5")]
    [InlineData(30, 5, 5, null)]
    public void MissionTiersNeedTheirTruckOwnedAndSelected(int level, int owned, int selected, string status)
    {
        Save("FirstEnter", "Level" + level, "Truck" + owned + "Purc", "Truck" + selected + "isSelected");
        PlayerPrefs.SetString("selectedLang", "EN");
        Start();
        Do("MainMenuManager.ClickLevel " + level);
        if (status == null)
        {
            Assert.Equal(level, Application.loadedLevel);
            return;
        }
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(status, Menu.MissionsStatus.text);
        // A refused mission also leaves no banner live.
        Assert.Empty(BannerView.live);
        Do("wait 4");
        Assert.Equal("", Menu.MissionsStatus.text);
    }

    [Fact]
    public void GarageArrowsGlideTheCameraAndIgnorePressesDuringTheGlide()
    {
        Start();
        var m = Menu;
        // The second Right comes while the first glide runs and is dropped. After one second the
        // camera rests on CameraPositions[0] rather than [1].
        Do("MainMenuManager.DirectionButtons Right", "MainMenuManager.DirectionButtons Right", "wait 1");
        Assert.Equal(m.CameraPositions[0].position, m.Camera.position);
        Assert.Equal(("Selected", m.SelectedColor), (m.BuyButtonText.text, m.BuyButton.color));
        Do("MainMenuManager.DirectionButtons Right", "wait 1");
        Assert.Equal(m.CameraPositions[1].position, m.Camera.position);
        // Truck 2 is not owned, so the button offers Buy at TrucksPrice[1], $2000.
        Assert.Equal(("Buy", m.BuyColor, "$2000"), (m.BuyButtonText.text, m.BuyButton.color, m.PriceT.text));
        Do("MainMenuManager.DirectionButtons Left", "wait 1");
        Assert.Equal(m.CameraPositions[0].position, m.Camera.position);
    }

    [Fact]
    public void BuyingNeedsEnoughMoneyAndSelectingKeepsOneTruckSelected()
    {
        PlayerPrefs.SetInt("MainMoney", 2500);
        Start();
        var m = Menu;
        Do("MainMenuManager.DirectionButtons Right", "wait 1", "MainMenuManager.DirectionButtons Right", "wait 1");
        Do("MainMenuManager.BuySelectedButton");
        Assert.Equal("Purchased", m.GarageStatus.text);
        // 2500 - 2000 = 500, shown in both money texts.
        Assert.Equal(("$500", "$500"), (TextOf("Money1"), TextOf("Money2")));
        Do("MainMenuManager.DirectionButtons Right", "wait 1", "MainMenuManager.BuySelectedButton");
        Assert.Equal("Not enough money", m.GarageStatus.text);
        // Truck 3 costs 5000, more than 500, so neither ownership nor money changes.
        Assert.Equal((0, 500), (PlayerPrefs.GetInt("Truck3Purc"), PlayerPrefs.GetInt("MainMoney")));
        Do("MainMenuManager.DirectionButtons Left", "wait 1", "MainMenuManager.BuySelectedButton");
        // On owned truck 2 the same button selects it, and truck 1 loses its selection, so one
        // truck stays selected.
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("Truck1isSelected"), PlayerPrefs.GetInt("Truck2isSelected")));
        Assert.Equal("Selected", m.BuyButtonText.text);
        Do("wait 4");
        Assert.Equal("", m.GarageStatus.text);
    }

    [Fact]
    public void LeavingTheGarageBringsABottomBannerAndTheMenu()
    {
        Start();
        Do("MainMenuManager.GarageBackButton", "wait 1");
        // Two shown lines: one when boot loads the banner, one on leaving the garage.
        Assert.Equal(2, Count("[AdMob] banner at Bottom shown"));
        Assert.Equal(1, Menu.Menu.GetComponent<CanvasGroup>().alpha, 2);
        Assert.False(Menu.Garage.activeInHierarchy);
        Assert.Equal(1, Count("[FlyMob] interstitial shown"));
    }

    [Fact]
    public void FreeDriveOpensWithTheSelectedTruck()
    {
        // Only truck 3 is saved as owned and selected, so free drive must activate Trucks[2].
        Save("FirstEnter", "Truck3Purc", "Truck3isSelected");
        Start();
        Do("MainMenuManager.GarageButton");
        Assert.Equal("FreeDrive", Engine.Scenes[Application.loadedLevel]);
        Assert.True(Mission.Trucks[2].activeInHierarchy);
        Assert.Equal(1, Count("[FlyMob] interstitial shown"));
    }

    [Fact]
    public void SharingPaysOnceGreysTheShareButtonsAndBothMoneyTextsFollow()
    {
        Start();
        var m = Menu;
        // The second share pays nothing and opens no second share page.
        Do("MainMenuManager.ShareFacebookButton", "wait 0.1", "MainMenuManager.ShareFacebookButton", "wait 0.1");
        Assert.Single(Said.Split('\n'), line => line.StartsWith("[open] https://www.facebook.com/sharer"));
        Assert.Equal(("$1000", "$1000"), (TextOf("Money1"), TextOf("Money2")));
        Assert.Equal((m.PressFace, m.PressFace, m.PressI), (m.FacebookButton1.color, m.FacebookButton2.color, m.FacebookButtonI.color));
    }

    [Fact]
    public void VideosPaySixTimesThenTheButtonGreysAlsoAfterAMission()
    {
        Start();
        Do("MainMenuManager.watchVideoButton", "wait 0.1");
        Assert.Equal("$250", TextOf("Money1"));
        // Each line runs a frame, so the mission has loaded before GameManager.MainMenuButton is
        // looked up.
        Do("MainMenuManager.ClickLevel 1", "GameManager.MainMenuButton");
        // Seven presses in all: six pay 250 each, making $1500, and the seventh is refused.
        // CountOfWatchVideo is static, so the count survives the mission round trip; the Game
        // constructor resets it to 0.
        for (int i = 0; i < 6; i++) Do("MainMenuManager.watchVideoButton", "wait 0.1");
        Assert.Equal("$1500", TextOf("Money1"));
        Assert.Equal(6, Count("[Unity Ads] video shown"));
        Assert.Equal((Menu.PressFace, Menu.PressI), (Menu.WatchVideoButton.color, Menu.WatchVideoButtonI.color));
    }

    [Fact]
    public void StoreLinkOpensTheStorePage()
    {
        Start();
        Do("MainMenuManager.LinkGit");
        Assert.Contains("[open] market://details?id=", Said);
    }

    [Fact]
    public void OneAdsObjectLivesAcrossScenes()
    {
        Start();
        var ads = ADSManager.instance;
        // Returning to the menu lays out another ADS object, yet one active ADS remains, the same
        // instance as before.
        Do("MainMenuManager.ClickLevel 1", "GameManager.MainMenuButton");
        Assert.Single(Engine.Objects, o => o.name == "ADS");
        Assert.Same(ads, Find<ADSManager>("ADS"));
    }
}
