// Stand-in for the AdMob service, which is not rebuilt. LoadAd loads the interstitial at once;
// Show counts it in shown, uses it up, and raises OnAdClosed as the player closes it. Destroy
// releases it: it drops its handlers and reads as not loaded.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class InterstitialAd
    {
        public static int shown;
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            shown++;
            loaded = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
            OnAdClosed = null;
        }
    }
}
