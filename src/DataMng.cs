/*
 * Seeds saved data, then finds the player's area and the remote ad settings before ads start.
 * Awake writes a default for each missing PlayerPrefs key and starts DataInit. DataInit loads the
 * coin count and current face, waits for CountryCode and lays out the screen through UiCtr. It
 * then waits for AdChecker, which ends by sending InitAd, and finally raises ttrlFlag or initFlag.
 * Both requests share one polling timeout and fall back to the device clock or fixed values on
 * failure. Results land in static fields here and in CmnMng.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DataMng : MonoBehaviour {

    /*==========================
    * 汎用データ
    *========================*/

    /*================================
    * PrivateData
    *===============================*/
    public static string AppVer = "1.0.0";
    static public string Area;
    static public bool initFlag, ttrlFlag;
    //Data
    static public bool firstCoin;
    static public int CoinCnt;
    static public int ChrNo;

    static public int freeCoinWait;

    void Awake() {
        if (!PlayerPrefs.HasKey("recBestScr"))//ハイスコア
        {
            PlayerPrefs.SetInt("recBestScr", 0);
        }
        if (!PlayerPrefs.HasKey("recCoinCnt"))//Coin枚数
        {
            PlayerPrefs.SetInt("recCoinCnt", 0);
        }

        if (!PlayerPrefs.HasKey("recLastPresent"))//最終プレゼント受取日
        {
            // Stored through DateTime.ToString, so the format follows the current culture and
            // reading it back needs the same culture.
            System.DateTime yesterday = System.DateTime.Today.AddDays(-1.0);
            PlayerPrefs.SetString("recLastPresent", yesterday.ToString());
        }

        if (!PlayerPrefs.HasKey("setNowChr"))//現在の顔
        {
            PlayerPrefs.SetInt("setNowChr", 0);
            // setClctChr0 = 1: 未獲得_新まい 
            // setClctChr0 = 2: 未獲得_新まい確定演出 
            // setClctChr0 = 3: 獲得済み 
            // 上記以外かつ1: 未獲得
        }
        // Face 0 starts at 1 and faces 1 to 99 start at 0, so 100 collection keys exist after
        // Awake.
        if (!PlayerPrefs.HasKey("setClctChr0"))// 最初のスクランブル.
        {
            PlayerPrefs.SetInt("setClctChr0", 1);
        }
        for (int i = 1; i < 100; i++)
        {
            if (!PlayerPrefs.HasKey("setClctChr" + i))// 全部ソコらへん
            {
                PlayerPrefs.SetInt("setClctChr" + i, 0);
            }
        }

        if (!PlayerPrefs.HasKey("setNoAdsFlag"))//AD非表示
        {
            PlayerPrefs.SetInt("setNoAdsFlag", 0);
        }

        if (!PlayerPrefs.HasKey("setTutorialFlag"))//チュートリアル
        {
            PlayerPrefs.SetInt("setTutorialFlag", 0);
        }

        // firstCoin is true only when the key already exists and is nonzero.
        if (!PlayerPrefs.HasKey("setFirstFlag"))
        {
            PlayerPrefs.SetInt("setFirstFlag", 0);
            firstCoin = false;
        }else if (PlayerPrefs.GetInt("setFirstFlag") == 0 )
        {
            firstCoin = false;
        }
         else
        {
            firstCoin = true;
        }

        if (!PlayerPrefs.HasKey("recNotifyCnt"))//ミッションカウント用
        {
            PlayerPrefs.SetInt("recNotifyCnt", 0);
        }

        StartCoroutine("DataInit");

    }

    /// <summary>
    /// initFlag stays false until the end. CountryCode must finish before UiCtr and AdChecker run,
    /// since both the layout and InitAd's banner choice read Area.
    /// </summary>
    IEnumerator DataInit()
    {
        initFlag = false;

        CoinCnt  = PlayerPrefs.GetInt("recCoinCnt");
        ChrNo    = PlayerPrefs.GetInt("setNowChr");

        // Area
        yield return StartCoroutine(CountryCode());
        // SendMessage reaches only components on this GameObject, so UIMng must sit beside
        // DataMng.
        gameObject.SendMessage("UiCtr");

        yield return StartCoroutine(AdChecker());

        // チュートリアルFlag
        if (PlayerPrefs.GetInt("setTutorialFlag") == 0)
        {
            ttrlFlag = true;
        }else
        {
            initFlag = true;
        }
    }

	/// <summary>
	/// Polls once per frame until the request is done or timeout seconds pass. A timeout only stops
	/// the waiting and does not abort the request, so unless error is already set, the caller finds
	/// isDone false and takes its fallback. One more frame is yielded at the end.
	/// </summary>
	private IEnumerator ResponceCheckForTimeOutWWW(WWW www, float timeout){
		float requestTime = Time.time;
		while(false == www.isDone){
			if( Time.time - requestTime < timeout ){
				yield return null;
			}else{
				Debug.LogWarning("TimeOut");//タイムアウト
				break;
			}
		}
		yield return null;
	}

    static public string EveryplayURL;
    /// <summary>
    /// Area is the server's country_code string, used as-is. When offline, or on an error, a
    /// timeout or a missing field, it is guessed from the clock instead. The guess only ever sets
    /// "JP" and otherwise leaves Area as it was, null on a fresh start.
    /// </summary>
    IEnumerator CountryCode()
    { 

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield return new WaitForSeconds(0.5f);

            // At UTC+9, local hour minus UTC hour is 9, or -15 once the local date is a day ahead:
            // local 02:00 against UTC 17:00 gives 2 - 17 = -15 = -24 + 9.
            int utcOffset = System.DateTime.Now.Hour - System.DateTime.UtcNow.Hour;
            if (utcOffset == 9 || utcOffset == -24 +9)
            {
                Area = "JP";
            }
            Debug.Log("NetworkReachability.NotReachable LanguageSetting: " + Area);
        }else {
            WWW www = new WWW("https://ad.emotag.example/appli/ipcheck.php");
            yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, 4f));
            
            if (www.error != null)
            {
                yield return new WaitForSeconds(0.5f);

                int utcOffset = System.DateTime.Now.Hour - System.DateTime.UtcNow.Hour;
                if (utcOffset == 9 || utcOffset == -24 + 9)
                {
                    Area = "JP";
                }
                Debug.Log("LanguageSetting: " + Area);
            }else{
                if (www.isDone)
                {
                    var jsonData = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;

                        if (jsonData != null && jsonData.ContainsKey("country_code") && (jsonData["country_code"] as string) != null)
                        {
                            Area = (string)jsonData["country_code"];

                            Debug.Log("country_code: " + Area);
                        }
                    else
                    {
                        int utcOffset = System.DateTime.Now.Hour - System.DateTime.UtcNow.Hour;
                        if (utcOffset == 9 || utcOffset == -24 + 9)
                        {
                            Area = "JP";
                        }
                        Debug.Log("LanguageSetting: " + Area);
                    }
                }
                else {
                    int utcOffset = System.DateTime.Now.Hour - System.DateTime.UtcNow.Hour;
                    if (utcOffset == 9 || utcOffset == -24 + 9)
                    {
                        Area = "JP";
                    }
                    Debug.Log("all else LanguageSetting: " + Area);
                }
            }
        }
    }

    /// <summary>
    /// Every path ends by sending InitAd. When offline, or on an error, a timeout or any exception
    /// while reading the JSON, fallbacks apply: ratios 50 and 50, VideoWaitCnt 10, InstWaitCnt 2,
    /// freeCoinWait 180 and a fixed Everyplay URL.
    /// </summary>
    IEnumerator AdChecker()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("NetworkReachability.NotReachable [AdChecker]");
            CmnMng.UnityAdsRatio = 50;
            CmnMng.ChartboostRatio = 50;
            CmnMng.VideoWaitCnt = 10;
            CmnMng.InstWaitCnt = 2;
            DataMng.freeCoinWait = 180;
            EveryplayURL = "https://everyplay.com/emoticon-tag-/videos";
        }else {
            WWW www = new WWW("https://ad.emotag.example/appli/EmoTag/Property.php");
            yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, 2f));

            if (www.error != null)
            {
                Debug.Log("AdChecker Failed: " + www.error);
                CmnMng.UnityAdsRatio = 50;
                CmnMng.ChartboostRatio = 50;
                CmnMng.VideoWaitCnt = 10;
                CmnMng.InstWaitCnt = 2;
                DataMng.freeCoinWait = 180;
                EveryplayURL = "https://everyplay.com/emoticon-tag-/videos";
            }
            else {
                if (www.isDone)
                {
                    // A missing key, a non-string value, unparsable text or a null jsonData throws
                    // into the catch. The catch resets every field but AdMob, so AdMob keeps any
                    // value parsed before a later field failed.
                    try
                    {
                        var jsonData = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;
                        CmnMng.AdMob = bool.Parse((string)jsonData["AndAdMobFlag"]);
                        CmnMng.UnityAdsRatio = int.Parse((string)jsonData["AndUnityAds"]);
                        CmnMng.ChartboostRatio = int.Parse((string)jsonData["AndChartboost"]);

                        DataMng.freeCoinWait = int.Parse((string)jsonData["FreeCoinWait"]);

                        CmnMng.VideoWaitCnt = int.Parse((string)jsonData["VideoWaitCnt"]);
                        CmnMng.InstWaitCnt = int.Parse((string)jsonData["InstWaitCnt"]);
                        EveryplayURL = (string)jsonData["EveryplayURL"];
                    }
                    catch (System.Exception)
                    {
                        CmnMng.UnityAdsRatio = 50;
                        CmnMng.ChartboostRatio = 50;
                        CmnMng.VideoWaitCnt = 10;
                        CmnMng.InstWaitCnt = 2;
                        DataMng.freeCoinWait = 180;
                        EveryplayURL = "https://everyplay.com/emoticon-tag-/videos";
                    }
                }
                else
                {
                    CmnMng.UnityAdsRatio = 50;
                    CmnMng.ChartboostRatio = 50;
                    CmnMng.VideoWaitCnt = 10;
                    CmnMng.InstWaitCnt = 2;
                    DataMng.freeCoinWait = 180;
                    EveryplayURL = "https://everyplay.com/emoticon-tag-/videos";
                }
            }
        }

        Debug.Log("AdMob: " + CmnMng.AdMob + "  UnityAdsRatio: " + CmnMng.UnityAdsRatio + "%  ChartboostRatio: " + CmnMng.ChartboostRatio + "%  VideoWait: " + CmnMng.VideoWaitCnt);
        gameObject.SendMessage("InitAd");
    }
}
