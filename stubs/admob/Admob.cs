// Stand-in for the AdMob plug-in, which can't be had here: the members StartControl calls. It shows no ad;
// it prints what it would show and raises the events the plug-in raises.
using System;

namespace admob
{
    public delegate void AdmobEventHandler (string eventName, string msg);

    public enum AdSize { Banner }

    public enum AdPosition { BOTTOM_CENTER }

    public static class AdmobEvent
    {
        public const string onAdLoaded = "onAdLoaded";
        public const string onAdClosed = "onAdClosed";
    }

    public class Admob
    {
        static Admob instance;
        bool interstitialReady;

        public AdmobEventHandler bannerEventHandler;
        public AdmobEventHandler interstitialEventHandler;

        public static Admob Instance ()
        {
            return instance ?? (instance = new Admob ());
        }

        public void initAdmob (string bannerID, string interstitialID)
        {
            Console.WriteLine ("[ad] init banner " + bannerID + ", interstitial " + interstitialID);
        }

        public void showBannerRelative (AdSize size, AdPosition position, int marginY, string instanceName)
        {
            Console.WriteLine ("[ad] banner " + instanceName + " shown: " + size + " at " + position);
            bannerEventHandler?.Invoke (AdmobEvent.onAdLoaded, instanceName);
        }

        public void removeBanner (string instanceName)
        {
            Console.WriteLine ("[ad] banner " + instanceName + " removed");
            bannerEventHandler?.Invoke (AdmobEvent.onAdClosed, instanceName);
        }

        public bool isInterstitialReady ()
        {
            return interstitialReady;
        }

        /// <summary>
        /// The ad is ready at once, with onAdLoaded raised during this call. The plug-in loads over
        /// the network and raises it later.
        /// </summary>
        public void loadInterstitial ()
        {
            interstitialReady = true;
            Console.WriteLine ("[ad] interstitial loaded");
            interstitialEventHandler?.Invoke (AdmobEvent.onAdLoaded, "");
        }

        // the user closes it at once
        public void showInterstitial ()
        {
            interstitialReady = false;
            Console.WriteLine ("[ad] interstitial shown");
            interstitialEventHandler?.Invoke (AdmobEvent.onAdClosed, "");
        }
    }
}
