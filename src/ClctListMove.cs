/*
 *  ClctListMove.cs
 *
 */

using UnityEngine;

/// <summary>
/// Scrolls a vertical character list by dragging, flings it on a quick swipe, snaps it to a row,
/// then reports the chosen row to ClctScene.
/// </summary>
public class ClctListMove : MonoBehaviour {

	public GameObject ClctScene;

	/// <summary>
	/// True only while a drag that began on the list is in progress; it gates both MouseDrag and
	/// MouseUp.
	/// </summary>
	private bool isClicked = false;
	/// <summary>
	/// Pointer world position from the previous drag frame; the list moves by the change in y, so
	/// it never jumps to the pointer.
	/// </summary>
	private Vector2 currentPoint;

	private GameObject obj;										// クリックしたゲームオブジェクト
	
	// スクロールする推定最大値
	private float yMin;
	private float yMax;
	
	// ドラッグした際に使われる
	private Vector3 startPoint;									// 開始座標
	private Vector3 endPoint;									// 終了座標
	/// <summary>
	/// Counts up only in MouseDrag frames, so it measures how long the pointer was held during the
	/// drag.
	/// </summary>
	private float tapTime;										// タップした時間を取る
	
	// キャラクター選択のためのno
	private int no;

	void Awake(){
		// Rows are 0.8 apart, so the top limit grows with the number of entries; with 10 images
		// yMax is 1.5 + 7.2 = 8.7.
		yMax = 1.5f + 0.8f * (ClctDB.img.Length - 1);
		yMin = 0.9f;
		// ClctMng.Awake hid the current character's row.
		no = DataMng.ChrNo;
	}

	void Update () {

		// マウスが左ボタン押された時
		if (Input.GetMouseButtonDown(0) && !isClicked){

			// 押した場所が対象なのかを見る
			Vector3 fingerPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Collider2D coll = Physics2D.OverlapPoint(fingerPos);
			if(coll){
				obj = coll.transform.gameObject;
			}
			
			// Only a press on the object named CharaList starts a drag.
			if(obj != null && obj.name == "CharaList"){
				MouseDown();
			}
			
		}
		
		// 左ボタンを押されていて且つisClickedがtrueの時
		if (Input.GetMouseButton(0)  &&  Input.touchCount <= 1 && isClicked){
			// A drag continues only with at most one touch; a second finger ends it through the
			// check below.
			MouseDrag();
		}
		
		// 左ボタンが止めた時の処理
		if (Input.GetMouseButtonUp(0) && isClicked){
			MouseUp();
		}

		// 2本指以上のときも終了
		if(Input.touchCount >= 2 && isClicked){
			MouseUp();
		}
		
		// 上下のキー入力判定
		float y = Input.GetAxisRaw("Vertical");
		Vector2 direction = new Vector2(0, y).normalized;
		// Called every frame, Move keeps the list inside the camera's horizontal bounds and
		// between yMin and yMax.
		Move(direction);

	}
	
