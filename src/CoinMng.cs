/*
 * Animates a pickup and applies it when the character touches it during play. A coin drops 0.2
 * units with a bounce and then spins, and on contact it raises the coin count. Speed and mini
 * items start timed effects on GmMng. Every collected pickup is deactivated.
 */
using UnityEngine;
using System.Collections;

public class CoinMng : MonoBehaviour {

	public GmMng gmMng;

	void Awake()
	{
		StartCoroutine("Animation");
	}

	IEnumerator Animation()
	{
		yield return new WaitForEndOfFrame();

		// Only coins get the drop; every pickup gets the endless 180-degree spin.
		if(name == "CoinObj(Clone)"){
			float plusY = gameObject.transform.position.y - 0.2f;
			iTween.MoveTo(gameObject, iTween.Hash("y", plusY, "easeType", iTween.EaseType.easeOutBounce));
			yield return new WaitForSeconds(0.2f);
		}

		iTween.RotateTo(gameObject, iTween.Hash("y", 180, "time", 2.0, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		if(c.name == "Chara" && GmMng.startFlag == true){
			if(name == "CoinObj(Clone)"){
				GmMng.CoinCnt++;
				gmMng.CoinCntCtr();
				if(PlayerPrefs.GetInt("setSoundFlag") == 0) SoundMng.getCoin.Play();
				gameObject.SetActive(false);
			}
			if(name == "SpeedObj(Clone)"){
				gmMng.StartCoroutine("SpeedItemGet");
				gameObject.SetActive(false);
			}
			if(name == "MiniObj(Clone)"){
				gmMng.StartCoroutine("MiniItemGet");
				gameObject.SetActive(false);
			}

		}
	}
}
