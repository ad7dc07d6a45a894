/*
 * Runs a repeating parachute offer with a cooldown kept in PlayerPrefs as a date string under
 * CollingDownTag. Once the saved time passes, Update shows the parachute for 20 seconds, unless
 * trucks Daf, Iveco and Volvo are all bought. It then hides the parachute and restarts the
 * cooldown. Clicking the parachute opens an ad panel. Yes plays a video whose callback adds 25000
 * money and shows the reward panel; both answers restart the cooldown. Start must run first so
 * CDSecends and the saved time are loaded.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ParachuteGoods : MonoBehaviour
{
    /// <summary>
    /// Unit for CollingDownTime; Start converts the two into seconds.
    /// </summary>
    public TimeType _timeType;
    //记录下次广告的时间 
    private DateTime nextWatchDateTime;
	public static ParachuteGoods instance;
	//单击降落伞广告 
	private DateTime DelayTimeToAD;
	//动画抵达地面 跳转到广告图片的时间
	[HideInInspector]
	public bool IsInPanel_delayTime;
	public GameObject Parachute;//降落伞

    //传递商品名称
    private string truck_GetName;
    //广告图片
    public GameObject Parachute_WatchAdsPanel;
    //奖励的图片
    public GameObject Parachute_WatchAdsPanel_Reward;
    //卡车图片
    public GameObject[] truck_img_Parachute_Panel;
    //奖励后的卡车图片
    public GameObject[] truck_img_Parachute_Panel_Rward;
    public TruckList trucklist;

    public string CollingDownTag = "FreeCD";
    public int CollingDownTime = 24;
    /// <summary>
    /// Holds 10 only until Start computes the real length.
    /// </summary>
    private int CDSecends = 10;
	public float daoshusanmiao=20f;
	/// <summary>
	/// Counted down in Update while the cooldown is over, and reset to daoshusanmiao by
	/// SetLastWatchTime.
	/// </summary>
	public float CurTime = 20f;


    // Use this for initialization
    void Start()
    {
		CurTime = daoshusanmiao;
		// The date is written and parsed with the current culture's format. With no saved key, the
		// current time is used, and FreeSuccess then overwrites it.
		nextWatchDateTime = DateTime.Parse (PlayerPrefs.GetString (CollingDownTag, DateTime.Now.ToString ()));

        switch (_timeType)
        {
            case TimeType.Type_Day:
                // For example, 24 with Type_Day gives 24 × 86400 = 2,073,600 seconds. Type_Second
                // falls to the default and uses the raw count.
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

		instance = this;
        // Runs after CDSecends is set: with no saved time, the first cooldown starts now; a saved
        // one is kept.
        if (!PlayerPrefs.HasKey(CollingDownTag))
            FreeSuccess();
    }

	// Update is called once per frame
	void Update () {
        // Nothing below runs until the saved time has passed.
        if (IsCoolingDownOver())
        {

            //倒计时 低于0时 不换
            if (CurTime >= 0) {
                CurTime = CurTime - Time.deltaTime;
            }

            // This flag makes Delay20Seconds run once per offer rather than every frame.
            if (!IsInPanel_delayTime) {
                Delay20Seconds();

                IsInPanel_delayTime = true;
            }

            // If Delay20Seconds returned early, DelayTimeToAD keeps its old value
            // (DateTime.MinValue at first). The check then passes at once and the cooldown simply
            // restarts.
            if (Delay20SecondsIsFinish()) {
				IsInPanel_delayTime = false;
				Parachute.SetActive (false);
				Debug.Log("chaping--------------------");
                FreeSuccess();
			}
		}
			
	}


	public void Delay20Seconds(){
        bool truckStatusDaf = Prefs.GetTruckBought("Daf");
        bool truckStatusIveco = Prefs.GetTruckBought("Iveco");
        bool truckStatusVolvo = Prefs.GetTruckBought("Volvo");
        // When all three trucks are bought, nothing is shown and no new deadline is set.
        if (truckStatusDaf && truckStatusIveco && truckStatusVolvo)
        {
            return;
        }
        else
        {
            Parachute.SetActive (true);
            Debug.Log ("animation  play");

            // The parachute stays offered for 20 seconds.
            DelayTimeToAD = DateTime.Now.AddSeconds (20);
        }
	}

	public bool Delay20SecondsIsFinish(){
		// Strictly later: an equal time counts as not finished.
		if (DateTime.Compare (DateTime.Now, DelayTimeToAD) > 0) {
			return true;
		} else {
			return false;
		}
	}


    /// 免费按钮事件 
    public void OnFreeBtnClick()
    {
		// Only reassigns instance; nothing else happens here.
		if (IsCoolingDownOver())
        {
            instance = this;
        }
    }

    /// <summary>
    /// 免费广告领取完成后调用
    /// </summary>
    public void FreeSuccess()
    {
        SetLastWatchTime();
    }

    /// <summary>
    /// 设置上次看广告时间
    /// </summary>
    public void SetLastWatchTime()
    {
        // Next allowed time is now plus CDSecends; Start reads this string back on the next
        // launch.
        nextWatchDateTime = DateTime.Now.AddSeconds(CDSecends);
        PlayerPrefs.SetString(CollingDownTag, nextWatchDateTime.ToString());
        Debug.Log("Parachute>>>>>>>NextwatchDataTime==================" + nextWatchDateTime);
		CurTime = daoshusanmiao;
    }

    /// <summary>
    /// 是否冷却时间已到
    /// </summary>
    /// <returns><c>true</c>, if cooling down over was ised, <c>false</c> otherwise.</returns>
    public bool IsCoolingDownOver()
    {
        // Strictly after, so the exact saved moment still counts as cooling down.
        if (DateTime.Compare(DateTime.Now, nextWatchDateTime) > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取冷却时间ui显示时间
    /// </summary>
    /// <returns>ui显示时间</returns>
    public string GetCoolingDownTime()
    {
        var ts = nextWatchDateTime - DateTime.Now;
        // Days count in the hours, so 1 day 2 hours shows "26:00:00". Parts turn negative once the
        // cooldown is over.
        return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
    }

	/// <summary>
	/// Clearing the flag lets the next offer start its 20 seconds again; the cooldown restarts as
	/// soon as the panel opens.
	/// </summary>
	public void ClickToParachute(){
		Parachute.SetActive (false);
		IsInPanel_delayTime = false;
		Parachute_WatchAdsPanel.SetActive (true);
        SetLastWatchTime();
        Debug.Log("truck_GetName=>>>>>>>>>>>" + truck_GetName);
    }

	/// <summary>
	/// The reward is given only inside the video callback.
	/// </summary>
	public void ClickYesButton(){
		// 增加 确认播放商业广告
		Debug.Log("查看商业广告获取金币");
		//播放广告
        CytarenSdk.PlayVideo(() => {
            // 获得奖励金币
            Prefs.Money += 25000f;

            // Closes the ad panel and restarts the cooldown a second time, before showing the
            // reward panel.
            ClickNoButton();
            Parachute_WatchAdsPanel_Reward.SetActive(true);
        });
	}

	/// <summary>
	/// Declining restarts the cooldown too, so it counts from this moment rather than from the
	/// parachute click.
	/// </summary>
	public void ClickNoButton(){
		Parachute_WatchAdsPanel.SetActive (false);
		SetLastWatchTime ();
	}

    public enum TimeType
    {
        Type_Second,
        Type_Minute,
        Type_Hour,
        Type_Day
    }
}
