/*
 *  RsltMng.cs
 *
 */

using UnityEngine;
using System.Collections;
using ChartboostSDK;
using UnityEngine.Advertisements;

/// <summary>
/// Builds the result screen: it places and draws the scores, slides the menus in, then decides
/// which coin button and which interstitial ad to show.
/// </summary>
public class RsltMng : MonoBehaviour {

	public GameObject GameScene;	// 結果画面で作ったエフェクトを消すためのGameScene
	public GameObject LoadScene;	// [prefab] 画面遷移をするためのLoadScene

	public GameObject MainLogo;		// MainLogoを移動のために
	public GameObject MainMenus;	// MainMenusを移動のために

	public GameObject[] MenuBtns;

	public GameObject ScrObj;			// [prefab] 今回スコア（位置揃え用）
	public SpriteRenderer[] ScrDigs;	// 今回スコアの桁数分のImage
	public GameObject BestObj;			// [prefab] ベストスコア（位置揃え用）
	public SpriteRenderer[] BestDigs;	// ベストスコアの桁数分のImage
	public SpriteRenderer[] CoinDigs;	// コインの桁数分のImage
	
	public Sprite[] CmnNums;			// 数字画像

	public GameObject[] CoinBtn;

	// スコア
	public static int Score;
	// modalシーンが出ているか否か
	public static bool modalFlag;

	/// <summary>
	/// Set when the Android back key starts leaving, so repeated presses cannot start MoveLoadScene
	/// twice.
	/// </summary>
	private bool returnFlag;

	void Awake(){
		returnFlag = false;

		// 画面左下の桁数分今回スコアの位置をずらして表示
		Vector3 point = ScrObj.transform.position;
		// Moves the score group 0.2 left for each digit beyond the first; for example, 345 shifts
		// it 0.4.
		point.x -= 0.2f * (Score.ToString().Length - 1);
		ScrObj.transform.position = point;
		Functions.DispNumber(Score, 4, ScrDigs, null, CmnNums);

		// 画面左下の桁数分今回スコアの位置をずらして表示
		point = BestObj.transform.position;
		// The saved best score gets the same per-digit shift.
		point.x -= 0.2f * (PlayerPrefs.GetInt("recBestScr").ToString().Length - 1);
		BestObj.transform.position = point;
		Functions.DispNumber(PlayerPrefs.GetInt("recBestScr"), 4, BestDigs, null, CmnNums);

		Functions.DispNumber(PlayerPrefs.GetInt("recCoinCnt"), 4, CoinDigs, null, CmnNums);

		StartCoroutine("StartCtr");
	}

	/* ============================================================
	 * StartCtr
	 * ------------------------------------------------------------
	 * 内容：画面構成後の処理（Coroutine）
	 * 引数：なし
	 * 戻値：なし
	 */
	public IEnumerator StartCtr(){
		
		// 1秒
		float time = 1f;	

		// The logo and menus slide in over the same 1 s that the coroutine then waits.
		iTween.MoveTo(MainLogo, iTween.Hash("x", 0, "time", time, "easeType", "linear"));
		// When the menu tween ends, SetEndCtr sends StatsSet to each button, so each records its
		// final resting position and enables its collider.
		iTween.MoveTo(MainMenus, iTween.Hash("y", UIMng.RMMY, "time", time, "oncomplete", "SetEndCtr", "oncompletetarget", gameObject, "easeType", "linear"));

		yield return new WaitForSeconds(time);

		// The coin buttons and the ad decision wait until the slide is over.
		CoinBtnCtr(false);

		// setNoAdsFlag 0, which is also what a missing key returns, means ads are shown.
		if(PlayerPrefs.GetInt("setNoAdsFlag") == 0){
			InstAdCtr();
		}

		CmnMng.processFlag = false;
	}

	/* ============================================================
	 * SetEndCtr
	 * ------------------------------------------------------------
	 * 内容：終了後処理。クリックを出来るようにする
	 * 引数：なし
	 * 戻値：なし
	 */
	void SetEndCtr(){
		for(int i=0; i<MenuBtns.Length; i++){
			MenuBtns[i].SendMessage("StatsSet");
		}

		CmnMng.processFlag = false;
	}

	/* ============================================================
	 * CoinBtnCtr
	 * ------------------------------------------------------------
	 * 内容：コインのボタン制御
	 * 引数：after
	 * 戻値：なし
	 */
	void CoinBtnCtr(bool after){

		if(after){
			for(int i=0; i<CoinBtn.Length; i++){
				CoinBtn[i].SetActive(false);
			}
			// With after true, every coin button is hidden and only the gacha one returns, once
			// coins reach 100.
			if(PlayerPrefs.GetInt("recCoinCnt") >= 100){
				CoinBtn[2].SetActive(true);
			}

		}else{

			// 表示フラグ
			bool display = false;

			// 無料ガチャ関連
			System.TimeSpan span = System.DateTime.Now - System.DateTime.Parse(PlayerPrefs.GetString("recLastPresent"));
			// Counts whole freeCoinWait-minute periods since the last present; for example, with a
			// wait of 60 and 130 minutes elapsed this gives 2, so the free-coin button shows.
			// recLastPresent must hold a date string that DateTime.Parse accepts, or it throws.
			int periods = (int)(span.TotalMinutes / DataMng.freeCoinWait);

			if(periods > 0){
				display = true;
			}

			if(display){
				CoinBtn[0].SetActive(true);
			}else{

				// Priority order is free coins first, then gacha at 100 or more coins, then the
				// reward video.
				if(PlayerPrefs.GetInt("recCoinCnt") >= 100){
					CoinBtn[2].SetActive(true);
				}else{

					// Videoのインターバル調整
					int wait = PlayerPrefs.GetInt("setVideoWait");
					// Counter states: 0 shows the video button if either network has a video
					// ready, and stays 0 otherwise; 1 up to VideoWaitCnt-1 counts up; VideoWaitCnt
					// or more resets to 0. With VideoWaitCnt 3, after GetReward sets 1, results go
					// 1→2, 2→3, 3→0, and the fourth result can show the button.
					if(wait == 0){
						if(Advertisement.IsReady("rewardedVideoZone") || Chartboost.hasRewardedVideo(CBLocation.locationFromName("RewardVideo"))){
							CoinBtn[1].SetActive(true);
						}
					}else if(wait < CmnMng.VideoWaitCnt){
						wait++;
					}else{
						wait = 0;
					}
					PlayerPrefs.SetInt("setVideoWait", wait);
				
				}

			}
		}
	}

