// Stand-in for the ConsoliAds ad service: a plain stand-in that shows no ads.
using UnityEngine;

namespace ConsoliDLL
{
    public class ConsoliAds
    {
        public static ConsoliAds Instance { get; } = new ConsoliAds();

        /// <summary>Logs the placement it was asked to show.</summary>
        public void ShowInterstitial(int index)
        {
            Debug.Log("ConsoliAds: interstitial " + index);
        }
    }
}
