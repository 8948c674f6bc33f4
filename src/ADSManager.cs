/*
 * Keeps one ad object alive across scenes and routes every ad call through it. Awake makes the
 * first copy the static instance and keeps it through scene loads. Start loads an interstitial
 * and, in build index 0, initializes video ads and loads a bottom banner. On each later scene load
 * the banner is destroyed and, outside scene 0, replaced by a hidden top banner that other code
 * shows or hides. Update plays a video once wantVideo is set and credits MMM when it is watched to
 * the end.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class ADSManager : MonoBehaviour
{
        public static ADSManager instance;
    [HideInInspector] public bool wantVideo;
    public MainMenuManager MMM;

    private InterstitialAd interstitial;
    private BannerView bannerView;
    void Awake()
    {
        if (instance == null) {
            instance = this;
            // Only the first copy is kept through scene loads, so its banner and interstitial
            // fields live on between scenes.
            DontDestroyOnLoad(gameObject.transform);
        }else if (this != instance){
            // A copy placed in a scene that is loaded again is removed, so only the stored
            // instance handles ads.
            Destroy(gameObject);
        }
    }
    // Use this for initialization
    void Start()
    {
        interstitial = new InterstitialAd("ca-app-pub-0000000000000000/0000000000");
        AdRequest interstitialRequest = new AdRequest.Builder().Build();
        interstitial.LoadAd(interstitialRequest);      
        
        if(SceneManager.GetActiveScene().buildIndex == 0){
            CreateNewVideo();
            bannerView = new BannerView("ca-app-pub-0000000000000000/1111111111", AdSize.Banner, AdPosition.Bottom);
            AdRequest request = new AdRequest.Builder().Build();
            bannerView.LoadAd(request);
        }
    }
    
    /// <summary>
    /// Because the object persists, Unity calls this after each scene load, not only the first.
    /// </summary>
    public void OnLevelWasLoaded(int level) {
        if(SceneManager.GetActiveScene().buildIndex == 0){
            CreateNewVideo();
            bannerView.Destroy();
        }else{
            bannerView.Destroy();
            bannerView = new BannerView("ca-app-pub-0000000000000000/1111111111", AdSize.Banner, AdPosition.Top);
            AdRequest request = new AdRequest.Builder().Build();
            bannerView.LoadAd(request);
            // The top banner starts hidden; ShowBanner makes it visible, for example while a level
            // is paused.
            bannerView.Hide();
        }
    }

    public void RemoveBanner(){
        bannerView.Destroy();
    }

    /// <summary>
    /// The field now points to this banner, so HideBanner, ShowBanner and RemoveBanner act on it.
    /// </summary>
    public void CreateBannerBottom()
    {
        bannerView = new BannerView("ca-app-pub-0000000000000000/1111111111", AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    public void HideBanner()
    {
        bannerView.Hide();
    }
     public void ShowBanner()
    {
        bannerView.Show();
    }
    
    private void CreateNewVideo()
    {
        // Also called after each shown video in Update.
        Advertisement.Initialize("UNITY_ADS_GAME_ID");
    }

    public void CreateInterstital()
    {
        interstitial = new InterstitialAd("ca-app-pub-0000000000000000/0000000000");
        AdRequest interstitialRequest = new AdRequest.Builder().Build();
        interstitial.LoadAd(interstitialRequest);      
    }

    /// <summary>
    /// Shows only an interstitial that has finished loading; otherwise nothing happens and nothing
    /// is reloaded, so CreateInterstital must be called to get a new one.
    /// </summary>
    public void ShowInterstital()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void ShowAdmobInterstital(){
        if (interstitial.IsLoaded())    
        {
            interstitial.Show();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Polled each frame, a set wantVideo waits until a video is ready. It is then shown once,
        // earnings are added when it is watched to the end, and the flag is cleared.
        if (wantVideo && Advertisement.IsReady())
        {

            // The reward depends on the result: a skipped or failed video gives no earnings.
            Advertisement.Show(new ShowOptions { resultCallback = result => { if (result == ShowResult.Finished) MMM.AddVideoEarnings(); } });
            
            CreateNewVideo();
            wantVideo = false;
            

        }
    }
}
