/*
 * Drives the start screen buttons, picking behavior from the object's name. Press, drag and
 * release work as in the settings buttons, gated by CmnMng.clickFlag and CmnMng.processFlag, and a
 * tap runs only when released over the pressed collider. StartBtn pulses in scale instead of
 * shifting, and its tween pauses while held. A tap can start the game through StartScene, open the
 * settings or collection screen from OtherScene, share a screenshot, show recordings or show the
 * leaderboard.
 */
using UnityEngine;
using System.Collections;

public class StartMenu : MonoBehaviour {
	public GameObject StartScene, OtherScene, Button;
	public SpriteRenderer[] Back;
	Vector3 posi;
	Color32 color;
	bool OnFlag;
	
	void Awake () {
		OnFlag = false;
		// StartBtn and BackBtn have no shifting visuals, so posi and color are read only for the
		// others.
		if (name != "StartBtn" && name != "BackBtn") {
			posi = Button.transform.position;
			color = Button.GetComponent<SpriteRenderer>().color;
		}
		if (name == "StartBtn") {
			// The ping-pong scale to 1.2 over 2 s loops until paused. OnMouseExit resumes it.
			iTween.ScaleTo(gameObject, iTween.Hash(
				"x", 1.2f,	
				"y", 1.2f,
				"time", 2.0f,
				"loopType", iTween.LoopType.pingPong,
				"easeType", "linear"
			));
		}
	}
	
	void OnMouseDown () {
		if(CmnMng.clickFlag == false && CmnMng.processFlag == false){
			CmnMng.clickFlag = true;
			if (name != "StartBtn" && name != "BackBtn") {
				MouseDownCtr();
			}
			if (name == "StartBtn") {
				iTween.Pause(gameObject);
			}
		}
	}
	
	void OnMouseExit () {
		if(CmnMng.clickFlag && !CmnMng.processFlag) {
			if (name != "StartBtn" && name != "BackBtn") {
				MouseUpCtr();
			}
			if (name == "StartBtn") {
				iTween.Resume(gameObject);
			}
		}
	}
	
	void OnMouseEnter () {
		if(CmnMng.clickFlag && !CmnMng.processFlag) {
			if (name != "StartBtn" && name != "BackBtn") {
				MouseDownCtr();
			}
			if (name == "StartBtn") {
				iTween.Pause(gameObject);
			}
		}
	}
	
	void OnMouseUp () {
		CmnMng.tapPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		CmnMng.collider2d = Physics2D.OverlapPoint(CmnMng.tapPoint);
		if(name != "StartBtn" && name != "BackBtn" && !OnFlag && CmnMng.clickFlag) {
			MouseUpCtr();
			if (CmnMng.collider2d != null && name != CmnMng.collider2d.name && CmnMng.collider2d.name != "SettingScene(Clone)" && CmnMng.collider2d.name != "StartBtn" && CmnMng.collider2d.name != "BackBtn") {
				if (CmnMng.collider2d.name == "SettingBtn0" && PlayerPrefs.GetInt ("setBgmFlag") == 0
				 || CmnMng.collider2d.name == "SettingBtn1" && PlayerPrefs.GetInt ("setSoundFlag") == 0
				 || CmnMng.collider2d.name == "SettingBtn2" && PlayerPrefs.GetInt ("setVideoFlag") == 0) {
				} else {
					CmnMng.collider2d.gameObject.GetComponent<StartMenu>().MouseUpCtr();
				}
			}
		}
		CmnMng.clickFlag = false;
		
		if (!CmnMng.processFlag && CmnMng.collider2d != null && CmnMng.collider2d.name == name) {
			CmnMng.processFlag = true;
			if (PlayerPrefs.GetInt ("setSoundFlag") == 0) {
				SoundMng.btnTap.Play ();
			}
			if (name == "StartBtn") {
				// Runs StartMng.MoveGameScene, then hides this button so it can't be tapped again.
				StartScene.SendMessage("MoveGameScene");
				gameObject.SetActive(false);
				CmnMng.processFlag = false;
			}
			if (name == "MenuBtn0") {
				GameObject SettingScene = (GameObject)Instantiate(OtherScene);
				// New screens get the StartMng reference so their OnDestroy can start its Wait.
				SettingScene.GetComponent<SettingMng>().startMng = StartScene.GetComponent<StartMng>();
				CmnMng.processFlag = false;
			}
			if (name == "MenuBtn1") {
				StartCoroutine("ShareCtr");
			}
			if (name == "MenuBtn2") {
				GameObject ClctScene = (GameObject)Instantiate(OtherScene);
				ClctScene.GetComponent<ClctMng>().startMng = StartScene.GetComponent<StartMng>();
				// processFlag stays set here until ClctMng.SetEndCtr clears it after the slide-in.
				StartScene.GetComponent<StartMng>().Chara.SetActive(false);
			}
			if (name == "MenuBtn3") {
				if (Application.platform == RuntimePlatform.IPhonePlayer) {
					Everyplay.Show();
				} else {
					Application.OpenURL(DataMng.EveryplayURL);
				}
				CmnMng.processFlag = false;
			}
			
			if (name == "MenuBtn4") {
				RankingMng.ShowLeaderboardUI();
				CmnMng.processFlag = false;
				
			}
		}
	}
	
	public void MouseDownCtr () {
		// Same pressed look as in SettingMenu: a 0.03 offset, swapped backgrounds and alpha 204
		// when OnFlag is false.
		Button.transform.position = new Vector3 (posi.x-0.03f, posi.y-0.03f, posi.z);
		Back[0].GetComponent<Renderer>().enabled = false;
		Back[1].GetComponent<Renderer>().enabled = true;
		if (!OnFlag) {
			color.a = 204;
			Button.GetComponent<SpriteRenderer>().color = color;
		}
	}
	
	public void MouseUpCtr () {
		Button.transform.position = posi;
		Back[0].GetComponent<Renderer>().enabled = true;
		Back[1].GetComponent<Renderer>().enabled = false;
		color.a = 255;
		Button.GetComponent<SpriteRenderer>().color = color;
	}
	
	/// <summary>
	/// Only Android and iPhone capture a screenshot. Other platforms share with an empty imagePath.
	/// processFlag is cleared only after sharing.
	/// </summary>
	IEnumerator ShareCtr() {
		string imagePath = string.Empty;
		string TwitMsg = string.Empty;
		if (Application.platform == RuntimePlatform.Android) {
			Application.CaptureScreenshot("screenshotS.png");
			imagePath = Application.persistentDataPath + "/screenshotS.png";
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.CaptureScreenshot("../Library/Caches/screenshotS.png");
			imagePath = Application.temporaryCachePath + "/screenshotS.png";
		}
		if (Application.systemLanguage.ToString() == "Japanese") {
			// Adds column 1 of the selected character's data row.
			TwitMsg = "顔文字で鬼ごっこ " + ClctDB.data[DataMng.ChrNo, 1] + " #EmoTag";
		} else {
			TwitMsg = "Let's play tag by japanese emoticon! " + ClctDB.data[DataMng.ChrNo, 1] + " #EmoTag";
		}
		// The capture is written at frame end, so this wait gives the file time to exist before
		// sharing.
		yield return new WaitForSeconds(0.5f);
		SocialConnector.Share(TwitMsg, "http://goo.gl/o5wahm", imagePath);
		CmnMng.processFlag = false;
	}
}
