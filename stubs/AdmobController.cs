// Stand-in for the ad controller: there is no ad network here, so no ad is shown and no reward is
// granted. It logs what would be shown.
using UnityEngine;

public class AdmobController
{
    public static readonly AdmobController instance = new AdmobController();
    public readonly Interstitial interstitial = new Interstitial();

    public class Interstitial
    {
        public bool IsLoaded() => true;
    }

    public void ShowInterstitial() => Debug.Log("Ad stand-in: an interstitial would be shown");
    public void ShowRewardBasedVideo() => Debug.Log("Ad stand-in: a rewarded video would be shown");
}
