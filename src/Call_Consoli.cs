/*
 * Each time the object is enabled, waits Wait_Time seconds and then asks the ConsoliAds instance
 * to show the interstitial at Index.
 */
using UnityEngine;
using System.Collections;
using ConsoliDLL;

public class Call_Consoli : MonoBehaviour {

    public float Wait_Time;
    public int Index;

    void OnEnable()
    {
        StartCoroutine("Ads");
    }

    IEnumerator Ads()
    {
        yield return new WaitForSeconds(Wait_Time);
        ConsoliAds.Instance.ShowInterstitial(Index);
    }
}
