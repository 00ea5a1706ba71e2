using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public delegate void OnPurcasePackageSuccess(string skuId);

//平台处理
public class Platform : MonoBehaviour
{
    public static string[] coinSkus = new string[]
    {
        "coin_199",
        "coin_499",
        "coin_999",
        "coin_1999",
        "coin_4999",
        "coin_9999",

        "gold_199",
        "gold_499",
        "gold_999",
        "gold_1999",
        "gold_4999",
        "gold_9999"
    };

    public static int[] coinCount = new int[] 
    {
        5000,
        13000,
        30000,
        65000,
        170000,
        350000,
        
        5000,
        13000,
        30000,
        65000,
        170000,
        350000
    };


    public static bool[] adsFree = new bool[]
    {
        false,
        true,
        true,
        true,
        true,
        true,
        
        false,
        true,
        true,
        true,
        true,
        true
    };

    private const long XDAY = 86400L;             //一天

    private OnPurcasePackageSuccess onPurcasePackageSuccess;

    private static Platform _instance;                  //静态引用

    public static AndroidJavaClass jc;
    public static AndroidJavaObject currentActivity;

    public static int VideoAdsType = -1;

    //购买相关接口
    public void RegisterOnPurchaseListener(OnPurcasePackageSuccess listener)
    {
        onPurcasePackageSuccess += listener;
    }

    public void UnRegisterOnPurchaseListener(OnPurcasePackageSuccess listener)
    {
        onPurcasePackageSuccess -= listener;
    }

    //购买完成回调，插件样例原生代码
    public  void OnPurchaseSuccess(string  skuId)
    {
        Debug.Log("on purchase success: " + skuId);
        if (skuId == null)
        {
            return;
        }

        if (onPurcasePackageSuccess != null)
        {
            onPurcasePackageSuccess(skuId);
        }

        for (int i = 0; i < coinSkus.Length; i++)
        {
            if (skuId.Equals(coinSkus[i]))
            {
                if (adsFree[i])
                {
                    SetAdsFree();
                }
                break;
            }
        }

    }

