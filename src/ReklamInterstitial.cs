/*
 * Loads an interstitial ad at Start. Show, reached through SendMessage, waits until the ad is
 * loaded, shows it and then requests the next one.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;

public class ReklamInterstitial : MonoBehaviour
{
    InterstitialAd reklamObjesi;
    
    void Start ()
    {
    reklamObjesi = new InterstitialAd("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
        AdRequest istek = new AdRequest.
        Builder().
        Build();
        reklamObjesi.LoadAd(istek);
    }
    
    void Show()
    {
        StartCoroutine(ReklamiGoster());
    }
    
    IEnumerator ReklamiGoster()
    {
        // Checks once per frame and has no timeout.
        while(!reklamObjesi.IsLoaded())
        {
            yield return null;
        }
    
         
        reklamObjesi.Show();
        // Requests the next ad right away so a later Show finds it ready.
        reklamObjesi.LoadAd(new AdRequest.Builder().Build());
    }
}
