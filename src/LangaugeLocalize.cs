/*
 * At Start, replaces the text of this object's Text with the localized string for WY_key, using
 * the existing text as the fallback.
 */
using UnityEngine;
using UnityEngine.UI;

using WXB;
public class LangaugeLocalize : MonoBehaviour
{
  
    public string WY_key;
    
    void Awake()

    {

    }

    void Start()
    {

        string defaultStr = transform.GetComponent<Text>().text;
        string localStr = LocalizationText.GetLocalizeTextByKey(WY_key, defaultStr);
        transform.GetComponent<Text>().text = localStr;
    }
}
