// Stand-in for the Google Mobile Ads SDK's InterstitialAd: loads at once; Show prints it and closes it on a later frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdClosed;

        private string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Debug.Log("Ads: interstitial loaded " + adUnitId);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                Debug.Log("Ads: interstitial not loaded " + adUnitId);
                return;
            }
            // An interstitial is shown once; a new one has to be loaded for the next show.
            loaded = false;
            Debug.Log("Ads: interstitial shown " + adUnitId);
            AdPlayer.Later(delegate()
            {
                Debug.Log("Ads: interstitial closed " + adUnitId);
                if (OnAdClosed != null)
                {
                    OnAdClosed(this, EventArgs.Empty);
                }
            });
        }

        public void Destroy()
        {
            loaded = false;
            Debug.Log("Ads: interstitial destroyed " + adUnitId);
        }
    }
}
