/*
 * Creates one bottom-anchored banner ad at Start, loads it and hides it at once, then exposes
 * ShowBanner and HideBanner so other scripts can switch its visibility.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class IsBannerAds : MonoBehaviour {

    BannerView bannerView;

	// Use this for initialization
	void Start () {
        BannerRequest();
	}

    void BannerRequest()
    {

        string bannerID = "YOUR_BANNER_AD_UNIT_ID";

        AdSize bannerSize = new AdSize(350, 150);
        bannerView = new BannerView(
            bannerID,
            bannerSize,
            AdPosition.Bottom
            );

        AdRequest request = new AdRequest.Builder().Build();

        bannerView.LoadAd(request);
        Debug.Log("Banner Is Requested");
        // Hidden right after the request, so it appears only when a caller such as GameManager
        // shows it on the player's death.
        HideBanner();
    }

    public void HideBanner(){
        bannerView.Hide();
        Debug.Log("Banner is Hided");
    }

    public void ShowBanner(){
        bannerView.Show();
        Debug.Log("Banner is Showed");
    }

   
}
