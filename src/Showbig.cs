/*
 * A button handler that asks CytarenSdk for the large top native ad; enabling the object does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Showbig : MonoBehaviour {


    void OnEnable()
    {
    }

    public void Btn_SHWO()
    {
        CytarenSdk.Instance.ShowBigNativeTop();
        Debug.Log("显示大banner");
    }
}
