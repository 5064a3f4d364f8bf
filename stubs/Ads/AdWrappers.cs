// Stand-ins for the ad wrappers the scenes hold (Chartboost, Facebook and AdMob interstitials,
// Unity Ads sample): no ad network here, each records that it was asked to show.
using UnityEngine;

public class ChatboostAds : MonoBehaviour
{
    public int requests, shown;
    public void RequestAds() => requests++;
    public void showAds() => shown++;
}

public class InterstitialAdTest : MonoBehaviour
{
    public int shown;
    public void ShowInterstitial() => shown++;
}

public class InterstitialAdMissionTraining : MonoBehaviour
{
    public int shown;
    public void ShowInterstitial() => shown++;
}

public class adMobManager : MonoBehaviour
{
    public static adMobManager myAdmobInstance;
    public int playShown, levelCompletionShown;
    void Awake() => myAdmobInstance = this;
    public void ShowInterAdPlay() => playShown++;
    public void ShowInterAdLevelCompletion() => levelCompletionShown++;
}

public class UnityAdsExample : MonoBehaviour { }
