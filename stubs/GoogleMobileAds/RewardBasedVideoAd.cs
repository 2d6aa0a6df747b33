// Stand-in for the Google Mobile Ads SDK's RewardBasedVideoAd: one video that loads at once; Show prints it and, on a later frame, rewards and closes it.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        private static RewardBasedVideoAd instance = new RewardBasedVideoAd();
        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        private string adUnitId;
        private bool loaded;

        static RewardBasedVideoAd()
        {
            // A fresh world (the host's Engine.Reset) gets a fresh video, without the old listeners.
            Engine.OnReset += delegate()
            {
                instance = new RewardBasedVideoAd();
            };
        }

        private RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = true;
            Debug.Log("Ads: video loaded " + adUnitId);
            if (OnAdLoaded != null)
            {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                Debug.Log("Ads: video not loaded");
                return;
            }
            // A video plays once; it must be loaded again for the next show.
            loaded = false;
            string shownUnitId = adUnitId;
            Debug.Log("Ads: video shown " + shownUnitId);
            AdPlayer.Later(delegate()
            {
                Debug.Log("Ads: video watched to the end " + shownUnitId);
                if (OnAdRewarded != null)
                {
                    OnAdRewarded(this, new Reward { Type = "Reward", Amount = 1 });
                }
                Debug.Log("Ads: video closed " + shownUnitId);
                if (OnAdClosed != null)
                {
                    OnAdClosed(this, EventArgs.Empty);
                }
            });
        }
    }
}
