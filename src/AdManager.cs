using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{

    public static AdManager Instance;

    public string placementId = "rewardedVideo";
    private System.Action _onVideoViewEvent;
    private System.Action _onAdFailedOrSkipEvent;
    private string m_videoReason;
    private const string IOsAppKey = "YOUR_IOS_GAME_ID";
    private const string AndroidAppKey = "YOUR_ANDROID_GAME_ID";

    private string _appKey;
    private bool _init = false;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        Initialize();
    }

    private void Initialize()
    {
        if (_init) return;
        _init = true;
#if UNITY_ANDROID
        _appKey = AndroidAppKey;
#elif UNITY_IOS
        _appKey = IOsAppKey;
#endif
        Advertisement.Initialize(_appKey);
    }

    /// <summary>
    /// Checks to see if there is an Ad to watch, could be expanded to check for interstitial adds as well.
    /// </summary>
    /// <returns></returns>
    public bool IsAdAvailable()
    {
        return PlayerGameplay.Instance.NoAds || Advertisement.IsReady(placementId);
    }

    /// <summary>
    /// This method is the main hook to show a rewarded video ad to the player. 
    /// </summary>
    /// <param name="onAdSuccessFullyComplete">This event will be called if the video ad has successfully played.</param>
    /// <param name="onAdFailOrSkipped">This event will be called if th eplayer has skipped part or the entire add or the ad was unable to complete due to a connection issue.</param>
    public void ShowRewardedVideo(System.Action onAdSuccessFullyComplete, System.Action onAdFailOrSkipped, string videoReason, string placementName = null)
    {
        m_videoReason = videoReason;
        if (PlayerGameplay.Instance.NoAds)
        {
            var errorPopup = ResourcesManager.Instance.Instantiate<CanvasConfirmation>(ResourcesCollection.UI, ResourcesUI.CanvasNoAd);
            onAdSuccessFullyComplete();
            AnalyticsTool.AdComplete(m_videoReason + "_NO_AD");
            return;
        }
        _onVideoViewEvent = onAdSuccessFullyComplete; //Save our event to be called by ad completion listener.
        _onAdFailedOrSkipEvent = onAdFailOrSkipped; //Save our event to be called by ad completion listener.
        ShowOptions options = new ShowOptions();
        options.resultCallback = RewardedVideoAdClosedEvent;
        AnalyticsTool.AdStart(videoReason);
        Advertisement.Show(placementId, options);
    }


    public void ShowInterstitial(System.Action onAdSuccessFullyComplete, System.Action onAdFailOrSkipped)
    {
        _onVideoViewEvent = onAdSuccessFullyComplete; //Save our event to be called by ad completion listener.
        _onAdFailedOrSkipEvent = onAdFailOrSkipped; //Save our event to be called by ad completion listener.

    }


    /// <summary>
    /// This is our event listener that will listen to the currently showed ad and be notified when 
    /// the ad is finished or skipped.
    /// </summary>
    /// <param name="result">The reult code we get from the ad, will indicate if the user skipped or finished the ad</param>
    private void RewardedVideoAdClosedEvent(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            if (_onVideoViewEvent != null)
                _onVideoViewEvent();


            AnalyticsTool.AdComplete(m_videoReason);
        }
        else
        {
            // Video was skipped or failed
            if (_onAdFailedOrSkipEvent != null)
            {
                _onAdFailedOrSkipEvent();
            }

            AnalyticsTool.AdSkip(m_videoReason);
        }
    }
}
