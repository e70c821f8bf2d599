/*
 * Loads a Google Mobile Ads interstitial and shows it on request, unless the saved "ad" flag is 1.
 * On the main menu with that flag set, the remove-ads button is hidden and no ad is requested.
 * Otherwise an ad is requested, and the main menu shows it four seconds later.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobAds : MonoBehaviour
{
    private InterstitialAd interstitial;
    public bool isMainMenuScreen;

    public GameObject removeAdBtn;
    // Use this for initialization
    void Start()
    {
        // Off the main menu the flag doesn't block the request. ShowAds checks the flag again
        // before showing.
        if (PlayerPrefs.GetInt("ad", 0) == 1 && isMainMenuScreen)
        {
            removeAdBtn.SetActive(false);
        }else
        {
            Debug.Log("Request Interstitial ads");
            RequestInterstitial();
        }
    }
    public void ShowAds()
    {
        // The interstitial stays null when no request was made, such as on the main menu with ads
        // removed.
        if (interstitial == null)
        {
            return;
        }
        Debug.Log("is show " + interstitial.IsLoaded());
        if (interstitial.IsLoaded() && PlayerPrefs.GetInt("ad",0) == 0)
        {
            Debug.Log("show ads");
            interstitial.Show();
        }
    }

    private void RequestInterstitial()
    {
        string adUnitId = "YOUR_AD_UNIT_ID";
        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID_1").AddTestDevice("YOUR_TEST_DEVICE_ID_2").Build();

        interstitial.LoadAd(request);
        Debug.Log(" Request Interstitial");
        if (isMainMenuScreen)
        {
            Invoke("ShowAds", 4f);
        }
    }
}
