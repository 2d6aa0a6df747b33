// Stand-in for the Google Mobile Ads SDK's ad screen: a hidden object whose coroutines end a shown ad on a later frame.
using System;
using System.Collections;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Kept across scene changes, as the ad's screen lies over the game's.
    /// </summary>
    public class AdPlayer : MonoBehaviour
    {
        private static AdPlayer player;

        /// <summary>
        /// Runs the action on the next frame.
        /// </summary>
        public static void Later(Action action)
        {
            if (player == null)
            {
                GameObject go = new GameObject("GoogleMobileAds");
                UnityEngine.Object.DontDestroyOnLoad(go);
                player = go.AddComponent<AdPlayer>();
            }
            player.StartCoroutine(RunLater(action));
        }

        private static IEnumerator RunLater(Action action)
        {
            yield return null;
            action();
        }
    }
}
