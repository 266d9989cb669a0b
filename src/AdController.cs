/*
 * Shows an interstitial ad only on some game starts, using a count kept in PlayerPrefs under
 * "Current_AdShow_Count". Start initialises the ad plugin if needed, then SetupAds reads the
 * count, and ReadyForAd either raises it or reports that an ad is due. When an ad is due, LoadAd
 * requests an interstitial and starts a coroutine that waits for gameoverMenu to become active.
 * TryShowInterstatialAd then shows the ad and resets the count to zero.
 */
using UnityEngine;

public class AdController : MonoBehaviour
{
    public GameObject gameoverMenu;

    public int adShowCount = 3;
    int currentAdShowCount;
    bool interstatialCanPlay;

    void Start()
    {
        if (!GoogleMobileAd.IsInited)
        {
            GoogleMobileAd.Init();
        }
        SetupAds();
    }

    void SetupAds()
    {
        currentAdShowCount = PlayerPrefs.GetInt("Current_AdShow_Count", 0);
        Debug.Log("Current Ad Show Count = " + currentAdShowCount);

        // A stored count above adShowCount is set back to 0 and persisted, so the cycle starts
        // again from the beginning.
        if (currentAdShowCount > adShowCount)
        {
            currentAdShowCount = 0;
            PlayerPrefs.SetInt("Current_AdShow_Count", currentAdShowCount);
            Debug.Log("Ad Count Exceeded Resetting");
            Debug.Log("Current Ad Show Count = " + currentAdShowCount);
        }

        if (ReadyForAd())
        {
            LoadAd();
        }
    }

    void LoadAd()
    {
        GoogleMobileAd.LoadInterstitialAd();
        interstatialCanPlay = true;
        StartCoroutine(CheckForGameover());
    }

    bool ReadyForAd()
    {
        bool readyForAd;
        // With adShowCount 3 and a stored 0, the next three starts raise the count to 1, 2 and 3.
        // The fourth start finds 3 >= 3 and loads an ad.
        if (currentAdShowCount >= adShowCount)
        {
            readyForAd = true;
            Debug.Log("Ad Ready");
        }
        else
        {
            currentAdShowCount++;
            PlayerPrefs.SetInt("Current_AdShow_Count", currentAdShowCount);
            readyForAd = false;
            Debug.Log("Ad not Ready increasing count");
            Debug.Log("Current Ad Show Count = " + currentAdShowCount);
        }
        return readyForAd;
    }

    System.Collections.IEnumerator CheckForGameover()
    {
        while (!gameoverMenu.activeInHierarchy)
            yield return new WaitForSeconds(0.25f);
            yield return new WaitForSeconds(0.25f);
            TryShowInterstatialAd();

    }

    void TryShowInterstatialAd()
    {

        Debug.Log("Showing Ad");
        if (interstatialCanPlay)
        {
            currentAdShowCount = 0;
            PlayerPrefs.SetInt("Current_AdShow_Count", currentAdShowCount);
            GoogleMobileAd.ShowInterstitialAd();
            Debug.Log("Shown Ad resetting counter");
            Debug.Log("Current Ad Show Count = " + currentAdShowCount);
        }
        
        PlayerPrefs.Save();
    }

}
