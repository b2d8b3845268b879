using UnityEngine;
using AudienceNetwork;

public class InterstitialAdTest : MonoBehaviour
{
    public bool isLoaded;
    InterstitialAd interstitialAd;

    public void LoadInterstitial()
    {
        interstitialAd = new InterstitialAd("interstitial");
        interstitialAd.AdDidLoad = delegate () { isLoaded = true; };
        interstitialAd.LoadAd();
    }

    public void ShowInterstitial()
    {
        if (isLoaded == true)
        {
            interstitialAd.Show();
            isLoaded = false;
        }
    }
}
