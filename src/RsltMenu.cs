/*
 *  RsltMenu.cs
 *
 */

using UnityEngine;
using System.Collections;
using ChartboostSDK;
using UnityEngine.Advertisements;

/// <summary>
/// Result-screen buttons with the same press logic as ClctMenu, plus StatsObj, which never shows a
/// pressed look but still opens the leaderboard.
/// </summary>
public class RsltMenu : MonoBehaviour {

	public GameObject ResultScene;		// [prefab] ボタンを押されたときにSendMessageを発動するオブジェクト
	public GameObject OtherScene;		// [prefab] ボタンを押されたときにInstantiateする暗い背景と確認画面を作るオブジェクト
	public GameObject Button;			// ボタンのImage
	public SpriteRenderer[] Back;		// ボタンの背景画像

	private Vector3 posi;
	private Color32 color;

	/* ============================================================
	 * OnEnable
	 * ------------------------------------------------------------
	 * 内容：画面構成後の処理
	 * 引数：なし
	 * 戻値：なし
	 */
	void OnEnable(){

		// RsltMng.CoinBtnCtr switches coin buttons on with SetActive, so they capture their
		// resting state here when enabled; the other buttons get theirs from StatsSet, sent by
		// RsltMng.SetEndCtr.
		if(name.IndexOf("CoinBtn") != -1){
			posi = Button.transform.position;
			color = Button.GetComponent<SpriteRenderer>().color;
			collider2D.enabled = true;
		}
	}

	/* ============================================================
	 * StatsSet
	 * ------------------------------------------------------------
	 * 内容：画面構成後の処理
	 * 引数：なし
	 * 戻値：なし
	 */
	void StatsSet(){

		posi = Button.transform.position;
		color = Button.GetComponent<SpriteRenderer>().color;

		collider2D.enabled = true;
	}
	
	/* ============================================================
	 * OnMouseDown
	 * ------------------------------------------------------------
	 * 内容：Button OnMouseDown
	 * 引数：なし
	 * 戻値：なし
	 */
	void OnMouseDown(){
		
		if(!CmnMng.clickFlag && !CmnMng.processFlag){

			CmnMng.clickFlag = true;

			// StatsObj still takes the click flag, but its look does not change.
			if(name != "StatsObj"){
				Button.transform.position = new Vector3(posi.x - 0.03f, posi.y - 0.03f, posi.z);
				Back[0].enabled = false;
				Back[1].enabled = true;
				color.a = 204;
				Button.GetComponent<SpriteRenderer>().color = color;
			}
		}
	}
	
	/* ============================================================
	 * OnMouseExit
	 * ------------------------------------------------------------
	 * 内容：Button OnMouseExit
	 * 引数：なし
	 * 戻値：なし
	 */
	void OnMouseExit(){
		
		if(CmnMng.clickFlag && !CmnMng.processFlag && name != "StatsObj"){
			Button.transform.position = posi;
			Back[0].enabled = true;
			Back[1].enabled = false;
			color.a = 255;
			Button.GetComponent<SpriteRenderer>().color = color;
		}
	}
	
	/* ============================================================
	 * OnMouseEnter
	 * ------------------------------------------------------------
	 * 内容：Button OnMouseEnter
	 * 引数：なし
	 * 戻値：なし
	 */
	void OnMouseEnter(){
		
		if(CmnMng.clickFlag && !CmnMng.processFlag && name != "StatsObj"){
			Button.transform.position = new Vector3(posi.x - 0.03f, posi.y - 0.03f, posi.z);
			Back[0].enabled = false;
			Back[1].enabled = true;
			color.a = 204;
			Button.GetComponent<SpriteRenderer>().color = color;
		}
	}
	
	/* ============================================================
	 * OnMouseUp
	 * ------------------------------------------------------------
	 * 内容：Button OnMouseUp
	 * 引数：なし
	 * 戻値：なし
	 */
	void OnMouseUp(){

		CmnMng.tapPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		CmnMng.collider2d = Physics2D.OverlapPoint (CmnMng.tapPoint);
		if(CmnMng.clickFlag && name != "StatsObj"){
			MouseUpCtr();

			// Resets the pressed look on whatever button lies under the release point. That object
			// carries a RsltMenu component.
			if(CmnMng.collider2d != null && name != CmnMng.collider2d.name && CmnMng.collider2d.name != "StatsObj"){
				CmnMng.collider2d.gameObject.GetComponent<RsltMenu>().MouseUpCtr();
			}
		}
		// Cleared on every release, StatsObj included, unlike ClctMenu, which clears it only when
		// set.
		CmnMng.clickFlag = false;
		
		// ボタンが押されていない且つ押した場所にボタンがある場合
		if(!CmnMng.processFlag && CmnMng.collider2d != null && CmnMng.collider2d.name == name){
			CmnMng.processFlag = true;

			// 効果音スイッチ取得
			int swichFlag = PlayerPrefs.GetInt("setSoundFlag");
			// 効果音がオンの場合
			if(swichFlag == 0){
				SoundMng.btnTap.Play();
			}

			// The leaderboard and Everyplay actions return at once, so processFlag is cleared
			// right away; sharing clears it in ShareCtr, and the scene change clears it in
			// RsltMng.MoveLoadScene.
			if(name == "StatsObj"){
				RankingMng.ShowLeaderboardUI();
				CmnMng.processFlag = false;
			}
			if(name == "MenuBtn0"){
				StartCoroutine("ShareCtr");
			}
			if(name == "MenuBtn1"){
				// シーンを移動するメソッドを実行
				ResultScene.SendMessage("MoveLoadScene");
			}
			if(name == "MenuBtn2"){

				// On iPhone Everyplay opens in the app; elsewhere the DataMng URL opens instead.
				if(Application.platform == RuntimePlatform.IPhonePlayer){
					Everyplay.Show();
				}else{
					Application.OpenURL(DataMng.EveryplayURL);
				}
				CmnMng.processFlag = false;
			}
			if(name == "CoinBtn0"){
				// シーンを作る
				GameObject objScene = (GameObject)Instantiate(OtherScene);
				// CoinGetMngを呼び出す
				objScene.GetComponent<CoinGetMng>().ResultScene = ResultScene;
				// The coin screen receives ResultScene and StartCtr(false); GetReward passes true
				// instead.
				objScene.GetComponent<CoinGetMng>().StartCtr(false);
				CmnMng.processFlag = false;
			}
			if(name == "CoinBtn1"){
				// processFlag is cleared once the video's coins are shown, or when a Unity Ads video
				// is skipped or fails.
				RewardCtr();
			}
			if(name == "CoinBtn2"){

				// シーンを作る
				GameObject objScene = (GameObject)Instantiate(OtherScene);
				// GachaMngを呼び出す
				objScene.GetComponent<GachaMng>().ResultScene = ResultScene;
				// The gacha screen only receives ResultScene here.
				CmnMng.processFlag = false;
			}
		}
	}

