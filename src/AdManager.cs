using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows rewarded ads and raises AdShown only when the player watched the ad to its end.
/// </summary>
public class AdManager : MonoBehaviour
{
    public delegate void AdShownAction();

    public static AdManager _Instance;
    public event AdShownAction AdShown;
    public string rewardedPlacementId = "rewardedVideo";

    void Awake()
    {
        _Instance = this;
    }

    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady(rewardedPlacementId))
        {
            Advertisement.Show(rewardedPlacementId, new ShowOptions { resultCallback = HandleShowResult });
        }
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            AdShown?.Invoke();
        }
    }
}
