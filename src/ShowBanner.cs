/*
 * Asks CytarenSdk for the top banner each time the object is enabled and on each button press.
 */
using UnityEngine;


//广告界面显示普通广告
public class ShowBanner : MonoBehaviour {


    void OnEnable()
    {
        CytarenSdk.Instance.ShowBannerTop();
    }

    public void btnBanner()
    {
        CytarenSdk.Instance.ShowBannerTop();
    }
}