	/* ============================================================
	 * CoinDigsCtr
	 * ------------------------------------------------------------
	 * 内容：コイン数再表示
	 * 引数：なし
	 * 戻値：なし
	 */
	void CoinDigsCtr(){

		Functions.DispNumber(PlayerPrefs.GetInt("recCoinCnt"), 4, CoinDigs, null, CmnNums);

	}
	
	/* ============================================================
	 * MoveLoadScene
	 * ------------------------------------------------------------
	 * 内容：シーンを進めていくメソッド
	 * 引数：なし
	 * 戻値：なし
	 */
	IEnumerator MoveLoadScene () {
		// staticのprocessFlagが元に戻らないためここで戻す
		CmnMng.processFlag = false;

		// restartFlag is set before the load scene is created.
		LoadMng.restartFlag = true;

		// 1シーン進める
		Instantiate(LoadScene);
		// Each destroy runs a frame later, after the load scene exists.
		yield return new WaitForEndOfFrame();
		
		//  ゲームシーンを消す
		Destroy(GameScene);
		yield return new WaitForEndOfFrame();
		
		// 描画順の問題で自分自身を消すのは最後に
		Destroy(gameObject);
	}

	/* ============================================================
	 * InstAdCtr
	 * ------------------------------------------------------------
	 * 内容：広告表示の制御
	 * 引数：なし
	 * 戻値：なし
	 */
	void InstAdCtr(){

		if(DataMng.Area == "JP"){
			
			// JP cycle: 0 shows an ad and moves to 1, the count rises to InstWaitCnt, then resets
			// to 0 without an ad; with InstWaitCnt 3, an ad appears every fourth result.
			if(CmnMng.InstCnt == 0){

				// AdMob is used when enabled and loaded; otherwise the ADG interstitial is shown
				// and the next one loaded.
				if(CmnMng.AdMob && AdMobManager.interstitial.IsLoaded()){
					AdMobManager.interstitial.Show();

				}else{
					ADGUnitySDK_IS.showInterADG();
					ADGUnitySDK_IS.loadInterADG();
				}

				CmnMng.InstCnt = 1;
			}else if(CmnMng.InstCnt >= CmnMng.InstWaitCnt){
				CmnMng.InstCnt = 0;
			}else{
				CmnMng.InstCnt++;
			}

			CmnMng.processFlag = false;

		}else{

			// Elsewhere, image ads show at 0 and at the rounded midpoint, and a video ad at the
			// top before the reset; with InstWaitCnt 4, counts 0, 2 and 4 show ads, three per five
			// results.
			if(CmnMng.InstCnt == 0 || CmnMng.InstCnt == Mathf.RoundToInt(CmnMng.InstWaitCnt/2)){

				if(CmnMng.AdMob && AdMobManager.interstitial.IsLoaded()){
					AdMobManager.interstitial.Show();
				}else{
					Chartboost.showInterstitial(CBLocation.locationFromName("Image"));
				}

				CmnMng.InstCnt++;
			}else if(CmnMng.InstCnt >= CmnMng.InstWaitCnt){
				if(CmnMng.AdMob && AdMobManager.interstitial.IsLoaded()){
					AdMobManager.interstitial.Show();
				}else{
					Chartboost.showInterstitial(CBLocation.locationFromName("Video"));
				}
				CmnMng.InstCnt = 0;
			}else{
				CmnMng.InstCnt++;
			}

			// ビデオが未準備の場合
			if(!Chartboost.hasInterstitial(CBLocation.locationFromName("Image"))){
				// 広告を準備する。
				Chartboost.cacheInterstitial(CBLocation.locationFromName("Image"));
			}
			// ビデオが未準備の場合
			if(!Chartboost.hasInterstitial(CBLocation.locationFromName("Video"))){
				// 広告を準備する。
				Chartboost.cacheInterstitial(CBLocation.locationFromName("Video"));
			}


			CmnMng.processFlag = false;


		}



	}

	// returnFlagを0.3秒ほどここでとめる
	IEnumerator Wait() {
		yield return new WaitForSeconds(0.3f);
		// Clears both guards after 0.3 s, which re-enables the back key.
		modalFlag = false;
		returnFlag = false;
	}

	void Update () {

		// Androidの戻るボタンをタップした時
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) && !returnFlag && !modalFlag){
			returnFlag = true;
			StartCoroutine("MoveLoadScene");
		}
	}
}
