/*
 * Keeps one AdMob interstitial requested from Start onward; ShowInterstitial shows it only if
 * loaded and then at once requests the next.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobAds : MonoBehaviour
{
    InterstitialAd interstitial;

    void Start()
    {
        RequestInterstitial();
    }

    void RequestInterstitial()
    {
        interstitial = new InterstitialAd("interstitial");
        interstitial.LoadAd();
    }

    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            RequestInterstitial();
        }
    }
}
