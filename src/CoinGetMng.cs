/*
 * Runs a coin reward screen. A tap awards one of four amounts, and video mode awards a fixed
 * amount with no tap. Either way it rains falling coins, shows the amount in digit sprites, adds
 * it to the saved coin count and slides the main menu in. When the menu arrives, each menu button
 * gets StatsSet and the shared processing flag is cleared. The static GetFlag is set once coins
 * are paid; it blocks a second tap and tells closing whether the result scene must refresh its
 * coin button.
 */
using System.Collections;
using UnityEngine;
using System;

public class CoinGetMng : MonoBehaviour
{
	public static bool GetFlag;
	/// <summary>
	/// The possible awards: index 3 (100) is forced on the first tap, otherwise a random index is
	/// used.
	/// </summary>
	int[] CoinDB = new int[]{ 25, 50, 75, 100 };
	public GameObject ResultScene;
	public GameObject CoinObj;
	public GameObject FallCoin;
	public GameObject GetCoinObj;
	public SpriteRenderer[] CoinDigs;
	public Sprite[] CoinNums;
	public GameObject MainMenus;
	public GameObject BackBtn;
	public GameObject[] MenuBtns;
	
	void Awake(){
		RsltMng.modalFlag = true;
		GetFlag = false;
	}
	
	public void StartCtr(bool video){
		if(video){
			BackBtn.SetActive(false);
			CoinObj.SetActive(false);
			// The video path skips the tap and starts the award at once with 20 coins, an amount
			// not in CoinDB.
			StartCoroutine("CoinGetCtr",20);
		}
		else{
			iTween.RotateTo(CoinObj,iTween.Hash("y",180, "time",4.0, "loopType",iTween.LoopType.pingPong, "easeType","linear"));
		}
	}
	
	void OnMouseUp(){
		// Only the instantiated clone reacts, and only once, because CoinGetCtr sets GetFlag.
		if(this.name == "CoinScene(Clone)" && !GetFlag){
			if(PlayerPrefs.GetInt("setSoundFlag") == 0){
				SoundMng.btnTap.Play();
			}
			BackBtn.SetActive(false);
			int dig;
			if(!DataMng.firstCoin){
				dig = 3;
				PlayerPrefs.SetInt("setFirstFlag",1);
				DataMng.firstCoin = true;
			}
			else{
				// Random.Range with int bounds excludes the upper bound, so this picks 0 to 3,
				// each of the four entries.
				dig = UnityEngine.Random.Range(0,4);
			}
			// The coin shrinks to zero, then iTween calls CoinGetCtr on this object with the
			// chosen amount as its parameter.
			iTween.ScaleTo(CoinObj,iTween.Hash("x",0, "y",0, "oncomplete","CoinGetCtr", "oncompletetarget",gameObject, "oncompleteparams",CoinDB[dig], "easeType","linear"));
			PlayerPrefs.SetString("recLastPresent",DateTime.Now.ToString());
			NotifyCtr();
		}
	}
	
	IEnumerator CoinGetCtr(int coin){
		GetFlag = true;
		float time = 1.0f;
		yield return new WaitForSeconds(0.3f);
		StartCoroutine("CoinFall");
		if(PlayerPrefs.GetInt("setSoundFlag") == 0){
			GetComponent<AudioSource>().Play();
		}
		Vector3 p = GetCoinObj.transform.position;
		// Shifts the amount display right by 0.6 per extra digit: 25 gives 0.6+0.6*1 = 1.2, and
		// 100 gives 1.8.
		p.x = 0.6f + 0.6f*(coin.ToString().Length-1);
		Functions.DispNumber(coin,3,CoinDigs,null,CoinNums);
		GetCoinObj.transform.position = p;
		GetCoinObj.SetActive(true);
		iTween.MoveTo(MainMenus,iTween.Hash("y",UIMng.RMMY, "time",time, "oncomplete","SetEndCtr", "oncompletetarget",gameObject, "easeType","linear"));
		DataMng.CoinCnt += coin;
		PlayerPrefs.SetInt("recCoinCnt",DataMng.CoinCnt);
		ResultScene.SendMessage("CoinDigsCtr");
	}
	
	void SetEndCtr(){
		for(int i = 0; i < MenuBtns.Length; i++){
			MenuBtns[i].SendMessage("StatsSet");
		}
		CmnMng.processFlag = false;
	}
	
	IEnumerator CoinFall(){
		for(;;){
			int time = UnityEngine.Random.Range(1,12);
			// The width is scaled by 100 to pick an integer, then divided back, giving x in 0.01
			// steps within [-scrnWidth, scrnWidth).
			int w = (int)(UIMng.scrnWidth*100);
			int x = UnityEngine.Random.Range(-w,w);
			GameObject coin = (GameObject)Instantiate(FallCoin);
			coin.transform.position = new Vector3(x/100f,coin.transform.position.y,coin.transform.position.z);
			// Parenting makes each falling coin go away with this screen; the loop itself only
			// stops when the object is destroyed.
			coin.transform.parent = this.transform;
			iTween.MoveTo(coin,iTween.Hash("y",-7, "time",3.0, "easeType","linear"));
			// Range(1,12) yields 1 to 11, so spawns are 0.1 to 1.1 seconds apart.
			yield return new WaitForSeconds(time/10f);
		}
	}
	
	IEnumerator CloseCtr(bool change){
		if(change){
			ResultScene.SendMessage("CoinBtnCtr",true);
		}
		yield return new WaitForSeconds(0.2f);
		Destroy(gameObject);
	}
	
	void NotifyCtr(){
		string title = string.Empty;
		string text0 = string.Empty;
		string text1 = string.Empty;
		if(Application.systemLanguage.ToString() == "Japanese"){
			title = "エモタグからお知らせ！";
			text0 = "フリーコインを獲得できるよ！";
			text1 = "フリーコインを獲得して新しい顔文字をゲットしよう！";
		}
		else{
			title = "Emoticon Tag";
			text0 = "Can Earn Free Coin!";
			text1 = "Earn Free Coin and Get New Emoticon!";
		}
		int limit = DataMng.freeCoinWait * 60;
		int id = PlayerPrefs.GetInt("recNotifyCnt");
		// The notification id is the stored recNotifyCnt plus one, and the delay passed is
		// freeCoinWait multiplied by 60.
		id++;
		LocalNotify.setNotify(title,text0,text1,limit,id);
	}

	void OnDestroy(){
		// Whatever route destroys the screen, the result scene is told Wait.
		ResultScene.SendMessage("Wait");
	}

	void Update(){
		if(Application.platform == RuntimePlatform.Android){
			if(Input.GetKeyDown(KeyCode.Escape)){
				// A tapped coin hides BackBtn; until its coins are paid, back does nothing.
				if(GetFlag){
					// Once coins are paid, closing passes true so the result scene updates its
					// coin button.
					StartCoroutine("CloseCtr",true);
				}
				else if(BackBtn.activeSelf){
					StartCoroutine("CloseCtr",false);
				}
			}
		}
	}
}
