/*
 * Runs a gacha draw screen. KeyType, sent by the keyboard button, spends 100 coins and plays a
 * typing animation key by key, then slides the keyboard away. When the keyboard arrives, SettleCtr
 * draws a character by weighted rank, shows its sprite, rank and two stats, and marks it
 * collected. It also makes that character the current one. Retry resets the display for another
 * draw, and CloseCtr tells the result scene to reload or wait before destroying the screen.
 * animeFlag, getFlag and retryFlag record whether an animation is running and whether a draw has
 * happened, and they decide what Android back does.
 */
using System.Collections;
using UnityEngine;
using System;

public class GachaMng : MonoBehaviour
{
	public static bool newFlag;
	bool animeFlag;
	bool getFlag;
	bool retryFlag;
	public GameObject ResultScene;
	public GameObject Lottery;
	public GameObject Settle;
	public GameObject[] BackBtn;
	public GameObject MainMenus;
	public GameObject[] MenuBtns;
	public GameObject TextBar;
	public GameObject KeyBoard;
	public Color32[] color;
	public SpriteRenderer[] KeysEN;
	public SpriteRenderer[] KeysJP;
	public GameObject Texts;
	public GameObject[] TextsEN;
	public GameObject[] TextsJP;
	public SpriteRenderer Space;
	AudioSource sound;
	public GameObject FallTape;
	public GameObject RankObj;
	public SpriteRenderer Ranktext;
	public GameObject ChrObj;
	public SpriteRenderer NewObj;
	public GameObject DummyBtn;
	public SpriteRenderer[] SizeDigs;
	public SpriteRenderer[] SpeedDigs;
	public Sprite[] Nums;
	
	void Awake(){
		RsltMng.modalFlag = true;
		animeFlag = false;
		getFlag = false;
		retryFlag = false;
		// The cursor blinks from the start; KeyType stops it before the keyboard leaves and Retry
		// starts it again.
		StartCoroutine("TextBarBlink");
		sound = GetComponent<AudioSource>();
	}

	IEnumerator TextBarBlink(){
		for(;;){
			yield return new WaitForSeconds(0.8f);
			TextBar.renderer.enabled = false;
			yield return new WaitForSeconds(0.8f);
			TextBar.renderer.enabled = true;
		}
	}
	
	IEnumerator KeyType(){
		animeFlag = true;
		DataMng.CoinCnt -= 100;
		PlayerPrefs.SetInt("recCoinCnt",DataMng.CoinCnt);
		ResultScene.SendMessage("CoinDigsCtr");
		// DummyBtn is enabled once the balance drops below 100, for example 150 going to 50.
		if(DataMng.CoinCnt < 100){
			DummyBtn.SetActive(true);
		}
		// Disabling the keyboard collider and both back buttons keeps the draw from being started
		// again or left mid-animation; Retry turns them back on.
		KeyBoard.collider2D.enabled = false;
		BackBtn[0].SetActive(false);
		BackBtn[1].SetActive(false);
		float typeSpeed = 0.25f;
		yield return new WaitForSeconds(0.3f);
		if(Application.systemLanguage.ToString() == "Japanese"){
			for(int i = 0; i < KeysJP.Length; i++){
				KeysJP[i].color = color[1];
				if(PlayerPrefs.GetInt("setSoundFlag") == 0){
					SoundMng.keyType.Play();
				}
				if(i > 0){
					TextsJP[i-1].SetActive(false);
				}
				// The Japanese cursor advances 0.6 only at steps 0, 2, 3 and 5; at other steps the
				// new text replaces the previous one without moving.
				if(i == 0 || i == 2 || i == 3 || i == 5){
					Vector3 p = TextBar.transform.position;
					p.x += 0.6f;
					TextBar.transform.position = p;
				}
				TextsJP[i].SetActive(true);
				// Each key stays lit for typeSpeed and unlit for typeSpeed, 0.5 seconds per key.
				yield return new WaitForSeconds(typeSpeed);
				KeysJP[i].color = color[0];
				yield return new WaitForSeconds(typeSpeed);
			}
		}
		else{
			for(int i = 0; i < KeysEN.Length; i++){
				KeysEN[i].color = color[1];
				if(PlayerPrefs.GetInt("setSoundFlag") == 0){
					SoundMng.keyType.Play();
				}
				Vector3 p = TextBar.transform.position;
				if(i > 0){
					TextsEN[i-1].SetActive(false);
				}
				// The English cursor moves by the width of each letter: 0.2 at steps 4 and 5, 0.3
				// at steps 3, 6 and 7, and 0.4 otherwise.
				if(i == 4 || i == 5){
					p.x += 0.2f;
				}
				else if(i == 3 || i == 6 || i == 7){
					p.x += 0.3f;
				}
				else{
					p.x += 0.4f;
				}
				TextBar.transform.position = p;
				TextsEN[i].SetActive(true);
				yield return new WaitForSeconds(typeSpeed);
				KeysEN[i].color = color[0];
				yield return new WaitForSeconds(typeSpeed);
			}
		}
		yield return new WaitForSeconds(0.5f);
		Space.color = color[1];
		if(PlayerPrefs.GetInt("setSoundFlag") == 0){
			SoundMng.keyType.Play();
		}
		yield return new WaitForSeconds(0.2f);
		Space.color = color[0];
		yield return new WaitForSeconds(0.2f);
		StopCoroutine("TextBarBlink");
		Texts.SetActive(false);
		// When the keyboard reaches y -7.7, iTween calls SettleCtr on this object.
		iTween.MoveTo(KeyBoard,iTween.Hash("y",-7.7, "time",2.0, "oncomplete","SettleCtr", "oncompletetarget",gameObject, "easeType","linear"));
	}
	