	// ドラッグを開始
	void MouseDown(){
		tapTime = 0;

		// アニメーション中の場合は止める
		if(GetComponent<iTween>()){
			// Removing a running fling or snap tween stops it from fighting the drag.
			Destroy(GetComponent<iTween>());
		}
		
		Vector3 pos = Camera.main.WorldToScreenPoint(gameObject.transform.position);
		// Using the list's own screen depth as z places the converted pointer in the list's plane.
		var worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, pos.z));
		startPoint = new Vector2(worldPoint.x, worldPoint.y);
		
		Collider2D c = Physics2D.OverlapPoint(startPoint);

		// コライダーにヒットした場合
		if(c){
			// isClicked is set only when a collider lies under the press and a downward ray from
			// that point hits something, so presses elsewhere leave the list still.
			if(Physics2D.Raycast(startPoint,-Vector2.up)){
				currentPoint = new Vector2(startPoint.x,startPoint.y);
				isClicked = true;												// MouseUp 時に、リストにクリックしてないのに動かないようにFlagを設定する
			}
		}		
	}

	// ドラッグをしている時の処理
	void MouseDrag(){
		
		tapTime += Time.deltaTime;

		// Listがクリックされた時
		if(isClicked){
			
			Vector3 pos = Camera.main.WorldToScreenPoint(gameObject.transform.position);
			var worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, pos.z));
			// Example: if the pointer moves from y 1.0 to y 1.3 between frames, the list rises by
			// 0.3.
			Vector2 mousePoint = new Vector2(worldPoint.x, worldPoint.y);
			

			// X座標を2で固定
			Vector2 TargetPoint = new Vector2(2f, mousePoint.y);
			
			// ドラッグした分だけオブジェクトを移動
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + (TargetPoint.y - currentPoint.y), gameObject.transform.position.z);

			currentPoint = TargetPoint;
			
		}
		
	}
	
	// ドラッグを止めた時の処理
	void MouseUp(){

		// finger up時にisClickedをfalseに設定
		isClicked = false;

		// Charaの表示
		GameObject.Find("Chara" + no).renderer.enabled = true;

		// 初期位置からのOffset分を出す
		Vector3 pos = Camera.main.WorldToScreenPoint(gameObject.transform.position);
		var Point = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, pos.z));
		endPoint = new Vector2(Point.x, Point.y);
	
		// Kyori is the whole drag distance in y (end minus start), reused as the fling length on
		// top of the movement the drag already applied.
		float Kyori = -(startPoint.y - endPoint.y);
		// 最小地点より下の場合
		if(gameObject.transform.position.y + Kyori < 0){
			// Shortens Kyori to -y so the fling lands at 0; for example, y 0.5 with Kyori -2
			// becomes Kyori -0.5.
			Kyori -= gameObject.transform.position.y + Kyori;
		}else if(gameObject.transform.position.y + Kyori > yMax){
			// In the same way Kyori becomes yMax - y, so the fling lands exactly at yMax.
			Kyori += yMax - (gameObject.transform.position.y + Kyori);		
		}
		// Dropping the minus sign gives the absolute distance, so a flick in either direction
		// counts.
		string kyori2 = Kyori.ToString().Replace("-",string.Empty);
		// A fling happens only if the drag lasted under 0.2 s and covered more than one row (0.8);
		// otherwise the list snaps at once.
		if(tapTime < 0.2f && float.Parse(kyori2) > 0.8f){

			// When the fling ends, iTween's oncomplete calls Justify, so a snap always follows.
			iTween.MoveBy(gameObject, iTween.Hash("y", Kyori, "speed", 10, "oncomplete", "Justify", "oncompletetarget", gameObject, "easeType", "easeOutQuad"));
			
		}else{
			Justify();
		}
		
	}

	/// <summary>
	/// Both branches give 0.8 * floored + 0.4, the centre of the row that holds y: y 1.0 gives
	/// 1.25, rounded 1, floored 1, target 1.2; y 1.5 gives 1.875, rounded 2, floored 1, target 1.2.
	/// </summary>
	private void Justify(){
		// 四捨五入
		int rounded = Mathf.RoundToInt(gameObject.transform.position.y / 0.8f);
		// 切り捨て
		int floored = Mathf.FloorToInt(gameObject.transform.position.y / 0.8f);
		
		// 四捨五入のほうが大きい場合-0.4をY軸にする
		float targetY;
		if(rounded > floored){
			targetY = 0.8f * rounded - 0.4f;
		}else{
			targetY = 0.8f * rounded + 0.4f;
		}
		
		// The floor index is passed on as the selected row.
		iTween.MoveTo(gameObject,iTween.Hash("y", targetY, "speed", 4, "oncomplete", "ClctCtr", "oncompletetarget", gameObject, "oncompleteparams", floored, "easeType", "linear"));
	}
	
	// キャラクターコレクション
	private void ClctCtr(int row){
		// objectの卵タイプのno=floatデータが、1から始まってるので-1している
		no = row - 1;

		// Charaの非表示
		GameObject.Find("Chara" + no).renderer.enabled = false;
		
		// ClctChangeCtr呼び出し
		ClctScene.SendMessage("ChangeChara", no);
	}

	// 移動する時の処理
	private void Move(Vector3 direction){

		// The viewport corners (0,0) and (1,1), converted to world space, give the visible bounds
		// used for the x clamp.
		Vector2 min = Camera.main.ViewportToWorldPoint (new Vector3 (0,0));
		Vector2 max = Camera.main.ViewportToWorldPoint (new Vector3 (1,1));

		// 現在のキャラクターの座標を求める  
        Vector3 pos = transform.position;

		pos.x = Mathf.Clamp(pos.x, min.x, max.x);
		// The floor of 0.9 is higher than the fling floor of 0 in MouseUp, so each frame holds the
		// list at 0.9 or above.
		pos.y = Mathf.Clamp(pos.y, yMin, yMax);

		transform.position = pos;

	}


}
