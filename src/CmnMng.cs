/*
 * Starts shared services on Awake: it seeds sound and video preference keys, creates a random
 * per-install ID on first run, sends one startup view to Google Analytics, sets the ADGUnitySDK
 * banner and interstitial options and initializes Unity Ads. Ads load only in InitAd, which this
 * class never calls itself; DataMng.AdChecker sends it by SendMessage once Area and the remote ad
 * settings are known, so both components must share a GameObject. DataMng fills the static ad
 * counters and ratios. OnApplicationQuit deletes cached screenshots, shuts down ADGUnitySDK and
 * detaches the Chartboost handlers.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using ChartboostSDK;

using System;
using System.IO;
using UnityEngine.UI;


public class CmnMng : MonoBehaviour {

    public static Vector3 tapPoint;
    public static Collider2D collider2d;

    public static bool clickFlag, processFlag;


	/*================================
	 * Analytics
	 *===============================*/
	public GameObject GoogleAnalyticsManager;
	public CGoogleAnalytics ga;


    private void Awake()
    {
        // Reset on every launch; only a successful parse in DataMng.AdChecker can turn it on
        // before InitAd reads it.
        AdMob = false;

        // The ID key exists only after makeUUIDmock has run, so this branch marks the first
        // launch; either way Analytics runs once.
        if ( !PlayerPrefs.HasKey("setUUIDmock") )
        {
            makeUUIDmock();
        }else {
            Analytics();
        }

        // Defaults are written only for missing keys, so settings saved on an earlier run are
        // kept.
        if (!PlayerPrefs.HasKey("setBgmFlag"))
        {
            PlayerPrefs.SetInt("setBgmFlag", 0);
        }
        if (!PlayerPrefs.HasKey("setSoundFlag"))
        {
            PlayerPrefs.SetInt("setSoundFlag", 0);
        }
        if (!PlayerPrefs.HasKey("setVideoFlag"))
        {
            PlayerPrefs.SetInt("setVideoFlag", 1);
        }
        if (!PlayerPrefs.HasKey("setVideoWait"))
        {
            PlayerPrefs.SetInt("setVideoWait", 0);
        }
        RankingMng.Auth();

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Everyplay.ReadyForRecording += OnReadyForRecording;
        }
        AdSetting();
        
    }

    public void OnReadyForRecording(bool enabled)
    {
        if (enabled)
        {
            Debug.Log("OnReadyForRecording!" );
        }else
        {
            Debug.Log("NotReadyForRecording!");
        }
    }

    /// <summary>
    /// Builds a 13-character ID: five letters from the 26-entry array, where Range(0, 26) never
    /// returns 26, then an eight-digit number, since Range(10000000, 100000000) yields 10000000 to
    /// 99999999; for example "qazwx" + "12345678". Save writes it to disk at once.
    /// </summary>
    private void makeUUIDmock()
    {
        string setUUIDmock;

        string[] ArrayAlphabet = 
        {
             "q","w","e","r","t","y","u","i","o","p",
             "a","s","d","f","g","h","j","k","l",
             "z","x","c","v","b","n","m"
        };

        string tmpAlphabet1 = ArrayAlphabet[UnityEngine.Random.Range(0, 26)];
        string tmpAlphabet2 = ArrayAlphabet[UnityEngine.Random.Range(0, 26)];
        string tmpAlphabet3 = ArrayAlphabet[UnityEngine.Random.Range(0, 26)];
        string tmpAlphabet4 = ArrayAlphabet[UnityEngine.Random.Range(0, 26)];
        string tmpAlphabet5 = ArrayAlphabet[UnityEngine.Random.Range(0, 26)];

        int tmpNumber = UnityEngine.Random.Range(10000000, 100000000);
        setUUIDmock = tmpAlphabet1 + tmpAlphabet2 + tmpAlphabet3 + tmpAlphabet4 + tmpAlphabet5 + tmpNumber;
        PlayerPrefs.SetString("setUUIDmock", setUUIDmock);
        PlayerPrefs.Save();
        Analytics();
    }//FnmakeUUID

	/// <summary>
	/// Name and version go into the CGoogleAnalytics on GoogleAnalyticsManager, while tracking goes
	/// through ga, so both references must be set. One startup view is sent between
	/// TrackSession(true) and TrackSession(false); platforms other than iOS and Android, the editor
	/// included, get the PC label.
	/// </summary>
	private void Analytics(){
        GoogleAnalyticsManager.GetComponent<CGoogleAnalytics>().appversion = DataMng.AppVer;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            GoogleAnalyticsManager.GetComponent<CGoogleAnalytics>().appname = "エモタグ_iOS_" + DataMng.AppVer;
           
        }else if (Application.platform == RuntimePlatform.Android)
        {
            GoogleAnalyticsManager.GetComponent<CGoogleAnalytics>().appname = "エモタグ_And_" + DataMng.AppVer;
           
        }else{
            GoogleAnalyticsManager.GetComponent<CGoogleAnalytics>().appname = "エモタグ_PC_" + DataMng.AppVer;
        }

        ga.analytics.TrackSession(true);

        // iOS
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ga.analytics.TrackAppview("エモタグ_iOS_" + DataMng.AppVer + " | StartUp");
        // And
        } else if (Application.platform == RuntimePlatform.Android)
        {
            ga.analytics.TrackAppview("エモタグ_And_" + DataMng.AppVer + " | StartUp");
        // PC
        } else{
            ga.analytics.TrackAppview("エモタグ_PC_" + DataMng.AppVer + " | StartUp");
        }

        ga.analytics.TrackSession(false);
    }

    /*======================================
    * AD
    *=====================================*/
    public static bool AdMob;

    /// <summary>
    /// Set by DataMng.AdChecker, either from the server or from its fallbacks 10, 50, 50 and 2.
    /// </summary>
    public static int VideoWaitCnt;
    public static int UnityAdsRatio;
    public static int ChartboostRatio;
    public static int InstWaitCnt;

    public static bool BanaShow;
    public static bool InstShow;
    public static int InstCnt;

    public void AdSetting()
    {
        Adgen();
        UnityAds();
    }

    public GameObject ChartboostObj;
    public AdMobManager adMobManager;

    /// <summary>
    /// Nothing loads when setNoAdsFlag is nonzero. A banner is requested only when Area is exactly
    /// "JP", through AdMob or ADGUnitySDK_BN depending on the AdMob flag. The ADGUnitySDK
    /// interstitial and Chartboost are prepared in both cases, so with AdMob on, three interstitial
    /// sources are loaded.
    /// </summary>
    private void InitAd()
    {
        if (PlayerPrefs.GetInt("setNoAdsFlag") == 0)
        {
            // Ad Admob
            if(AdMob)
            {
                if(DataMng.Area == "JP"){
                    adMobManager.RequestBanner();
                }
                adMobManager.RequestInterstitial();
            }else{ // AdMob以外
                // 広告ネット・バナー
                if(DataMng.Area == "JP")
                {
                    ADGUnitySDK_BN.initADG();
                }
            }

            // 広告ネット・インタースティシャル
            ADGUnitySDK_IS.initInterADG();
            //広告のロード開始
            ADGUnitySDK_IS.loadInterADG();

            //Chart Boost
            ChartBoost();
        }
    }

    /// <summary>
    /// iPads, checked first, use half the screen width; other screens at least 1080 wide use 414;
    /// screens wider than 320 use half; narrower ones leave width 0 and so scale 0. Screen.width /
    /// 2 is integer division: a 750-wide screen gives 375, magnification 375 / 320 = 1.171875 and
    /// an iOS banner height of (int)(50 * 1.171875) = 58.
    /// </summary>
    private void Adgen()
    {
        float width = 0;
        float height = 0;
        if ( SystemInfo.deviceModel.Contains("iPad"))
        {
            width = Screen.width/2;
            height = Screen.height/2;
        }
        else if (Screen.width >= 1080)
        {
            width = 414;
            height = 736;
        }
        else if (Screen.width > 320)
        {
            width = Screen.width / 2;
            height = Screen.height / 2;
        }

        BanaShow = false;
        InstShow = false;
        InstCnt = 0;

        float magnification = width / 320; // 倍率

        //バナー広告
        //AndroidのロケーションID
        ADGUnitySDK_BN.AndroidLocationID = "YOUR_ADG_ANDROID_BANNER_LOCATION_ID";

        //iOSのロケーションID
        ADGUnitySDK_BN.IOSLocationID = "YOUR_ADG_IOS_BANNER_LOCATION_ID";

        // Android広告サイズ
        if (Application.platform == RuntimePlatform.Android)
        {
            // Android keeps scale 1.0 and ignores the computed width.
            ADGUnitySDK_BN.AdType = "SP";
            ADGUnitySDK_BN.Scale = 1.0;
        }else if (Application.platform == RuntimePlatform.IPhonePlayer)
        // iOS広告サイズ
        {
            ADGUnitySDK_BN.AdType = "FREE";
            ADGUnitySDK_BN.Scale = magnification;
            ADGUnitySDK_BN.Width = (int)width;
            ADGUnitySDK_BN.Height = (int)(50 * magnification);
        }

        //iOSで座標の垂直・平行配置を使うかどうか
        ADGUnitySDK_BN.IsIOSEasyPosition = true;

        ADGUnitySDK_BN.Horizontal = "CENTER";

        ADGUnitySDK_BN.Vertical = "BOTTOM";

        // インタースティシャル
        //AndroidインタースティシャルのロケーションID
        ADGUnitySDK_IS.AndroidInterLocationID = "YOUR_ADG_ANDROID_INTERSTITIAL_LOCATION_ID";

        //iOSインタースティシャルのロケーションID
        ADGUnitySDK_IS.IOSInterLocationID = "YOUR_ADG_IOS_INTERSTITIAL_LOCATION_ID";

        //バックグラウンド透過色の設定/0:黒色/1:透過色
        ADGUnitySDK_IS.BackgroundType = 0;

        //クローズボタンの表示設定/0:表示/1:非表示
        ADGUnitySDK_IS.CloseButtonType = 1;

        //再生後何秒後にクローズボタンを押せるようにするか  
        ADGUnitySDK_IS.Span = 100;

        ADGUnitySDK_IS.IsPercentage = true;

        ADGUnitySDK_IS.IsPreventAccidentClick = false;

    }

    /// <summary>
    /// Runs only where Advertisement.isSupported is true. Platforms other than iOS and Android
    /// reuse the Android game ID, and the false argument keeps test mode off.
    /// </summary>
    private void UnityAds()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.allowPrecache = true;
            // Android
            if (Application.platform == RuntimePlatform.Android)
            {
                Advertisement.Initialize("YOUR_UNITY_ADS_ANDROID_GAME_ID", false);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            // iOS
            {
                Advertisement.Initialize("YOUR_UNITY_ADS_IOS_GAME_ID", false);
            }else
            {
                Advertisement.Initialize("YOUR_UNITY_ADS_ANDROID_GAME_ID", false);
            }
        }else {
            Debug.Log("Platform not supported");
        }
    }

    /// <summary>
    /// Caches one rewarded location and two interstitial locations, then subscribes the five
    /// handlers that OnApplicationQuit removes. Removing a handler that was never added does
    /// nothing, so quitting with ads disabled causes no error.
    /// </summary>
    private void ChartBoost() {
        Chartboost.cacheRewardedVideo(CBLocation.locationFromName("RewardVideo"));
        Chartboost.cacheInterstitial(CBLocation.locationFromName("Image"));
        Chartboost.cacheInterstitial(CBLocation.locationFromName("Video"));

        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
        Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
        Chartboost.didCacheInterstitial += didCacheInterstitial;
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
    }

    private void didCacheRewardedVideo(CBLocation location)
    {
        Debug.Log("CB didCacheRewardedVideo. location: " + location);
    }

    private void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
    {
        Debug.Log("CB didFailToLoadRewardedVideo. location: " + location + "  error" + error);
    }

    /// <summary>
    /// GameObject.Find returns null when no active object is named CoinBtn1, so the video must
    /// complete while that button and its RsltMenu are active, or this call throws.
    /// </summary>
    private void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        Debug.Log("CB didCompleteRewardedVideo. location: " + location + "  reward: " + reward);
        GameObject.Find("CoinBtn1").GetComponent<RsltMenu>().GetReward();
    }

    private void didCacheInterstitial(CBLocation location)
    {
        Debug.Log("CB didCacheInterstitial. location: " + location);
    }

    private void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
        Debug.Log("CB didFailToLoadInterstitial. location: " + location + "  error" + error);
    }

    /// <summary>
    /// File.Delete does not throw for a missing file, so screenshots that were never taken cause no
    /// error.
    /// </summary>
    void OnApplicationQuit() {

        string previewFile = Application.temporaryCachePath + "/screenshotS.png";
        File.Delete(previewFile);

        string previewFile2 = Application.temporaryCachePath + "/screenshotR.png";
        File.Delete(previewFile2);

        string previewFile3 = Application.temporaryCachePath + "/screenshotC.png";
        File.Delete(previewFile3);

        string previewFile4 = Application.temporaryCachePath + "/screenshotG.png";
        File.Delete(previewFile4);

        ADGUnitySDK_BN.finishADG();

        //インタースティシャルの終了処理（必ずゲーム終了時に呼び出してください）
        ADGUnitySDK_IS.finishADG();

        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
        Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
        Chartboost.didCacheInterstitial -= didCacheInterstitial;
        Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
    }
}
