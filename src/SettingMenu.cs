/*
 * Drives one settings button per object, picking behavior from the object's name. Awake restores
 * toggle state from PlayerPrefs, where 0 means on for the BGM, sound and video prefs and 1 means
 * bought for the no-ads pref, and draws those buttons pressed. MouseDownCtr and MouseUpCtr redraw
 * a button as pressed or released while the pointer moves in and out of it. CmnMng.clickFlag and
 * CmnMng.processFlag, shared with the other menu scripts, allow one press and one action at a
 * time. OnMouseUp acts only when the release point is over this same collider.
 */
using UnityEngine;

public class SettingMenu : MonoBehaviour {
	public GameObject SettingScene, OtherScene, Button;
	public SpriteRenderer[] Back;
	Vector3 posi;
	Color32 color;
	/// <summary>
	/// True while the button must stay drawn pressed, for a toggle that is on or a disabled button.
	/// It skips the release redraw in OnMouseUp and keeps full alpha in MouseDownCtr.
	/// </summary>
	bool OnFlag;
	
	void Awake () {
		OnFlag = false;
		// BackBtn has no Button to shift, so posi and color stay unset and the redraw methods are
		// never called for it.
		if (name != "BackBtn") {
			posi = Button.transform.position;
			color = Button.GetComponent<SpriteRenderer>().color;
		}
		if (name == "SettingBtn0") {
			if (PlayerPrefs.GetInt ("setBgmFlag") == 0) {
				OnFlag = true;
				// For the toggles, OtherScene's renderer is shown only while the option is on.
				OtherScene.GetComponent<Renderer>().enabled = true;
				MouseDownCtr();
			} else {
				OtherScene.GetComponent<Renderer>().enabled = false;
			}
		}
		if (name == "SettingBtn1") {
			if (PlayerPrefs.GetInt ("setSoundFlag") == 0) {
				OnFlag = true;
				OtherScene.GetComponent<Renderer>().enabled = true;
				MouseDownCtr();
			} else {
				OtherScene.GetComponent<Renderer>().enabled = false;
			}
		}
		if (name == "SettingBtn2") {
			// Without recording support, the video button is drawn pressed and its collider
			// disabled. SettingBtn3 does the same once the no-ads pref is 1.
			if (Everyplay.IsRecordingSupported()) {
				if (PlayerPrefs.GetInt ("setVideoFlag") == 0) {
					OnFlag = true;
					OtherScene.GetComponent<Renderer>().enabled = true;
					MouseDownCtr();
				} else {
					OnFlag = false;
					OtherScene.GetComponent<Renderer>().enabled = false;
				}
			} else {
				OnFlag = true;
				GetComponent<Collider2D>().enabled = false;
				MouseDownCtr();
			}
		}
		if (name == "SettingBtn3") {
			if (PlayerPrefs.GetInt ("setNoAdsFlag") == 1) {
				OnFlag = true;
				GetComponent<Collider2D>().enabled = false;
				MouseDownCtr();
			}
		}
	}
	
	void OnMouseDown () {
		if(CmnMng.clickFlag == false && CmnMng.processFlag == false){
			CmnMng.clickFlag = true;
			if (name != "BackBtn") {
				MouseDownCtr();
			}
		}
	}
	
	void OnMouseExit () {
		if(CmnMng.clickFlag && !CmnMng.processFlag && name != "BackBtn") {
			// Toggles that are on stay pressed. The empty branch leaves them alone when the
			// pointer leaves or re-enters.
			if (name == "SettingBtn0" && PlayerPrefs.GetInt ("setBgmFlag") == 0
			 || name == "SettingBtn1" && PlayerPrefs.GetInt ("setSoundFlag") == 0
			 || name == "SettingBtn2" && PlayerPrefs.GetInt ("setVideoFlag") == 0) {
			} else {
				MouseUpCtr();
			}
		}
	}
	
	void OnMouseEnter () {
		if(CmnMng.clickFlag && !CmnMng.processFlag && name != "BackBtn") {
			if (name == "SettingBtn0" && PlayerPrefs.GetInt ("setBgmFlag") == 0
			 || name == "SettingBtn1" && PlayerPrefs.GetInt ("setSoundFlag") == 0
			 || name == "SettingBtn2" && PlayerPrefs.GetInt ("setVideoFlag") == 0) {
			} else {
				MouseDownCtr();
			}
		}
	}
	
