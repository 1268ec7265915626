/*
 *  TapeMng.cs
 *
 */

using UnityEngine;

public class TapeMng : MonoBehaviour {

	public Color32[] color;

	void Awake(){
		// 色をランダムに変える
		int rand = Random.Range(0, color.Length);
		// Random.Range(0, Length) can pick any entry, so color must hold at least one.
		GetComponent<SpriteRenderer>().color = color[rand];

		FallCtr();
	}

	private void FallCtr(){
		// 下に落ちる
		iTween.RotateTo(gameObject, iTween.Hash("y", 180, "time", 2d, "loopType", iTween.LoopType.pingPong, "easeType", "linear"));
		// The object flips about y every 2 s while it falls to y -7 over 3 s, then HideCtr
		// deactivates it.
		iTween.MoveTo(gameObject, iTween.Hash("y", -7, "time", 3d, "oncomplete", "HideCtr", "oncompletetarget", gameObject, "easeType", "linear"));
	}

	private void HideCtr(){
		gameObject.SetActive(false);
	}
}
