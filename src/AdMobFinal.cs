/*
 * Keeps one interstitial ad manager alive across scene loads, loading an ad at start and loading a
 * new one shortly after each ad is closed. Showing is skipped when the "na" preference is 1 or the
 * current ad has not finished loading.
 */
using UnityEngine;

using GoogleMobileAds.Api;

public class AdMobFinal : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys itself.
    /// </summary>
    public static AdMobFinal admob_AdsInstance;
    InterstitialAd interstitial;
    private string adUnitId = "ca-app-pub-0000000000000000/0000000000";
    
    void Awake()
    {
        if (admob_AdsInstance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            admob_AdsInstance = this;
        }
    }

    void Start()
    {
        RequestInterstitialAds();
    }


    void Update()
    {

    }

    public void showInterstitialAd()
    {
        if (PlayerPrefs.GetInt("na") != 1)
        {
            if (this.interstitial.IsLoaded())
            {
                this.interstitial.Show();
                Debug.Log("SHOW AD XXX");
            }
        }

    }

    private void RequestInterstitialAds()
    {
        // The closed ad is released before the next one replaces it.
        if (this.interstitial != null)
        {
            this.interstitial.Destroy();
        }

        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(adUnitId);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.OnAdClosed += Interstitial_OnAdClosed;

        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);

        Debug.Log("AD LOADED XXX");
    }
    void Interstitial_OnAdClosed(object sender, System.EventArgs e)
    {
        // Invoke finds the method by its name string, so renaming RequestInterstitialAds stops the
        // reload without any compile error.
        Invoke("RequestInterstitialAds", 0.05f);
    }

}
