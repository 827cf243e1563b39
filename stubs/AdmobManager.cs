// Stand-in for the ad service's manager (banner and rewarded ads), which can't be had here: the
// banner is only marked shown, and no ad is played, so no reward is ever granted.
using System.Collections;
using UnityEngine;

public class AdmobManager : Utilities.Singleton<AdmobManager>
{
    public bool bannerShown = false;

    // The product of the reward that a watched ad would grant.
    public int rewardProductIndex = 0;

    public IEnumerator _BannerShow()
    {
        // The banner loads for a frame before it shows.
        yield return null;
        bannerShown = true;
    }

    public void SetAdReward(int productIndex)
    {
        rewardProductIndex = productIndex;
    }
}
