/*
 * Persistent singleton that creates a top banner at Start and shows it only to non-IAP users. It
 * also shrinks the main camera viewport so game content sits below the banner. The viewport is
 * applied again on every active-scene change, because each scene brings its own main camera. An
 * interstitial must be requested before ShowInterstitialAd, and each request replaces the previous
 * one; only a loaded ad is shown, and only to a non-IAP user.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class GoogleAdsManager : MonoBehaviour
{
    public static GoogleAdsManager instance;
    private BannerView bannerView;
    private InterstitialAd interstitialAd;
    private void Awake(){
        if(instance){
            DestroyImmediate(gameObject);
        }else{
            instance=this;
            DontDestroyOnLoad(gameObject);
        }
        
    }
    void Start()
    {
        RequestBannerView();
        ShowBannerView();

        SceneManager.activeSceneChanged += (a,b) =>
        {
            SetCameraRect();
        };
        SetCameraRect();
    }

    /// <summary>
    /// Viewport rects start at the bottom-left, so shrinking the height trims the top of the
    /// screen, where the banner sits. With needAdd false, IAP users get the full 1 × 1 view and
    /// others get 1 × 0.91.
    /// </summary>
    void SetCameraRect()
    {
        bool needAdd = false;

        if(DataManager.IsIAPUser)
        {
            if(needAdd)
            {
                Camera.main.rect = new Rect(Vector2.zero, new Vector2(1, 0.95f));
            }
            else
            {
                Camera.main.rect = new Rect(Vector2.zero, Vector2.one);
            }
        }
        else
        {
            if(needAdd)
            {
                Camera.main.rect = new Rect(Vector2.zero, new Vector2(1, 0.87f));
            }
            else
            {
                Camera.main.rect = new Rect(Vector2.zero, new Vector2(1, 0.91f));
            }
        }
    }
    public void RequestBannerView()
    {
        string id = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_AD_UNIT_ID";
        this.bannerView = new BannerView(id, AdSize.Banner, AdPosition.Top);
    }

    public void ShowBannerView()
    {
        if(!DataManager.IsIAPUser)
        {
            this.bannerView.LoadAd(CreateAdRequest());
            this.bannerView.Show();
        }
    }

    public void HideBannerView()
    {
        this.bannerView.Hide();
    }

    /// <summary>
    /// Destroys any previous interstitial before building a new one, and the close handler destroys
    /// each shown ad, so a fresh request is needed before every showing.
    /// </summary>
    public void RequestInterstitialAd()
    {
        if (this.interstitialAd != null)
        {
            this.interstitialAd.Destroy();
        }

        string id = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID";

        this.interstitialAd = new InterstitialAd(id);

        this.interstitialAd.OnAdClosed += (sender, e) =>
        {
            this.interstitialAd.Destroy();
        };

        // Load the interstitial with the request.
        this.interstitialAd.LoadAd(this.CreateAdRequest());
    }

    /// <summary>
    /// RequestInterstitialAd must have run first, because interstitialAd stays null until then.
    /// </summary>
    public void ShowInterstitialAd()
    {
        if (this.interstitialAd.IsLoaded() && !DataManager.IsIAPUser)
        {
            this.interstitialAd.Show();
        }
    }

    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice("TEST_DEVICE_ID")
            .Build();
    }
}
