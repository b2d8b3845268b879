/*
 * Audience Network interstitial: LoadInterstitial must run before ShowInterstitial, which shows it
 * only when loaded and loads no replacement.
 */
using UnityEngine;
using AudienceNetwork;

public class InterstitialAdTest : MonoBehaviour
{
    InterstitialAd interstitialAd;

    public void LoadInterstitial()
    {
        interstitialAd = new InterstitialAd("interstitial");
        interstitialAd.LoadAd();
    }

    public void ShowInterstitial()
    {
        if (interstitialAd.IsLoaded())
        {
            interstitialAd.Show();
        }
    }
}
