// Stand-in for the Cytaren ad SDK: no ad service is rebuilt, each call logs what would show.
using UnityEngine;

public enum AdSdkType
{
    OPPO,
    VIVO
}

public class CytarenSdk
{
    public static CytarenSdk Instance = new CytarenSdk();
    public AdSdkType CurrentSdkType = AdSdkType.OPPO;

    public void LoadBigNativeNormal()
    {
        Debug.Log("[Ad] big native ad would load");
    }

    public void CloseBigNative()
    {
        Debug.Log("[Ad] big native ad would close");
    }

    public void ShowBigNativeBottom()
    {
        Debug.Log("[Ad] big native ad would show at the bottom");
    }

    public void ShowBigNativeTop()
    {
        Debug.Log("[Ad] big native ad would show at the top");
    }

    public void ShowBannerTop()
    {
        Debug.Log("[Ad] banner would show at the top");
    }

    public void CloseBanner()
    {
        Debug.Log("[Ad] banner would close");
    }

    public void ShowInterstitial()
    {
        Debug.Log("[Ad] interstitial ad would show");
    }

    public void ShowYinSiContents()
    {
        Debug.Log("[Ad] privacy policy would show");
    }

    public void OnQuitGame()
    {
        Debug.Log("[Ad] quit dialog would show");
    }

    public static void JumpLeisureSubject()
    {
        Debug.Log("[Ad] more-games page would show");
    }

    // The video counts as watched to the end, so the reward callback runs at once.
    public static void PlayVideo(System.Action onWatched)
    {
        Debug.Log("[Ad] rewarded video would play");
        onWatched();
    }
}
