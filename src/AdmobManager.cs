/*
 * Starts AdMob when the scene starts, if enabled, then loads a bottom banner and a game over
 * interstitial. Each loaded banner is shown and, if the flag is set, destroyed and requested again
 * 120 seconds later, so the cycle repeats. The interstitial hooks the game manager's game over
 * event, and each closed interstitial is replaced by a new load. Start runs Init before either
 * request.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobManager : MonoBehaviour
{
    private BannerView botBanner;

    public bool isAdmob = true;

    [Header("App Id")]
    public string AndroidAppId = "YOUR_ADMOB_APP_ID";

    [Header("Banner")]
    public bool showBotBanner = true;
    public string bannerId = "YOUR_BANNER_AD_UNIT_ID";
    public bool requestBannerEveryTwoMin = true;

    [Header("Interstitial")]
    public bool isGameOverInterstitial = true;
    public string restartInterstitialId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    public InterstitialAd restartInterstitial;

    void Start()
    {
        if (isAdmob)
        {
            Init();
            if (showBotBanner)
            {
                RequestBanner();
            }
            if (isGameOverInterstitial)
            {
                RequestGameOverInterstitial();
            }

        }
    }

    private void Init()
    {
        MobileAds.Initialize(AndroidAppId);

    }

    private void RequestBanner()
    {
        botBanner = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder()
                                    .AddTestDevice("TEST_DEVICE_ID_1")
                                    .AddTestDevice("TEST_DEVICE_ID_2")
                                    .Build();

        botBanner.LoadAd(request);
        // Each request builds a new BannerView, so the handler is attached to that new instance.
        botBanner.OnAdLoaded += HandleOnAdLoaded;
        MonoBehaviour.print("Banner Is Requested");
    }

    private void HandleOnAdLoaded(object sender, EventArgs e)
    {
        botBanner.Show();

        if(requestBannerEveryTwoMin)
        {
            // Invoke looks up the method by this name, so renaming RequestNewBanner stops the
            // refresh without a compile error.
            Invoke("RequestNewBanner", 120f);
        }
    }

    private void RequestNewBanner()
    {
        botBanner.Destroy();
        RequestBanner();
    }

    private void RequestGameOverInterstitial()
    {
        restartInterstitial = new InterstitialAd(restartInterstitialId);
        AdRequest request = new AdRequest.Builder()
                                    .AddTestDevice("TEST_DEVICE_ID_1")
                                    .AddTestDevice("TEST_DEVICE_ID_2")
                                    .Build();

        restartInterstitial.LoadAd(request);
        restartInterstitial.OnAdClosed += OnRestartInterstitialClosed;
        // This method runs again after every closed interstitial, so removing first keeps one
        // subscription instead of stacking handlers.
        GameManager.instance.OnGameOver -= OnGameOver;
        GameManager.instance.OnGameOver += OnGameOver;
      
    }

    private void OnRestartInterstitialClosed(object sender, EventArgs e)
    {
        // Closing an interstitial destroys it and loads the next one so a later game over has an ad ready.
        restartInterstitial.Destroy();
        RequestGameOverInterstitial();
    }

    private void OnGameOver()
    {
        // If the ad has not loaded yet, this game over shows nothing.
        if (restartInterstitial.IsLoaded())
        {
            // This string must match the ShowIntertitial spelling exactly.
            Invoke("ShowIntertitial", 0.5f);
        }
    }

    private void ShowIntertitial()
    {
        restartInterstitial.Show();
    }

   
}
