/*
 * Runs the start screen. Awake shows the best score and coin count as CmnNums digits and draws the
 * selected character. MoveGameScene, sent by the start button, may start recording and slides the
 * logo, menus and coins away. It then spawns the game scene and sends it StartCtr after the 1 s
 * transition, then destroys the start screen. modalFlag blocks quitting on back while a modal is
 * open.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using Soomla.Store;

public class StartMng : MonoBehaviour {
	public GameObject GameScene, MainLogo, Chara, MainMenus, CoinObj;
	public SpriteRenderer BestText;
	public GameObject ScrObj;
	public SpriteRenderer[] ScrDigs, CoinDigs;
	public Sprite[] CmnNums;
	Vector3 objPosi;
	
	public static bool modalFlag;
	
	void Awake () {
		objPosi = gameObject.transform.position;
		Vector3 objPosi2 = ScrObj.transform.position;
		// Shifts the score 0.6 right per extra digit, so a best of 125 gives -2.8+0.6*2 = -1.6.
		objPosi2.x = -2.8f+0.6f*(PlayerPrefs.GetInt ("recBestScr").ToString().Length-1);
		Functions.DispNumber(PlayerPrefs.GetInt ("recBestScr"), 4, ScrDigs, null,CmnNums);
		Functions.DispNumber(PlayerPrefs.GetInt ("recCoinCnt"), 4, CoinDigs, null,CmnNums);
		ScrObj.transform.position = objPosi2;
		CharaSet();
	}
	
	public void CharaSet() {
		Chara.GetComponent<SpriteRenderer>().sprite = ClctDB.img[DataMng.ChrNo];
		Chara.SetActive(true);
	}
	
	IEnumerator MoveGameScene () {
		
		objPosi.z = -8.0f;
		gameObject.transform.position = objPosi;
		
		// A video pref of 0 means recording is on.
		if (PlayerPrefs.GetInt ("setVideoFlag") == 0) {
			Everyplay.StartRecording();
		}
		
		yield return new WaitForSeconds(0.5f);
		
		float time = 1.0f;
		iTween.MoveTo(MainLogo, iTween.Hash(
			"x", -6.8,
			"time", time,
			"easeType", "linear"
		));
		
		iTween.MoveTo(Chara, iTween.Hash(
			"y", 0,
			"time", time,
			"easeType", "linear"
		));
		iTween.ScaleTo(Chara, iTween.Hash(
			"x", 1,
			"y", 1,
			"time", time,
			"easeType", "linear"
		));
		
		iTween.MoveTo(MainMenus, iTween.Hash(
			"y", -UIMng.scrnHeight-0.5f,
			"time", time,
			"easeType", "linear"
		));
		
		iTween.MoveTo(CoinObj, iTween.Hash(
			"y", UIMng.scrnHeight-0.38f,
			"time", time,
			"easeType", "linear"
		));
		iTween.ScaleTo(CoinObj, iTween.Hash(
			"x", 1,
			"y", 1,
			"time", time,
			"easeType", "linear"
		));
		
		
		Vector3 posi2 = ScrObj.transform.position;
		posi2.x = -2.8f;
		// Resets the display to 0 at the one-digit position -2.8 and hides the best label.
		Functions.DispNumber(0, 4, ScrDigs, null,CmnNums);
		ScrObj.transform.position = posi2;
		BestText.GetComponent<Renderer>().enabled = false;
		
		GameObject gameScene = (GameObject)Instantiate(GameScene);
		
		yield return new WaitForSeconds(time);
		
		// Sent only after the transition wait, so the game starts once the menus are off screen.
		gameScene.SendMessage("StartCtr");
		
		yield return new WaitForEndOfFrame();
		
		Destroy(gameObject);
	}
	
	IEnumerator Wait() {
		yield return new WaitForSeconds(0.3f);
		// The 0.3 s delay keeps the back press that closed a modal from reaching Application.Quit
		// in Update.
		modalFlag = false;
	}
	
	void Update () {
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown (KeyCode.Escape) && !modalFlag) {
			Application.Quit ();
		}
	}
}