	public void MouseUpCtr(){
		Button.transform.position = posi;
		Back[0].enabled = true;
		Back[1].enabled = false;
		color.a = 255;
		Button.GetComponent<SpriteRenderer>().color = color;
	}

	/* ============================================================
	 * ShareCtr
	 * ------------------------------------------------------------
	 * 内容：ツイート画面を開くWaitメソッド
	 * 引数：なし
	 * 戻値：なし
	 */
	IEnumerator ShareCtr() {

		string imagePath=string.Empty;

		if(Application.platform == RuntimePlatform.Android) {
			Application.CaptureScreenshot("screenshotR.png");
			imagePath = Application.persistentDataPath+"/screenshotR.png";
		} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.CaptureScreenshot("../Library/Caches/screenshotR.png");
			imagePath = Application.temporaryCachePath+"/screenshotR.png";
		}

		string TwitMsg;
		// The name of the systemLanguage enum value picks Japanese or English text; both include
		// this run's score, the saved best score and the current character's name.
		if(Application.systemLanguage.ToString() == "Japanese"){
			TwitMsg = "スコア " + GmMng.ScrCnt + "！ベストスコアは " + PlayerPrefs.GetInt("recBestScr") + " " + ClctDB.data[DataMng.ChrNo,1] + " #EmoTag";
		}else{
			TwitMsg = "Score " + GmMng.ScrCnt + "! Best is " + PlayerPrefs.GetInt("recBestScr") + " " + ClctDB.data[DataMng.ChrNo,1] + " #EmoTag";
		}
		
		// 0.5秒
		yield return new WaitForSeconds(0.5f);

		SocialConnector.Share(TwitMsg, "http://goo.gl/o5wahm", imagePath);
		CmnMng.processFlag = false;
	}

	private void RewardCtr(){

		// Range(0, 100) yields 0 to 99, so UnityAdsRatio is the percentage of taps that try Unity
		// Ads first; for example, 30 gives about 30%.
		int rand = Random.Range(0, 100);
		if(rand < CmnMng.UnityAdsRatio){

			// Falls back to Chartboost when no Unity video is ready.
			if(Advertisement.IsReady("rewardedVideoZone")){
				UnityAdCtr();
			}else{
				ChartboostCtr();
			}

		}else{

			// This branch prefers a cached Chartboost video and falls back to Unity Ads.
			if(Chartboost.hasRewardedVideo(CBLocation.locationFromName("RewardVideo"))){
				ChartboostCtr();
			}else{
				UnityAdCtr();
			}

		}

	}

	private void UnityAdCtr(){
		// pause = true pauses the game while the ad shows. The callback compares the result's
		// name, so only a finished view pays out; any other result just clears processFlag.
		var options = new ShowOptions{pause = true, resultCallback = result => {
			Debug.Log(result.ToString());
			if(result.ToString() == "Finished"){
				GetReward();
			}else{
				CmnMng.processFlag = false;
			}
		}};
		Advertisement.Show("rewardedVideoZone", options);
	}

	private void ChartboostCtr(){
		// No result callback is attached here, so this path neither pays out nor clears
		// processFlag within this class.
		Chartboost.showRewardedVideo(CBLocation.locationFromName("RewardVideo"));
	}

	/* ============================================================
	 * GetReward
	 * ------------------------------------------------------------
	 * 内容：報酬获得
	 * 引数：なし
	 * 戻値：なし
	 */
	public void GetReward(){

		// シーンを作る
		GameObject objScene = (GameObject)Instantiate(OtherScene);
		// CoinGetMngを呼び出す
		objScene.GetComponent<CoinGetMng>().ResultScene = ResultScene;
		// Passes true, where the free-coin button passes false.
		objScene.GetComponent<CoinGetMng>().StartCtr(true);

		// ビデオが未準備の場合
		if(!Chartboost.hasRewardedVideo(CBLocation.locationFromName("RewardVideo"))){
			// 広告を準備する。
			Chartboost.cacheRewardedVideo(CBLocation.locationFromName("RewardVideo"));
		}

		// Video出現待ちを初期化
		PlayerPrefs.SetInt("setVideoWait", 1);

	}
}
