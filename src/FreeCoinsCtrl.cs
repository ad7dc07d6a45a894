/*
 * Runs a saved cooldown for a free reward, plus a separate short delay. Start reads the next
 * allowed time from PlayerPrefs under CollingDownTag, using the current time when nothing is
 * stored. It also converts CollingDownTime into seconds according to _timeType. FreeSuccess saves
 * now plus those seconds, and IsCoolingDownOver and GetCoolingDownTime both read that same time.
 * Delay3Seconds sets a deadline that callers poll with Delay3SecondsIsFinish.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FreeCoinsCtrl : MonoBehaviour {
    //每日免費領取代金的倒數記時
    /// <summary>
    ///  倒數記時Tag,為了獲取下次領取時間
    /// </summary>
    public string CollingDownTag = "FreeCD";

    /// <summary>
    /// Counted in the unit chosen by _timeType; only Start turns it into seconds, so a later change
    /// has no effect until the next Start.
    /// </summary>
    public int CollingDownTime = 24;
    private int CDSecends = 10;
    public GameObject Panel_DelayTime;//接到3秒的延遲時間
    public float daoshisanmiao=3;
    private float curTime=3;
    public Text _timeLeft;

    public bool IsInPanel_DelayTime = false;

    public TimeType _timeType;

    public enum TimeType
    {
        Type_Second,
        Type_Minute,
        Type_Hour,
        Type_Day,
    }

    private DateTime nextWatchDateTime;
    private DateTime DelayTimeToAD;//獲得下次調用接口時間為3秒後

    public static FreeCoinsCtrl instance;
    void Start () {
        curTime = daoshisanmiao;//3秒的延遲記時
        // The time is saved with ToString and read back with Parse, both in the current culture,
        // so both must use the same culture format.
        nextWatchDateTime = DateTime.Parse(PlayerPrefs.GetString(CollingDownTag, DateTime.Now.ToString()));
        switch (_timeType)
        {
            case TimeType.Type_Day:
                // Example: 1 with Type_Day gives 1 * 86400 = 86400 seconds.
                CDSecends = CollingDownTime * 60 * 60 * 24;
                break;
            case TimeType.Type_Hour:
                CDSecends = CollingDownTime * 60 * 60;
                break;
            case TimeType.Type_Minute:
                CDSecends = CollingDownTime * 60;
                break;
            default:
                CDSecends = CollingDownTime;
                break;
        }

        instance = this;//为了VIdeoAd回调调用
    }

    public void OnFreeBtnClick()
    {
        if (IsCoolingDownOver())
        {
            instance = this;//为了VIdeoAd回调调用
        }   
    }
    public void FreeSuccess()
    {
        SetLastWatchTime();
    }

    public void Delay3Seconds()
    {
        Panel_DelayTime.SetActive(true);
        // This deadline is a literal 3 seconds and does not use daoshisanmiao.
        DelayTimeToAD = DateTime.Now.AddSeconds(3);
    }
    public bool Delay3SecondsIsFinish()
    {
        if (DateTime.Compare(DateTime.Now, DelayTimeToAD) > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 设置下次倒数结束时间
    /// </summary>
    public void SetLastWatchTime()
    {
        // With 24 and Type_Hour, CDSecends is 86400, so the next allowed time is one day from now.
        nextWatchDateTime = DateTime.Now.AddSeconds(CDSecends);
        PlayerPrefs.SetString(CollingDownTag, nextWatchDateTime.ToString());
        Debug.Log("DelayToShowInterstitial_Panel________________NEXT_time" + nextWatchDateTime);
        curTime = daoshisanmiao;
    }
    /// <summary>
    /// 倒数是否结束
    /// </summary>
    public bool IsCoolingDownOver()
    {
        // The check is strictly later, so at exactly the stored moment the cooldown still counts
        // as running.
        if (DateTime.Compare(DateTime.Now, nextWatchDateTime) > 0)
        {
            return true;
        }
        return false;
    }
    public string GetCoolingDownTime()
    {
        // Example: 25 h 3 min 4 s left gives "25:03:04".
        TimeSpan leftTime = nextWatchDateTime - DateTime.Now;
        // Whole days count in the hours; after expiry the values go negative.
        return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)leftTime.TotalHours, leftTime.Minutes, leftTime.Seconds);
    }
}
