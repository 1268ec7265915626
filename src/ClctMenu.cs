/*
 *  ClctMenu.cs
 *
 */

using UnityEngine;
using System.Collections;

/// <summary>
/// Handles press feedback and actions for collection-screen buttons. CmnMng.clickFlag lets only one
/// button look pressed at a time, and CmnMng.processFlag blocks input while an action runs.
/// </summary>
public class ClctMenu : MonoBehaviour {

	public GameObject CollectScene;	// ボタンを押されたときにSendMessageを発動するオブジェクト
	public GameObject Button;		// ボタンのImage
	public SpriteRenderer[] Back;	// ボタンの背景画像

	/// <summary>
	/// Resting position and colour, captured by StatsSet and restored whenever the pressed look is
	/// undone.
	/// </summary>
	private Vector3 posi;
	private Color32 color;

	/* ============================================================
	 * StatsSet
	 * ------------------------------------------------------------
	 * 内容：画面構成後の処理
	 * 引数：なし
	 * 戻値：なし
	 */
	void StatsSet(){
		
		// This must run before any press, because the press handlers offset from and restore these
		// captured values; it also enables the collider that mouse events need.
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

			// Pressed look: the button shifts 0.03 down and to the left, the second background
			// shows, and alpha becomes 204 of 255 (about 80%).
			Button.transform.position = new Vector3(posi.x - 0.03f, posi.y - 0.03f, posi.z);
			Back[0].enabled = false;
			Back[1].enabled = true;
			color.a = 204;
			Button.GetComponent<SpriteRenderer>().color = color;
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
		
		// Dragging off while still holding restores the resting look, and OnMouseEnter puts the
		// pressed look back on return.
		if(CmnMng.clickFlag && !CmnMng.processFlag){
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
		
		if(CmnMng.clickFlag && !CmnMng.processFlag){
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

		// Unity sends OnMouseUp to the button where the press began, so the release point is
		// hit-tested again to find what lies under it.
		CmnMng.tapPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		CmnMng.collider2d = Physics2D.OverlapPoint (CmnMng.tapPoint);
		if(CmnMng.clickFlag){
			MouseUpCtr();

			// A different button under the release point is also reset. The scene object and
			// CharaList are excluded, and any other hit object must carry a ClctMenu, or
			// GetComponent returns null.
			if(CmnMng.collider2d != null && name != CmnMng.collider2d.name && CmnMng.collider2d.name != CollectScene.name && CmnMng.collider2d.name != "CharaList"){
				CmnMng.collider2d.gameObject.GetComponent<ClctMenu>().MouseUpCtr();
			}
			CmnMng.clickFlag = false;
		}
		
		// ボタンが押されていない且つ押した場所にボタンがある場合
		if(!CmnMng.processFlag && CmnMng.collider2d != null && CmnMng.collider2d.name == name){
			// The action fires only when the release lands on the same button that was pressed.
			CmnMng.processFlag = true;
			
			// 効果音スイッチ取得
			int swichFlag = PlayerPrefs.GetInt("setSoundFlag");
			// 効果音がオンの場合
			if(swichFlag == 0){
				// PlayerPrefs.GetInt returns 0 for a missing key, so sound is on by default.
				SoundMng.btnTap.Play();
			}

			if(name == "ClctBtn0"){
				CollectScene.SendMessage("CharaSet", false);
			}
			if(name == "ClctBtn1"){
				CollectScene.SendMessage("CharaSet", true);
			}
			if(name == "ClctBtn2"){
				StartCoroutine("ShareCtr");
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

		// Each branch pairs a capture file name with the path later handed to Share; on other
		// platforms imagePath stays empty.
		if(Application.platform == RuntimePlatform.Android) {
			Application.CaptureScreenshot("screenshotC.png");
			imagePath = Application.persistentDataPath+"/screenshotC.png";
		} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.CaptureScreenshot("../Library/Caches/screenshotC.png");
			imagePath = Application.temporaryCachePath+"/screenshotC.png";
		}

		string TwitMsg;
		// The caption is column 1 of the ClctDB.data row for ClctMng.no, followed by a hashtag.
		TwitMsg = ClctDB.data[ClctMng.no,1] + " #EmoTag";
		
		// 0.5秒
		yield return new WaitForSeconds(0.5f);

		// The 0.5 s wait above gives the capture, which finishes at the end of a frame, time to be
		// written before the path is shared; processFlag is cleared only after Share returns.
		SocialConnector.Share(TwitMsg, "http://goo.gl/o5wahm", imagePath);
		CmnMng.processFlag = false;
	}
}
