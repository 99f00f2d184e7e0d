/*
 * Offers a rewarded video that revives the player. Start registers three handlers on
 * RewardBasedVideoAd.Instance and requests the first video. Closing a video requests the next, a
 * reward hides the banner and calls Revive, and a load failure shows the connect prompt. ShowAds
 * plays only a loaded video; otherwise it reveals the prompt and the Request button, which asks
 * for a new one.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class IsRewardAds : MonoBehaviour {
    ThePlayerScript thePlayerScript;
    public IsBannerAds isBannerAds;

    public GameObject text_PleaseConnect;
    public GameObject Button_Request;

    RewardBasedVideoAd rewardBaseVideoAd;
	// Use this for initialization
	void Start () {

        // The retry button stays hidden until ShowAds finds no loaded video.
        Button_Request.SetActive(false);

        GameObject thePlayer = GameObject.FindWithTag("Player");
        thePlayerScript = thePlayer.GetComponent<ThePlayerScript>();

        RewardBasedVideoAd.Instance.OnAdRewarded += HandleRewardBasedVideoRewarded;
        RewardBasedVideoAd.Instance.OnAdClosed += HandleRewardBasedVideoClosed;
        RewardBasedVideoAd.Instance.OnAdFailedToLoad += HandleRewardBaseVideoFailedToLoad;

        RewardRequest(); 
        
	}

    void RewardRequest()
    {
        rewardBaseVideoAd = RewardBasedVideoAd.Instance;

        string rewardBaseAdsID = "YOUR_REWARDED_AD_UNIT_ID";

        AdRequest request = new AdRequest.Builder().Build();

        rewardBaseVideoAd.LoadAd(request, rewardBaseAdsID);

        Debug.Log("Reward Ads is Requested");
    }

    public void ShowAds()
    {
        if (rewardBaseVideoAd.IsLoaded())
        {
            Button_Request.SetActive(false);
            text_PleaseConnect.SetActive(false);
            rewardBaseVideoAd.Show();
            Debug.Log("Reward Ads is Showed");
        }
        else
        {
            Button_Request.SetActive(true);
            text_PleaseConnect.SetActive(true);
            Debug.Log("Reward Ads is Failed to Loaded");
        }
    }

    public void Request(){
        Button_Request.SetActive(false);
        RewardRequest();
    }

    /// <summary>
    /// Revival happens only in this rewarded callback, so a video closed without the reward event
    /// brings no revive.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        isBannerAds.HideBanner();
        thePlayerScript.Revive();
        Debug.Log("You Have the Reward !");
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        // Requesting on close readies the next video for a later death.
        RewardRequest();
    }

    public void HandleRewardBaseVideoFailedToLoad(object sender, System.EventArgs args)
    {
        text_PleaseConnect.SetActive(true);
        Debug.Log("Reward Ads is Failed to Loaded");
    }
}
