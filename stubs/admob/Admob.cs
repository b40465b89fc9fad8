// Stand-in for the admob plugin (no ad network here): banners and interstitials are recorded and printed.
using System;

namespace admob
{
    public delegate void AdmobEventHandler(string eventName, string msg);

    public class AdProperties
    {
        public bool isTesting;
    }

    public enum AdSize
    {
        SMART_BANNER,
    }

    public enum AdPosition
    {
        BOTTOM_CENTER,
    }

    public class Admob
    {
        private static Admob s_Instance;

        private bool m_InterstitialReady;

        public AdmobEventHandler bannerEventHandler;
        public AdmobEventHandler nativeBannerEventHandler;

        public static Admob Instance()
        {
            if (s_Instance == null)
            {
                s_Instance = new Admob();
            }
            return s_Instance;
        }

        public void initSDK(string appID, AdProperties properties)
        {
            Console.WriteLine("[admob] init " + appID + (properties.isTesting ? " (testing)" : ""));
        }

        public void loadInterstitial(string adUnitID)
        {
            m_InterstitialReady = true;
            Console.WriteLine("[admob] interstitial loaded " + adUnitID);
        }

        public bool isInterstitialReady()
        {
            return m_InterstitialReady;
        }

        public void showInterstitial()
        {
            m_InterstitialReady = false;
            Console.WriteLine("[admob] interstitial shown");
        }

        public void showBannerRelative(string adUnitID, AdSize size, AdPosition position, int marginY, string instanceName)
        {
            Console.WriteLine("[admob] banner " + instanceName + " shown: " + adUnitID + " " + size + " " + position + " " + marginY);
        }

        public void removeBanner(string instanceName)
        {
            Console.WriteLine("[admob] banner " + instanceName + " removed");
        }
    }
}
