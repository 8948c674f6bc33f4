/*
 * Runs a level scene. Start loads a FlyMob interstitial with this object as its listener, turns on
 * the truck saved as selected, aims the camera at it and finds its horn sound. Update sends the
 * Android back key to the main menu and plays the horn while its button is held, fading it out
 * when released. The pause, restart, menu and next actions put Time.timeScale back to 1 before
 * loading a scene, show the interstitial and toggle the banner of the ADSManager found on the
 * object named "ADS". NextButton unlocks the next level and lets play continue past some levels
 * only with certain trucks selected.
 */
using FlyMob;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GameManager : MonoBehaviour,  IFlyMobInterstitialListener
{

    private FlyMobInterstitial flyMobInterstitial;
    /// <summary>
    /// Default zone; a value set in the inspector replaces it.
    /// </summary>
    public int zoneId = 845689;

    public AudioSource HornAudioSorce;
    public RCCUIController HornButton;
	public RCCCarCamera Camera;
	public GameObject Loading;
	public GameObject Pause;
    public GameObject PlayerUI;

    /// <summary>
    /// Order must follow truck numbers: truck n is entry n-1.
    /// </summary>
    public List<GameObject> Trucks = new List<GameObject>();


	// Use this for initialization
	void Start ()
	  {

        flyMobInterstitial = new FlyMobInterstitial(zoneId);
        flyMobInterstitial.AddListener(this);
        flyMobInterstitial.Load();

        // Keys "Truck0isSelected" to "Truck5isSelected" are read; the main menu saves only 1 to 5,
        // and truck i uses list entry i-1. For example, Truck3 activates Trucks[2].
        for (int i = 0; i < 6; i++)
        {

            if (PlayerPrefs.GetInt("Truck" + i + "isSelected") ==1)
            {
                Trucks[i-1].SetActive(true);
                // The camera target is set first because ChangeVehicle searches the children of
                // Camera.playerCar.
                Camera.playerCar = Trucks[i-1].transform;
                ChangeVehicle();
            }

        }

        
			       
      }



    public void ChangeVehicle()
    {
       
        // Only direct children are checked. With no child named "HornAudio" the previous source
        // stays; with several, the last one wins.
        foreach (Transform child in Camera.playerCar)
        {

            if (child.name == "HornAudio")
            {
                HornAudioSorce = child.GetComponent<AudioSource>();
            }

        }
    }
	


    /// <summary>
    /// Accepts "open", "resume" and "restart"; any other string returns to scene 0.
    /// </summary>
    public void PauseB(string type)
  {
    if (type =="open"){
      PlayerUI.SetActive(false);
      Pause.SetActive(true);
      // A time scale of 0 freezes physics and scaled timers until "resume" sets it back to 1.
      Time.timeScale = 0;

            GameObject.Find("ADS").GetComponent<ADSManager>().ShowBanner();
       flyMobInterstitial.Show();
    }else if (type == "resume"){
      PlayerUI.SetActive(true);
      Pause.SetActive(false);
      Time.timeScale = 1;
            GameObject.Find("ADS").GetComponent<ADSManager>().HideBanner();
    }else
	if (type == "restart") {
      flyMobInterstitial.Show();
      Time.timeScale = 1;
	  // Reloads the current scene by its build index; the time scale is restored first because a
	  // pause left it at 0.
	  Application.LoadLevel (Application.loadedLevel);
            GameObject.Find("ADS").GetComponent<ADSManager>().HideBanner();
	} else {
            Time.timeScale = 1;
            Application.LoadLevel(0);
        }
        
  }
	// Update is called once per frame
	void Update () {

        // On Android the back button arrives as Escape; the return skips the horn handling for
        // this frame.
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
        {
            Time.timeScale = 1;
            Application.LoadLevel("MainMenu");
            return;
        }


    // hornFadeStarted is cleared when the horn starts and set again inside the fade, so releasing
    // the button starts a fade only while hornFadeStarted is false.
    if (HornButton){

		    if (HornButton.pressing) {
                HornAudioSorce.volume = 1f;
               if (!HornAudioSorce.isPlaying){ 
                   HornAudioSorce.loop = true;
		            HornAudioSorce.Play ();
                   // Clearing the flag lets the next release start exactly one fade.
                   hornFadeStarted = false;
        }
			} else
			if (!hornFadeStarted){
				StartCoroutine (muteHornAudio ());
			}
		    }
	}

  public void MainMenuButton(){
    Loading.SetActive(true);
    Time.timeScale = 1;
    Application.LoadLevel(0);
       flyMobInterstitial.Show();
  }


    /// <summary>
    /// Starts true so no fade runs before the horn has first been played.
    /// </summary>
    private bool hornFadeStarted = true;
	/// <summary>
	/// Ten steps about 0.0089 s apart each lower the volume by 0.1, so from 1 it reaches about 0.
	/// On the tenth step the sound stops and the volume is reset to 1 for the next press.
	/// </summary>
	private IEnumerator muteHornAudio(){
		int i = 0;
		while (i<10) {
			yield return new WaitForSeconds (0.0089f);
			HornAudioSorce.volume -= 0.1f;
            hornFadeStarted = true;
            if (i == 9)
            {
                HornAudioSorce.loop = false;
                HornAudioSorce.Stop();
                HornAudioSorce.volume = 1f;
            }
            i++;
		}
	}


    /// <summary>
    /// The listener callbacks only log; none of them loads a new ad.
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


    public void NextButton(){
        Loading.SetActive(true);
        Time.timeScale = 1;
        flyMobInterstitial.Show();
        // Unlocks the key named after the next build index; finishing build 6 sets "Level7" to 1.
        PlayerPrefs.SetInt("Level" + (Application.loadedLevel + 1), 1);
        // Levels 6, 12, 20 and 25 are gates. For example, at level 12 with only Truck2 selected,
        // play goes back to scene 0 even though "Level13" is now unlocked.
        if (Application.loadedLevel == 6)
        {
            if (PlayerPrefs.GetInt("Truck" + 2 + "isSelected") == 1 || PlayerPrefs.GetInt("Truck" + 3 + "isSelected") == 1 || PlayerPrefs.GetInt("Truck" + 4 + "isSelected") == 1 || PlayerPrefs.GetInt("Truck" + 5 + "isSelected") == 1)
            {
                Application.LoadLevel(Application.loadedLevel + 1);
            }
            else
            {
                Application.LoadLevel(0);
            }
        }
        else if (Application.loadedLevel == 12)
        {
            if (PlayerPrefs.GetInt("Truck" + 3 + "isSelected") == 1 || PlayerPrefs.GetInt("Truck" + 4 + "isSelected") == 1 || PlayerPrefs.GetInt("Truck" + 5 + "isSelected") == 1)
            {
                Application.LoadLevel(Application.loadedLevel + 1);
            }
            else
            {
                Application.LoadLevel(0);
            }
        }
        else if (Application.loadedLevel == 20)
        {
            if (PlayerPrefs.GetInt("Truck" + 4 + "isSelected") == 1 || PlayerPrefs.GetInt("Truck" + 5 + "isSelected") == 1)
            {
                Application.LoadLevel(Application.loadedLevel + 1);
            }
            else
            {
                Application.LoadLevel(0);
            }
        }
        else if (Application.loadedLevel == 25)
        {
            if (PlayerPrefs.GetInt("Truck" + 5 + "isSelected") == 1)
            {
                Application.LoadLevel(Application.loadedLevel + 1);
            }
            else
            {
                Application.LoadLevel(0);
            }
        }
        else if (Application.loadedLevel == 30)
        {
            // Level 30 always ends at the main menu.
            Application.LoadLevel(0);
        }
        else
        {
            Application.LoadLevel(Application.loadedLevel + 1);
        }

    }



}
