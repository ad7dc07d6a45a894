/*
 * Button handlers that pass privacy-policy, quit and more-content clicks to CytarenSdk; the last
 * two also write a log line.
 */
using UnityEngine;
using UnityEngine.UI;

public class SHowYinsiBack : MonoBehaviour
{
    ///隐私政策
    public void Btn_yinsi()
    {
        CytarenSdk.Instance.ShowYinSiContents();//  显示隐私政策界面
    }

    ///退出游戏
    public void Btn_back()
    {
        CytarenSdk.Instance.OnQuitGame();//   显示退出对话框
        Debug.Log("退出游戏");
    }

    public void Btn_GDJC()
    {
        CytarenSdk.JumpLeisureSubject();
        Debug.Log("更多精彩");
    }
}
