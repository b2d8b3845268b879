// Stand-ins for the ad networks' SDKs that the game calls: Unity Ads, AdMob and Audience Network. No network
// is reached: a requested ad is ready at once, and showing one prints a line naming its network.
using System;

namespace UnityEngine.Advertisements
{
    public class MetaData
    {
        internal string text;

        public MetaData(string category) => text = category;
        public void Set(string key, object value) => text += " " + key + "=" + value;
    }

    public static class Advertisement
    {
        // Unity Ads has an ad ready unless a test says not.
        public static bool ready = true;

        public static bool IsReady() => ready;

        public static void Show() => Console.WriteLine("Unity Ads: ad shown");

        public static void SetMetaData(MetaData metaData) => Console.WriteLine("Unity Ads: " + metaData.text);
    }
}

namespace GoogleMobileAds.Api
{
    public class InterstitialAd : AudienceNetwork.InterstitialAd
    {
        public InterstitialAd(string adUnitId) : base(adUnitId) => shownLine = "AdMob: interstitial shown";
    }
}

namespace AudienceNetwork
{
    public class InterstitialAd
    {
        public Action AdDidLoad;
        protected string shownLine = "Audience Network: interstitial shown";
        bool loaded;

        public InterstitialAd(string placementId) { }

        public bool IsLoaded() => loaded;

        public void LoadAd()
        {
            loaded = true;
            AdDidLoad?.Invoke();
        }

        public virtual void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Console.WriteLine(shownLine);
        }
    }

    public class RewardedVideoAd : InterstitialAd
    {
        // Runs when the video has been watched to its end.
        public Action AdDidComplete;

        public RewardedVideoAd(string placementId) : base(placementId) => shownLine = "Audience Network: rewarded video watched";

        public override void Show()
        {
            var watched = IsLoaded();
            base.Show();
            if (watched)
                AdDidComplete?.Invoke();
        }
    }
}
