/*
 * Each time this is enabled, it loads a big native ad and starts timers: the ad shows at the
 * bottom after 2 seconds, Buton turns on after 3, and after 6 the ad closes and Load is hidden.
 */
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.AI;


public class ClickNext : MonoBehaviour
{
    public  GameObject Load;
    public GameObject Buton;

    void OnEnable()
    {

        CytarenSdk.Instance.LoadBigNativeNormal();
        // Invoke finds these methods by their name strings, so renaming one breaks its timer with
        // no compile error.
        Invoke("TimeSet",3);
        Invoke("ShowBanners", 2);
        Invoke("Btn_click", 6);
    }

    public void  Btn_click()
    {
        CytarenSdk.Instance.CloseBigNative();
        Load.SetActive(false);

        Debug.Log("=======Btn_click=======CloseFeed========Kelo512");
    }
    
    public void ShowBanners()
    {
        CytarenSdk.Instance.ShowBigNativeBottom();
    
        Debug.Log("===========ShowBanners========Kelo512");
    
        Debug.Log("===========ShowBanners========Kelo512");
    }
   

    public void TimeSet()
    {
           Buton.SetActive(true);
    }
}