	void OnMouseUp () {
		// OnMouseUp fires on the object where the press began, so the collider under the release
		// point decides whether the tap counts.
		CmnMng.tapPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		CmnMng.collider2d = Physics2D.OverlapPoint(CmnMng.tapPoint);
		if(name != "StartBtn" && name != "BackBtn" && !OnFlag && CmnMng.clickFlag) {
			MouseUpCtr();
			// If the release lands on another button that OnMouseEnter drew pressed, that button
			// is reset too, unless it is a toggle that is on.
			if (CmnMng.collider2d != null && name != CmnMng.collider2d.name && CmnMng.collider2d.name != "SettingScene(Clone)" && CmnMng.collider2d.name != "StartBtn" && CmnMng.collider2d.name != "BackBtn") {
				if (CmnMng.collider2d.name == "SettingBtn0" && PlayerPrefs.GetInt ("setBgmFlag") == 0
				 || CmnMng.collider2d.name == "SettingBtn1" && PlayerPrefs.GetInt ("setSoundFlag") == 0
				 || CmnMng.collider2d.name == "SettingBtn2" && PlayerPrefs.GetInt ("setVideoFlag") == 0) {
				} else {
					CmnMng.collider2d.gameObject.GetComponent<SettingMenu>().MouseUpCtr();
				}
			}
		}
		CmnMng.clickFlag = false;
		
		// Each branch clears processFlag when done, except SettingBtn3. It stays set for the
		// purchase dialog until SettingMng clears it on cancel or in NoAdsCtr.
		if (!CmnMng.processFlag && CmnMng.collider2d != null && CmnMng.collider2d.name == name) {
			CmnMng.processFlag = true;
			// The sound button plays its own tap only when turning sound on, so switching sound
			// off is silent.
			if (PlayerPrefs.GetInt ("setSoundFlag") == 0 && name != "SettingBtn1") {
				SoundMng.btnTap.Play ();
			}
			if (name == "SettingBtn0") {
				// With the pref at 0 (on), a tap pauses the music, stores 1 and releases the
				// button. The other path resumes, stores 0 and presses it.
				if (PlayerPrefs.GetInt ("setBgmFlag") == 0) {
					SoundMng.mainBgm.Pause ();
					OnFlag = false;
					OtherScene.GetComponent<Renderer>().enabled = false;
					PlayerPrefs.SetInt ("setBgmFlag", 1);
					MouseUpCtr();
				} else {
					SoundMng.mainBgm.Play ();
					OnFlag = true;
					OtherScene.GetComponent<Renderer>().enabled = true;
					PlayerPrefs.SetInt ("setBgmFlag", 0);
					MouseDownCtr();
				}
				CmnMng.processFlag = false;
			}
			
			if (name == "SettingBtn1") {
				if (PlayerPrefs.GetInt ("setSoundFlag") == 0) {
					OnFlag = false;
					OtherScene.GetComponent<Renderer>().enabled = false;
					PlayerPrefs.SetInt ("setSoundFlag", 1);
					MouseUpCtr();
				} else {
					SoundMng.btnTap.Play ();
					OnFlag = true;
					OtherScene.GetComponent<Renderer>().enabled = true;
					PlayerPrefs.SetInt ("setSoundFlag", 0);
					MouseDownCtr();
				}
				CmnMng.processFlag = false;
			}
			
			if (name == "SettingBtn2") {
				if (PlayerPrefs.GetInt ("setVideoFlag") == 0) {
					OnFlag = false;
					OtherScene.GetComponent<Renderer>().enabled = false;
					PlayerPrefs.SetInt ("setVideoFlag", 1);
					MouseUpCtr();
				} else {
					OnFlag = true;
					OtherScene.GetComponent<Renderer>().enabled = true;
					PlayerPrefs.SetInt ("setVideoFlag", 0);
					MouseDownCtr();
				}
				CmnMng.processFlag = false;
			}
			
			if (name == "SettingBtn3") {
				SettingScene.GetComponent<SettingMng>().ShowAlert();
			}
			if (name == "SettingBtn4") {
				GameObject HowtoScene = (GameObject)Instantiate(OtherScene);
				// Passes SettingScene on so HotoMng can send it Wait when destroyed.
				HowtoScene.GetComponent<HotoMng>().SettingScene = SettingScene;
				CmnMng.processFlag = false;
			}
			if (name == "SettingBtn5") {
				if (Application.platform == RuntimePlatform.IPhonePlayer) {
					storeManager.showStoreWithProduct("APP_STORE_ID");
				} else if (Application.platform == RuntimePlatform.Android) {
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.emotag");
				} else {
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.emotag");
				}
				CmnMng.processFlag = false;
			}
			if (name == "SettingBtn6") {
				if (Application.platform == RuntimePlatform.IPhonePlayer) {
					storeManager.showStoreWithProduct("MORE_APPS_STORE_ID");
				} else if (Application.platform == RuntimePlatform.Android) {
					Application.OpenURL("http://ad.apps.example/applist/all.php?Name=EmoTag");
				} else {
					Application.OpenURL("http://ad.apps.example/applist/all.php?Name=EmoTag");
				}
				CmnMng.processFlag = false;
			}
			if (name == "SettingBtn7") {
				// The mail subject carries DataMng.AppVer.
				Application.OpenURL ("mailto:support@apps.example?subject=EmoticonTag_"+DataMng.AppVer);
				CmnMng.processFlag = false;
			}
			
			if (name == "BackBtn") {
				CmnMng.processFlag = false;
				// Removes the whole settings screen, which runs SettingMng.OnDestroy.
				Destroy(SettingScene);
			}
		}
	}
	
	public void MouseDownCtr () {
		// Shifts the button 0.03 down and left and swaps Back[0] for Back[1]. Alpha drops to 204
		// of 255 only when OnFlag is false, so buttons meant to stay pressed keep full opacity.
		Button.transform.position = new Vector3 (posi.x-0.03f, posi.y-0.03f, posi.z);
		Back[0].GetComponent<Renderer>().enabled = false;
		Back[1].GetComponent<Renderer>().enabled = true;
		if (!OnFlag) {
			color.a = 204;
			Button.GetComponent<SpriteRenderer>().color = color;
		}
	}
	
	public void MouseUpCtr () {
		// Restores the position and color saved in Awake, with alpha back to 255.
		Button.transform.position = posi;
		Back[0].GetComponent<Renderer>().enabled = true;
		Back[1].GetComponent<Renderer>().enabled = false;
		color.a = 255;
		Button.GetComponent<SpriteRenderer>().color = color;
	}
}