    //获取单例模式接口
    public static Platform Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(Platform)) as Platform;

                if (_instance == null)
                {
                    GameObject autoAdd = new GameObject("Platform");//创建游戏物体（本脚本唯一实例）
                    _instance = autoAdd.AddComponent<Platform>();//并赋值为本脚本（绑定）

                    DontDestroyOnLoad(_instance.gameObject);//挂上DontDestroyOnLoad参数，让本脚本不会被销毁（伴随整个游戏的始终）
                }
            }

            return _instance;
        }
    }

    //构造函数
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);//挂上DontDestroyOnLoad参数，让本脚本不会被销毁（伴随整个游戏的始终）
        }
        else if (_instance != this)//如果已有单例实例，就自毁了（单例）
        {
            Debug.LogWarning("There is already an instance created (" + _instance.name + "). Destroying new one.");
            Destroy(gameObject);
            return;
        }

        Init();

        InitDailyBonus();
    }

    public void Test()
    {
        Debug.Log("platform shit!");
    }

    //初始化
    private void Init()
    {
        Debug.Log("**************Platform Unity Init:" + Debug.isDebugBuild + "");
        if (Debug.isDebugBuild == true)
        {
            currentActivity = null;
        }
        else
        {
#if UNITY_IPHONE && (!UNITY_EDITOR)
            Debug.Log("**************Platform Unity InitX:");
#elif UNITY_ANDROID && (!UNITY_EDITOR)
            Debug.Log("**************Platform Unity InitX:" + currentActivity);
#endif
        }
    }

    public void CreateBilling()
    {
        Debug.Log("Platform creteBilling");
        if (currentActivity != null)
        {
            currentActivity.Call("internalCreateBilling", string.Join("#", coinSkus));
        }
    }

    public static void Billing(string skuid)
    {
        Debug.Log("Platform Billing >_< id:[" + skuid + "]");
        if (currentActivity != null)
        {
            currentActivity.Call("internalBilling", skuid);
        }
    }

    //Banner
    public static void ShowAdsBanner()
    {
        if (currentActivity != null)
        {
            currentActivity.Call("internalShowAdsBanner");
        }
    }

    public static void HideAdsBanner()
    {
        if (currentActivity != null)
        {
            currentActivity.Call("internalHideAdsBanner");
        }
    }

    //插页
    public static void ShowAdsInterstitial()
    {
        Debug.Log("Platform ShowInterstitial >_<");
        if (currentActivity != null)
        {
            currentActivity.Call("internalShowAdsInterstitial");
        }
        FlurryManager.Instance.Log(FlurryManager.VIEWS, "Ads_show", "Ads_show_interstitial");
    }

    public static void InterstitialClosedCallBack(string s)
    {
        FlurryManager.Instance.Log(FlurryManager.VIEWS, "Ads_show_success", "Ads_show_success_interstitial");
    }

    //视频
    public static void ShowVideoAds()
    {
        Debug.Log("Platform ShowVideoAds >_<");
        if (currentActivity != null)
        {
            currentActivity.Call("internalShowVideoAds");
        }
        FlurryManager.Instance.Log(FlurryManager.VIEWS, "Ads_show", "Ads_show_awardvideo");
    }

    public static bool IsVideoAdsReady()
    {
        Debug.Log("Platform IsVideoAdsReady >_<");
        return true;
    }

    //视频准备回调
    public void VideoAdsReadyCallBack(string adsType)
    {
        Debug.Log("Platform VideoAdsReadyCallBack "+adsType);
    }

    //视频关闭回调
    public void VideoAdsClosedCallBack(string adsType)
    {
        Debug.Log("video ads callback : " + adsType + "  " + VideoAdsType);

        if (VideoAdsType == 0)
        {
            MonoSingleton<GameManager>.Instance.uiManager.Revive();            
        }
        else if (VideoAdsType == 1)
        {
            MonoSingleton<GameManager>.Instance.uiManager.dailyRoot.Video();                        
        }
        else if (VideoAdsType == 2)
        {
            MonoSingleton<GameManager>.Instance.uiManager.storeRoot.Reward();                        
        }
        VideoAdsType = -1;
        FlurryManager.Instance.Log(FlurryManager.VIEWS, "Ads_show_success", "Ads_show_success_awardvideo");
    }

    //广告已经移除？
    public static bool IsAdsFree()
    {
        Debug.Log("Platform IsAdsFree >_<" + currentActivity);
        if (currentActivity != null)
        {
            return currentActivity.Call<bool>("internalIsAdsFree");
        }
        return false;
    }

    //移除广告
    public static void SetAdsFree()
    {
        Debug.Log("Platform SetAdsFree >_<" + currentActivity);
        if (currentActivity != null)
        {
            currentActivity.Call("setAdsFree", true);
        }
    }


    public static long GetTimeLeft()
    {
        if (currentActivity != null)
        {
            return currentActivity.Call<long>("internalGetTimeLeft");
        }
        return -1;
    }

    public static void HideFakeLoading()
    {
        Debug.Log("Platform HideFaceLoading >_<" + currentActivity);
        if (currentActivity != null)
        {
            currentActivity.Call("internalHideFakeLoading");
        }
    }

    //获取服务器时间
    public static long GetServerTime()
    {
        Debug.Log("Platform GetServerTime >_<");

        DateTime time = System.DateTime.Now;
        time = time.ToUniversalTime();

        return time.Ticks / TimeSpan.TicksPerSecond;
    }

    public static void Rating()
    {
        Debug.Log("Platform Rating >_<");
        MakeSureInstance();

        if (currentActivity != null)
        {
            currentActivity.Call("internalRating");
        }
    }

    private static void MakeSureInstance()
    {
        if (_instance != null)
        {
            return;
        }

        Instance.Test();
    }

    //检查网络是否打开
    public static bool CheckNetworkAccess()
    {
        Debug.Log("platform CheckNetworkAccess");
        if (currentActivity != null)
        {
            return currentActivity.Call<bool>("CheckNetworkAccess");
        }
        return true;
    }

    //flurry事件
    public static void FlurryLogEvent(string eventName)
    {
        if (currentActivity != null)
        {
            currentActivity.Call("flurryLogEvent", eventName);
        }
    }

    public static void FlurryLogEventMap(string title, string name, string value)
    {
        if (currentActivity != null)
        {
            currentActivity.Call("flurryLogEventMap", title, name, value);
        }
    }


    private static  int bonusCount = 0;
    private static string bonusTime = "0";

    private static void InitDailyBonus()
    {        
        bonusCount = PlayerPrefs.GetInt("BonusCount", -1);
        bonusTime = PlayerPrefs.GetString("BonusTime", "0");
    }

    public static int GetBonusAlreadyGot()
    {
        return bonusCount;
    }

    public static int GetBonusCount()
    {

        long currentTime = GetServerTime();

        if (currentTime <= 0)
        {
            return -1;
        }

        long recordTime = 0;
        if (long.TryParse(bonusTime, out recordTime) == false)
        {
            recordTime = currentTime;
        }

        long todayDay = currentTime / XDAY;
        long lastDay = recordTime / XDAY;
        long diffDay = todayDay - lastDay;

        if (bonusCount == -1)
        {
            return 0;
        }
        else if (diffDay >= 1)
        {
            return bonusCount + 1;
        }
        else
        {
            return -1;
        }

    }

    public static void SetBonusCount()
    {
        long currentTime = GetServerTime();


        if (currentTime <= 0)
        {            
            return;
        }

        long recordTime = 0;
        if (long.TryParse(bonusTime, out recordTime) == false)
        {
            recordTime = currentTime;
        }

        long todayDay = currentTime / XDAY;
        long lastDay = recordTime / XDAY;
        long diffDay = todayDay - lastDay;

        Debug.Log("days: " + recordTime +  "  " + currentTime + "  " + diffDay);

        if (bonusCount == -1)
        {
            bonusCount = 0;
            bonusTime = "" + currentTime;
            PlayerPrefs.SetInt("BonusCount", bonusCount);
            PlayerPrefs.SetString("BonusTime", bonusTime);
        }
        else if (diffDay > 0)
        {
            bonusCount++;
            bonusTime = ""+currentTime;
            PlayerPrefs.SetInt("BonusCount", bonusCount);
            PlayerPrefs.SetString("BonusTime", bonusTime);
        }

    }


    public static string GetPhoneModel()
    {
        if (currentActivity != null)
        {
            return currentActivity.Call<string>("getModel");
        }
        return string.Empty;
    }

    public static void ShareImage(string imagePath, string text, int extraData)
    {
        if (currentActivity != null)
        {
            currentActivity.Call("shareImage", imagePath, text, extraData);
        }
    }

    public static void ToastLong(string toastString)
    {
        if (currentActivity != null)
        {
            currentActivity.Call("showToastLong", toastString);
        }
    }

    public static void ToastShort(string toastString)
    {
        if (currentActivity != null)
        {
            currentActivity.Call("showToastShort", toastString);
        }
    }

    public IEnumerator TakeScreenshot(System.Action onStart, System.Action<string> onFinish)        
    {        
        if (onStart != null)
        {
            onStart();
        }

        yield return new WaitForEndOfFrame();
        ToastLong("Wait a moment, we are taking a photo..");

        int width = Screen.width;
        int height = Screen.height;
        
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        byte[] screenshot = tex.EncodeToPNG();
        Destroy(tex);
        string imagePath = Application.persistentDataPath + "/" + DateTime.Now.ToFileTime().ToString() + ".png";

        File.WriteAllBytes(imagePath, screenshot);

        if (onFinish != null)
        {            
            onFinish(imagePath);
        }
    }

    public static long GetPhoneMemory()
    {
        Debug.Log("Platform GetPhoneMemory >_<");
        if (currentActivity != null)
        {
            return currentActivity.Call<long>("getPhoneMemory");
        }
        return 400;
    }

    public static int GetAPILevel()
    {
        Debug.Log("Platform GetAPILevel >_<");
        if (currentActivity != null)
        {
            return currentActivity.Call<int>("getAPILevel");
        }
        return 20;
    }

    public static void SetNotificationStatus(bool isNotificationOn)
    {
        Debug.Log("Platform SetNotification >_<" + currentActivity);
        if (currentActivity != null)
        {
            currentActivity.Call("setNotificationStatus", isNotificationOn);
        }
    }
    
    public static bool IsNotificationOn()
    {
        Debug.Log("Platform IsNotificationOn >_<" + currentActivity);
        if (currentActivity != null)
        {
            return currentActivity.Call<bool>("isNotificationOn");
        }
        else
        {
            return true;
        }
    }

    public static void SetNotificationAlarm()
    {
        Debug.Log("Platform SetNotificationAlarm >_<" + currentActivity);
        if (currentActivity != null)
        {
            currentActivity.Call("setNotificationAlarm");
        }
    }

    public void OnApplicationQuit()
    {
        Destroy(this.gameObject);

        _instance = null;
    }


    public static void Vibrate(long vibrate_time)
    {
        if (currentActivity != null)
        {            
            currentActivity.Call("vibrate", vibrate_time);
        }
    }

    public static int InternalGetBonusCount()
    {
        return GetBonusCount();
    }

    public static int InternalGetBonusAlreadyGet()
    {
        return GetBonusAlreadyGot();
    }

    public static void InternalSetBonusCont()
    {
        SetBonusCount();
    }



    public static int GetDay()
    {
        DateTime time = System.DateTime.Now;
        time = time.ToUniversalTime();

        return (int)((time.Ticks - 621355968000000000) / TimeSpan.TicksPerSecond / 3600 / 24);
    }

    public static bool isVersionA()
    {        
        int result = 1;
        if (currentActivity != null)
        {
            result = currentActivity.Call<int>("GetABtest");
        }

        return result == 0;        
    }

    public static int TempTrailNum = -1;

}
