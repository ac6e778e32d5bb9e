// Stand-in for the rewarded-video ad service: shows nothing, logs that an ad was shown and credits nothing.
using UnityEngine;

public class ads : MonoBehaviour
{
    public static ads GetInst = null;

    void Awake()
    {
        GetInst = this;
    }

    public void ShowRewardedAd()
    {
        Debug.Log("ads: rewarded ad shown (stand-in, no reward)");
    }
}
