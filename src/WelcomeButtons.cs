/*
 * Handles menu button clicks, picking the behavior from the Button string set on each instance.
 * Play shows the load screen and loads the Main scene asynchronously. EnterName saves the player
 * name, and the stats buttons swap the stats panel with the play and stats buttons. UI objects are
 * found by name or path at the moment of each click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class WelcomeButtons : MonoBehaviour
{
    Transform UIRoot;

    /// <summary>
    /// Must exactly match one of the case labels; with any other value a click does nothing.
    /// </summary>
    public string Button;
    public void OnClick()
    {

        switch (Button)
        {
            case "Play":
                GameObject.Find("UI").transform.Find("LoadScreen").gameObject.SetActive(true);
                
                StartCoroutine(loadAsync("Main"));
                break;
            case "EnterName":
                string txt = GameObject.Find("UI/EnterName/Bg/InputField/Text").GetComponent<Text>().text;
                // An empty field saves and shows Guest instead.
                if(txt == string.Empty)
                {
                    txt = "Guest";
                }
                Prefs.Player = txt;
                GameObject.Find("UI").transform.Find(UIReName.PlayerNamePath).GetComponent<Text>().text = txt;
                GameObject.Find("UI").transform.Find(UIReName.EnterNamePath).gameObject.SetActive(false);
                break;
            case "ShowStats":
                UIRoot = GameObject.Find("UI").transform;
                UIRoot.Find(UIReName.PlayerStatePath).gameObject.SetActive(true);
                UIRoot.Find(UIReName.PlayButtonPath).gameObject.SetActive(false);
                UIRoot.Find(UIReName.ShowStatsButtonPath).gameObject.SetActive(false);
                break;
            case "CloseState":
                UIRoot = GameObject.Find("UI").transform;
                UIRoot.Find(UIReName.PlayerStatePath).gameObject.SetActive(false);
                UIRoot.Find(UIReName.PlayButtonPath).gameObject.SetActive(true);
                UIRoot.Find(UIReName.ShowStatsButtonPath).gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Yielding a bool waits one frame, so the slider and text update every frame until loading is
    /// done.
    /// </summary>
    IEnumerator loadAsync(string levelName)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(levelName);
        while (!operation.isDone)
        {
            yield return operation.isDone;
            GameObject.Find("UI/LoadScreen/Panel/Slider").GetComponent<Slider>().value = operation.progress + 0.15f;


            // Shows progress plus 11, capped at 99; progress 0.5 shows 61%, and progress 0.9 would
            // give 101, shown as 99%.
            int prg = (int)(operation.progress * 100) + 11;
            if (prg >= 100)
            {
                prg = 99;
            }
            GameObject.Find("UI/LoadScreen/Panel/Slider/Fill Area/Fill/Text").GetComponent<Text>().text = prg + "% ";

        }

    }
}
