/*
 * Shows AdMob ads through the admob plugin. Awake publishes the shared instance, hooks banner and
 * native-banner events to log handlers and initializes the SDK. Start, unless the player has
 * turned ads off, shows a banner and preloads an interstitial, which RequestInterstitial later
 * shows only if it is ready.
 */
using UnityEngine;

public class GoogleAds : MonoBehaviour
{
    public static GoogleAds Instance;
    admob.Admob ad;
    string appID = "";
    string bannerID = "";
    string nativeBannerID = "";
    string InterstitialAdID = "";
    void Awake()
    {
        Instance = this;

        appID = "YOUR_ADMOB_APP_ID";
        bannerID = "YOUR_ADMOB_BANNER_ID";
        nativeBannerID = "YOUR_ADMOB_NATIVE_BANNER_ID";
        InterstitialAdID = "YOUR_ADMOB_INTERSTITIAL_ID";
        ///配键
        admob.AdProperties properties = new admob.AdProperties();
        properties.isTesting = true;
        ad = admob.Admob.Instance();

        ad.bannerEventHandler += onBannerEvent;
        ad.nativeBannerEventHandler += onNativeBannerEvent;
        ad.initSDK(appID, properties);
    }
    void Start()
    {
        // Reads saved player data, so PlayerDataMgr.Init must have run before this Start;
        // otherwise playerData is null and this throws.
        if (!PlayerDataMgr.playerData.IsAdsOff)
        {
            RequestBanner();

            ad.loadInterstitial(InterstitialAdID);
        }
    }
    /// <summary>
    /// 广告
    /// </summary>
    void RequestBanner()
    {
        // The "defaultBanner" tag is the name DestroyAds later passes to removeBanner.
        ad.showBannerRelative(bannerID, admob.AdSize.SMART_BANNER, admob.AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
    }
    public void RequestInterstitial()
    {
        if (ad.isInterstitialReady())
        {
            ad.showInterstitial();
        }
    }
    void onBannerEvent(string eventName, string msg)
    {
        Debug.Log("handler onAdmobBannerEvent---" + eventName + "   " + msg);
    }

    void onNativeBannerEvent(string eventName, string msg)
    {
        Debug.Log("handler onAdmobNativeBannerEvent---" + eventName + "   " + msg);
    }
    public void DestroyAds()
    {
        ad.removeBanner("defaultBanner");
        ad.removeBanner("mybanner");
    }


    void Update()
    {

    }
}
