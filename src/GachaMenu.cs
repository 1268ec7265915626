/*
 * Handles buttons on the gacha and reward screens. Pressing shifts the button sprite 0.03 down and
 * left, swaps the back sprite and dims the alpha. Leaving while held restores the button, and
 * re-entering presses it again. A release on the same button triggers an action chosen by the
 * object's name, mostly a message to ParentScene. CmnMng.clickFlag marks a press in progress, and
 * CmnMng.processFlag blocks new input while an action runs.
 */
using System.Collections;
using UnityEngine;
using System;

public class GachaMenu : MonoBehaviour
{
	public GameObject ParentScene;
	public GameObject Button;
	public SpriteRenderer[] Back;
	Vector3 posi;
	Color32 color;
	
	/// <summary>
	/// StatsSet must run before any press: it records the rest position and colour that press and
	/// release go back to, and enables the collider. The screens send it once their menu has slid
	/// in.
	/// </summary>
	void StatsSet(){
		posi = Button.transform.position;
		color = Button.GetComponent<SpriteRenderer>().color;
		collider2D.enabled = true;
	}
	
	void OnMouseDown(){
		if(!CmnMng.clickFlag && !CmnMng.processFlag){
			CmnMng.clickFlag = true;
			// IndexOf != 0 means the name does not start with "BackBtn"; those buttons and
			// KeyBoard get no pressed look.
			if(this.name.IndexOf("BackBtn") != 0 && this.name != "KeyBoard"){
				Button.transform.position = new Vector3(posi.x-0.03f,posi.y-0.03f,posi.z);
				Back[0].enabled = false;
				Back[1].enabled = true;
				// An alpha of 204 out of 255 is 80 percent opacity.
				color.a = 204;
				Button.GetComponent<SpriteRenderer>().color = color;
			}
		}
	}
	
	void OnMouseExit(){
		if(CmnMng.clickFlag && !CmnMng.processFlag){
			if(this.name.IndexOf("BackBtn") != 0 && this.name != "KeyBoard"){
				Button.transform.position = posi;
				Back[0].enabled = true;
				Back[1].enabled = false;
				color.a = 255;
				Button.GetComponent<SpriteRenderer>().color = color;
			}
		}
	}
	
	void OnMouseEnter(){
		if(CmnMng.clickFlag && !CmnMng.processFlag){
			if(this.name.IndexOf("BackBtn") != 0 && this.name != "KeyBoard"){
				Button.transform.position = new Vector3(posi.x-0.03f,posi.y-0.03f,posi.z);
				Back[0].enabled = false;
				Back[1].enabled = true;
				color.a = 204;
				Button.GetComponent<SpriteRenderer>().color = color;
			}
		}
	}

	void OnMouseUp(){
		// OnMouseUp goes to the object where the press began, so the release point is hit-tested
		// to learn what lies under the finger now.
		CmnMng.tapPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		CmnMng.collider2d = Physics2D.OverlapPoint(CmnMng.tapPoint);
		if(CmnMng.clickFlag && this.name.IndexOf("BackBtn") != 0 && this.name != "KeyBoard"){
			MouseUpCtr();
			// When the release lands on a different button, that one is reset too; it is assumed
			// to carry a GachaMenu component.
			if(CmnMng.collider2d != null && this.name != CmnMng.collider2d.name && CmnMng.collider2d.name.IndexOf("BackBtn") != 0 && CmnMng.collider2d.name != ParentScene.name && CmnMng.collider2d.name != "KeyBoard"){
				CmnMng.collider2d.gameObject.GetComponent<GachaMenu>().MouseUpCtr();
			}
		}
		CmnMng.clickFlag = false;
		// The action runs only when released over this same object and no other action is in
		// progress.
		if(!CmnMng.processFlag && CmnMng.collider2d != null && CmnMng.collider2d.name == this.name){
			CmnMng.processFlag = true;
			if(PlayerPrefs.GetInt("setSoundFlag") == 0){
				SoundMng.btnTap.Play();
			}
			if(this.name == "BackBtn0"){
				ParentScene.SendMessage("CloseCtr",false);
				// processFlag is cleared at once for actions handed to the parent. MenuBtn0 clears
				// it at the end of ShareCtr, and MenuBtn2 leaves it to the parent's Retry.
				CmnMng.processFlag = false;
			}
			if(this.name == "BackBtn1"){
				ParentScene.SendMessage("CloseCtr",true);
				CmnMng.processFlag = false;
			}
			if(this.name == "KeyBoard"){
				ParentScene.SendMessage("KeyType");
				CmnMng.processFlag = false;
			}
			if(this.name == "MenuBtn0"){
				StartCoroutine("ShareCtr");
			}
			if(this.name == "MenuBtn1"){
				ParentScene.SendMessage("CloseCtr",true);
				CmnMng.processFlag = false;
			}
			if(this.name == "MenuBtn2"){
				ParentScene.SendMessage("Retry",true);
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
	
	/// <summary>
	/// Captures the screen, builds a message from the drawn character's name in
	/// ClctDB.data[ChrNo,1] and a prefix chosen by GachaMng.newFlag, then shares both.
	/// </summary>
	IEnumerator ShareCtr(){
		string imagePath = string.Empty;
		string TwitMsg = string.Empty;
		string newMsg = string.Empty;
		// The capture path and read-back path differ per platform; on other platforms imagePath
		// stays empty.
		if(Application.platform == RuntimePlatform.Android){
			Application.CaptureScreenshot("screenshotG.png");
			imagePath = Application.persistentDataPath +"/screenshotG.png";
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer){
			Application.CaptureScreenshot("../Library/Caches/screenshotG.png");
			imagePath = Application.temporaryCachePath +"/screenshotG.png";
		}
		if(Application.systemLanguage.ToString() == "Japanese"){
			if(GachaMng.newFlag){
				newMsg = "新しい";
			}
			TwitMsg = newMsg +"顔文字を獲得！"+ ClctDB.data[DataMng.ChrNo,1] +" #EmoTag";
		}
		else{
			if(GachaMng.newFlag){
				newMsg = "Unlock new ";
			}
			else{
				newMsg = "Get ";
			}
			TwitMsg = newMsg + "emoticon! "+ ClctDB.data[DataMng.ChrNo,1] +" #EmoTag";
		}
		// Application.CaptureScreenshot writes the file at the end of a frame, so the share waits
		// before using it.
		yield return new WaitForSeconds(0.5f);
		SocialConnector.Share(TwitMsg,"http://goo.gl/o5wahm",imagePath);
		CmnMng.processFlag = false;
	}
}