	IEnumerator SettleCtr(){
		newFlag = false;
		string[] rankDB = new string[7];
		int max = 0;
		int no;
		// Range(0,22) yields 0 to 21, so the rank bands get 1, 2, 3, 3, 4, 4 and 5 chances out of
		// 22. For example, rDB 10 falls in 9 to 12 and picks dataCnt4.
		int rDB = UnityEngine.Random.Range(0,22);
		if(rDB < 1){
			max = ClctDB.dataCnt0.Length;
			rankDB = ClctDB.dataCnt0;
		}
		else if(rDB >= 1 && rDB < 3){
			max = ClctDB.dataCnt1.Length;
			rankDB = ClctDB.dataCnt1;
		}
		else if(rDB >= 3 && rDB < 6){
			max = ClctDB.dataCnt2.Length;
			rankDB = ClctDB.dataCnt2;
		}
		else if(rDB >= 6 && rDB < 9){
			max = ClctDB.dataCnt3.Length;
			rankDB = ClctDB.dataCnt3;
		}
		else if(rDB >= 9 && rDB < 13){
			max = ClctDB.dataCnt4.Length;
			rankDB = ClctDB.dataCnt4;
		}
		else if(rDB >= 13 && rDB < 17){
			max = ClctDB.dataCnt5.Length;
			rankDB = ClctDB.dataCnt5;
		}
		else if(rDB >= 17 && rDB < 22){
			max = ClctDB.dataCnt6.Length;
			rankDB = ClctDB.dataCnt6;
		}
		// Picks uniformly within the band; each entry is a string index into ClctDB's image and
		// data tables.
		no = UnityEngine.Random.Range(0,max);
		ChrObj.GetComponent<SpriteRenderer>().sprite = ClctDB.img[int.Parse(rankDB[no])];
		// Column 4 of the row gives the rank sprite index; columns 2 and 3 are shown in SizeDigs
		// and SpeedDigs.
		Ranktext.sprite = ClctDB.rank[int.Parse(ClctDB.data[int.Parse(rankDB[no]),4])];
		Functions.DispNumber(int.Parse(ClctDB.data[int.Parse(rankDB[no]),2]),3,SizeDigs,null,Nums);
		Functions.DispNumber(int.Parse(ClctDB.data[int.Parse(rankDB[no]),3]),3,SpeedDigs,null,Nums);
		// A stored 0 for "setClctChr" plus the index means not yet collected. It is then set to 1,
		// and newFlag, which the share text reads, is raised.
		if(PlayerPrefs.GetInt("setClctChr"+ int.Parse(rankDB[no])) == 0){
			newFlag = true;
			NewObj.renderer.enabled = true;
			PlayerPrefs.SetInt("setClctChr"+ int.Parse(rankDB[no]),1);
		}
		yield return new WaitForSeconds(0.1f);
		RankObj.SetActive(true);
		Settle.SetActive(true);
		if(PlayerPrefs.GetInt("setSoundFlag") == 0){
			sound.Play();
		}
		iTween.ScaleTo(ChrObj,iTween.Hash("x",2.4, "y",2.4, "time",0.5f, "easeType","linear"));
		StartCoroutine("TapeFall");
		DataMng.ChrNo = int.Parse(rankDB[no]);
		PlayerPrefs.SetInt("setNowChr",DataMng.ChrNo);
		iTween.MoveTo(MainMenus,iTween.Hash("y",UIMng.RMMY, "time",1.0f, "oncomplete","SetEndCtr", "oncompletetarget",gameObject, "easeType","linear"));
		yield return new WaitForSeconds(1f);
		// The flags change only after this one-second wait, so Android back stays ignored until
		// then.
		animeFlag = false;
		getFlag = true;
	}
	
