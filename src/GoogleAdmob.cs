/*
 * Keeps one interstitial ad loaded: Start requests it, closing it destroys it and requests a new
 * one, and ShowInterstitial shows it only once loading has finished.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleAdmob : MonoBehaviour
{
    public static GoogleAdmob instance;

    public InterstitialAd interstitial;

    private void Start()
    {
        instance = this;
        RequestInterstitial();   
    }

    private void RequestInterstitial()
    {
        interstitial = new InterstitialAd("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
        // Subscribing before LoadAd means each closed ad leads to a fresh request through
        // ResetInterstitial.
        interstitial.OnAdClosed += ResetInterstitial;
        interstitial.LoadAd(createAdRequest());
    }

    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
                .AddKeyword("game")
                .Build();
    }

    private void ResetInterstitial(object sender, EventArgs args)
    {
        interstitial.Destroy();
        RequestInterstitial();
    }
    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }
}
