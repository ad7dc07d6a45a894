/*
 * On enable, turns Load on only when the ad SDK's current type is OPPO; otherwise Load keeps its
 * present state.
 */
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.AI;


public class IFTEXT : MonoBehaviour
{
    public GameObject Load;
    void OnEnable()
    {


        if (CytarenSdk.Instance.CurrentSdkType == AdSdkType.OPPO)
        {
            Load.SetActive(true);
        }
    }
}
