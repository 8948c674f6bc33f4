/*
 * Puts translated strings into the UI Text labels, using the LanguageSystem on the same
 * GameObject. Awake caches that component so Start and outside callers can use it. ChangeTexts
 * picks the label group by build index: mainMenu in scene 0, level in all others. Each label gets
 * the text looked up for a fixed key.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageManager : MonoBehaviour {
  LanguageSystem languageSystem;

  /// <summary>
  /// Serializable nested groups make the label fields editable in the inspector.
  /// </summary>
  [System.Serializable]
  public class MainMenu{
    public Text MissionsCompletedT;
    public Text GarageT;
    public Text ShareFacebookT;
    public Text WatchVideoT;
    public Text LanguageT;
    public Text PriceT;
    public Text LoadingT;

    public Text[] Back;
    public Text[] FreeMoneyT;
    public Text[] MoneyT;
    public Text[] MissionsT;
    public Text[] SettingsT;
    }

    [System.Serializable]
  public class Level{
    public Text PausedT;
    public Text RestartT;
    public Text ResumeT;
    public Text MissionCompletedT;
    public Text TimeT;
    public Text EarningsT;
    public Text NextT;
    public Text LoadingT;
    
    public Text[] MainMenuT;
    }


    public MainMenu mainMenu;
    public Level level;

	// Use this for initialization
	void Awake () {
    // Awake runs before any Start, so the component is ready when ChangeTexts runs.
    languageSystem = gameObject.GetComponent<LanguageSystem>(); 
	}
	
	void Start () {
    // In scene 0 the labels are not set here; other code must call ChangeTexts there.
    if (Application.loadedLevel != 0)
    {
      ChangeTexts();
    }
	}

  public void ChangeTexts(){
    if (Application.loadedLevel == 0)
    {
      // Adds " :" after the translated word for this label.
      mainMenu.MissionsCompletedT.text = languageSystem.takeData("MISSIONS_COMPLETED") + " :";
      mainMenu.GarageT.text = languageSystem.takeData("GARAGE");
      mainMenu.ShareFacebookT.text = languageSystem.takeData("SHARE_ON_FACEBOOK");
      mainMenu.WatchVideoT.text = languageSystem.takeData("WATCH_VIDEO");
      mainMenu.LanguageT.text = languageSystem.takeData("LANGUAGE");
      mainMenu.PriceT.text = languageSystem.takeData("PRICE");
      mainMenu.LoadingT.text = languageSystem.takeData("LOADING");

      // Arrays let one key fill several labels; an empty array sets nothing.
      foreach (var back  in mainMenu.Back)
        {
            back.text = languageSystem.takeData("BACK");
        }
        foreach (var freeMoney  in mainMenu.FreeMoneyT)
        {
            freeMoney.text = languageSystem.takeData("FREE_MONEY");
        }
        foreach (var money  in mainMenu.MoneyT)
        {
            money.text = languageSystem.takeData("MONEY");
        }
        foreach (var missions  in mainMenu.MissionsT)
        {
            missions.text = languageSystem.takeData("MISSIONS");
        }
        foreach (var settings  in mainMenu.SettingsT)
        {
            settings.text = languageSystem.takeData("SETTINGS");
        }




    }else{
      level.PausedT.text = languageSystem.takeData("PAUSED");
      level.RestartT.text = languageSystem.takeData("RESTART");
      level.ResumeT.text = languageSystem.takeData("RESUME");
      level.MissionCompletedT.text = languageSystem.takeData("MISSION_COMPLETED");
      level.TimeT.text = languageSystem.takeData("TIME");
      level.EarningsT.text = languageSystem.takeData("EARNINGS");
      level.NextT.text = languageSystem.takeData("NEXT");
      level.LoadingT.text = languageSystem.takeData("LOADING");

      // Every label in this array shows the same "MAIN_MENU" text.
      foreach (var mainMenuT  in level.MainMenuT)
      {
          mainMenuT.text = languageSystem.takeData("MAIN_MENU");
      }

    }
  }
}