	void SetEndCtr(){
		for(int i = 0; i < MenuBtns.Length; i++){
			MenuBtns[i].SendMessage("StatsSet");
		}
		CmnMng.processFlag = false;
	}
	
	IEnumerator TapeFall(){
		for(;;){
			// A tape spawns every 0.1 to 0.4 seconds; Retry later removes them by the Tape tag.
			int time = UnityEngine.Random.Range(1,5);
			int w = (int)(UIMng.scrnWidth*100);
			int x = UnityEngine.Random.Range(-w,w);
			GameObject tape = (GameObject)Instantiate(FallTape);
			tape.transform.position = new Vector3(x/100f,tape.transform.position.y,tape.transform.position.z);
			tape.transform.parent = this.transform;
			yield return new WaitForSeconds(time/10f);
		}
	}
	
	IEnumerator Retry(){
		CmnMng.processFlag = true;
		StopCoroutine("TapeFall");
		Vector3 p = TextBar.transform.position;
		p.x = 0f;
		TextBar.transform.position = p;
		iTween.ScaleTo(ChrObj,iTween.Hash("x",0, "y",0, "time",0.5f, "easeType","linear"));
		// Sends the menu back below the bottom edge of the screen.
		iTween.MoveTo(MainMenus,iTween.Hash("y",-UIMng.scrnHeight-0.5f, "time",1f, "easeType","linear"));
		yield return new WaitForSeconds(1f);
		GameObject[] tapes = GameObject.FindGameObjectsWithTag("Tape");
		for(int i = 0; i < tapes.Length; i++){
			Destroy(tapes[i]);
		}
		if(Application.systemLanguage.ToString() == "Japanese"){
			// Hides the last text KeyType left visible, so the typing can play again from empty.
			TextsJP[6].SetActive(false);
		}
		else{
			TextsEN[7].SetActive(false);
		}
		Settle.SetActive(false);
		Lottery.SetActive(true);
		RankObj.SetActive(false);
		iTween.MoveTo(KeyBoard,iTween.Hash("y",-2.2, "time",1f, "easeType","linear"));
		yield return new WaitForSeconds(1);
		BackBtn[1].SetActive(true);
		KeyBoard.collider2D.enabled = true;
		getFlag = false;
		// After a retry, back closes with change=true even if no new draw follows.
		retryFlag = true;
		Ranktext.sprite = null;
		NewObj.renderer.enabled = false;
		TextBar.renderer.enabled = true;
		Texts.SetActive(true);
		StartCoroutine("TextBarBlink");
		ChrObj.GetComponent<SpriteRenderer>().sprite = null;
		CmnMng.processFlag = false;
	}

	IEnumerator CloseCtr(bool change){
		if(change){
			// true asks the result scene to MoveLoadScene; false sends Wait.
			ResultScene.SendMessage("MoveLoadScene",true);
		}
		else{
			ResultScene.SendMessage("Wait");
		}
		yield return new WaitForSeconds(1f);
		Destroy(gameObject);
	}
	
	void Update(){
		if(Application.platform == RuntimePlatform.Android){
			if(Input.GetKeyDown(KeyCode.Escape) && !animeFlag){
				// Back is ignored during animations; once any draw or retry has happened, it
				// closes with a change.
				if(getFlag || retryFlag){
					StartCoroutine("CloseCtr",true);
				}
				else{
					StartCoroutine("CloseCtr",false);
				}
			}
		}
	}
}
