// Stand-in for the Google Mobile Ads SDK's BannerView: a banner that loads at once and prints what it shows.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        private string adUnitId;
        private AdSize adSize;
        private AdPosition position;
        private bool loaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.adSize = adSize;
            this.position = position;
            Debug.Log("Ads: banner made " + adUnitId + " " + adSize + " " + position);
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Debug.Log("Ads: banner loaded " + adUnitId);
        }

        public void Show()
        {
            if (!loaded)
            {
                Debug.Log("Ads: banner not loaded " + adUnitId);
                return;
            }
            Debug.Log("Ads: banner shown " + adUnitId + " at " + position);
        }
    }
}
