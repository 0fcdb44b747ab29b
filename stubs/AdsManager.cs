// Stands in for the ad service, which is not rebuilt: it says which ad would show.
using UnityEngine;

public static class AdsManager
{
    public static void ShowBanner()
    {
        Debug.Log("Ad: banner");
    }

    public static void ShowAdmobInterstitial()
    {
        Debug.Log("Ad: interstitial");
    }
}
