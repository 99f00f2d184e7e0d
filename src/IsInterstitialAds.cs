/*
 * Counts player deaths and shows a loaded interstitial ad once the count reaches a random limit,
 * then requests a fresh ad and draws a new limit. Two latches make each death count once and each
 * limit fire at most once per death.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class IsInterstitialAds : MonoBehaviour {

    InterstitialAd interstitialAds;
    ThePlayerScript thePlayerScript;

    int time;
    public int timeLimit;
    bool isCounted;
    bool isShowed;

	// Use this for initialization
	void Start () {
        thePlayerScript = GameObject.FindWithTag("Player").GetComponent<ThePlayerScript>();
        // Integer Random.Range excludes 6, so the limit is 2, 3, 4 or 5 deaths.
        timeLimit = Random.Range(2, 6);
        RequestInterstitialAds();
	}

    void RequestInterstitialAds(){
        string interstitialAdsID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        interstitialAds = new InterstitialAd(interstitialAdsID);
        AdRequest request = new AdRequest.Builder().Build();
        interstitialAds.LoadAd(request);
        Debug.Log("Interstitial Ads is Requested");
    }

    void Update(){
        // isCounted makes one death add 1 even though isDead stays true over many frames; it
        // clears once the player is alive again.
        if(thePlayerScript.isDead == true && isCounted == false){
            isCounted = true;
            time++;
            Debug.Log("Interstitial Ads Time " + time);
        }else if(thePlayerScript.isDead == false && isCounted == true){
            isCounted = false;
            isShowed = false;
            Debug.Log("Player Retry");
        }

        if(time >= timeLimit && isShowed == false){
            isShowed = true;
            time = 0;
            timeLimit = Random.Range(2, 6);
            // With no ad loaded, count and limit are still reset, so that turn passes with no ad
            // and no new request.
            if(interstitialAds.IsLoaded()){
                interstitialAds.Show();
                RequestInterstitialAds();
                Debug.Log("Interstiltial Ads is Showed");
            }
        }
    }
}
