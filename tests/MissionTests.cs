/*
 * Drives the mission scene through scripted steps and checks its state. Each test seeds saved
 * preferences, calls Start, feeds step strings to Do, and then asserts on the scene objects, time
 * scale, loaded level, the ad banner, ad log lines and stored prefs. The tests cover truck
 * selection, horn fade-out, the pause menu, next-mission navigation, and the back key.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests : Game
{
    [Fact]
    public void MissionStartsWithTheSelectedTruckFollowedAndItsHorn()
    {
        Save("FirstEnter", "Level1", "Truck2Purc", "Truck2isSelected");
        PlayerPrefs.SetString("selectedLang", "RU");
        Start();
        Do("MainMenuManager.ClickLevel 1");
        var g = Mission;
        // With Truck2isSelected saved, only the second truck (index 1) is active.
        Assert.Equal(new[] { false, true, false, false, false }, g.Trucks.Select(t => t.activeInHierarchy));
        Assert.Same(g.Trucks[1].transform, g.Camera.playerCar);
        // The horn source is expected on the single child of the selected truck, so the truck
        // prefab must keep exactly one child.
        Assert.Same(g.Trucks[1].transform.Cast<Transform>().Single().GetComponent<AudioSource>(), g.HornAudioSorce);
        // The saved RU language choice must already apply to the labels when the mission opens.
        Assert.Equal("Далее", TextOf("NextLabel"));
        var banner = BannerView.live.Single();
        // The banner is created at the top but stays hidden while driving.
        Assert.Equal((AdPosition.Top, false), (banner.position, banner.shown));
    }

    [Fact]
    public void HornPlaysWhileHeldAndFadesOutOnRelease()
    {
        Start();
        Do("MainMenuManager.ClickLevel 1", "press");
        var horn = Mission.HornAudioSorce;
        Assert.Equal((true, true, 1f), (horn.isPlaying, horn.loop, horn.volume));
        Do("release", "", "");
        Assert.True(horn.isPlaying);
        // After release and two more steps, the horn is still playing at a reduced volume, so
        // release starts a fade rather than stopping the sound.
        Assert.InRange(horn.volume, 0.5f, 0.95f);
        Do("wait 0.5");
        // Once the fade ends, playback stops and the volume is restored to 1 for the next press.
        Assert.Equal((false, 1f), (horn.isPlaying, horn.volume));
    }

    [Fact]
    public void PauseFreezesTimeAndShowsTheBannerThenResumesRestartsOrLeaves()
    {
        Start();
        Do("MainMenuManager.ClickLevel 1", "GameManager.PauseB open");
        var g = Mission;
        Assert.Equal((true, false, 0f), (g.Pause.activeInHierarchy, g.PlayerUI.activeInHierarchy, Time.timeScale));
        Assert.True(BannerView.live.Single().shown);
        // Opening pause logs one interstitial.
        Assert.Equal(1, Count("[FlyMob] interstitial shown"));
        Do("GameManager.PauseB resume");
        Assert.Equal((false, true, 1f), (g.Pause.activeInHierarchy, g.PlayerUI.activeInHierarchy, Time.timeScale));
        Assert.False(BannerView.live.Single().shown);
        Do("GameManager.PauseB open", "GameManager.PauseB restart");
        // Restart reloads the scene, so Mission returns a new object at level 1 with time running.
        Assert.NotSame(g, Mission);
        Assert.Equal((1, 1f), (Application.loadedLevel, Time.timeScale));
        Assert.False(BannerView.live.Single().shown);
        Do("GameManager.PauseB other");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void MainMenuButtonLeavesAPausedMission()
    {
        Start();
        Do("MainMenuManager.ClickLevel 1", "GameManager.PauseB open", "GameManager.MainMenuButton");
        Assert.Equal((0, 1f), (Application.loadedLevel, Time.timeScale));
        // There are two interstitials: one when pause opens and one from the main menu button.
        Assert.Equal(2, Count("[FlyMob] interstitial shown"));
    }

    [Fact]
    public void NextOpensTheNextMissionAndUnlocksItInTheMenu()
    {
        Start();
        Do("MainMenuManager.ClickLevel 1", "GameManager.NextButton");
        Assert.Equal(2, Application.loadedLevel);
        Do("GameManager.MainMenuButton");
        // After level 1 is finished, the menu shows level 2 unlocked and one completed mission.
        Assert.Equal("unlock", Menu.Levels[1].GetComponent<Image>().sprite.name);
        Assert.Equal("1", Menu.CompletedMissionsT.text);
    }

    /// <summary>
    /// The rows show which trucks allow moving on. For example, level 12 with truck 2 selected goes
    /// to the menu (0), while truck 3 goes on to 13. Level 18 continues with truck 1, and level 30
    /// always returns to the menu.
    /// </summary>
    [Theory]
    [InlineData(6, 1, 0)]
    [InlineData(6, 2, 7)]
    [InlineData(12, 2, 0)]
    [InlineData(12, 3, 13)]
    [InlineData(18, 1, 19)]
    [InlineData(20, 3, 0)]
    [InlineData(20, 4, 21)]
    [InlineData(25, 4, 0)]
    [InlineData(25, 5, 26)]
    [InlineData(30, 5, 0)]
    public void NextAfterABlockNeedsTheNextTruckSelected(int level, int selected, int next)
    {
        Save("FirstEnter", "Truck" + selected + "isSelected");
        Start();
        Application.LoadLevel(level);
        Do("", "GameManager.NextButton");
        Assert.Equal(next, Application.loadedLevel);
        // The next level is saved as unlocked even when navigation falls back to the menu.
        Assert.Equal(1, PlayerPrefs.GetInt("Level" + (level + 1)));
    }

    [Fact]
    public void BackKeyReturnsToTheMainMenu()
    {
        Start();
        // Escape in a paused mission leaves for the menu and restores normal time.
        Do("MainMenuManager.ClickLevel 1", "GameManager.PauseB open", "key Escape", "");
        Assert.Equal((0, 1f), (Application.loadedLevel, Time.timeScale));
    }
}
