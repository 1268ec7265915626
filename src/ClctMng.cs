/*
 * Runs the character collection screen as a modal over the start screen. Awake shows the selected
 * character's image, rank, size and speed from ClctDB, slides MainMenus and Chara into place, and
 * stacks the list entries. SetEndCtr runs when the slide finishes and re-enables input.
 * ChangeChara switches the shown entry, and CharaSet closes the screen, optionally saving the
 * choice. OnDestroy hands control back to StartMng.
 */
using UnityEngine;
using System.Collections;

public class ClctMng : MonoBehaviour {
	public StartMng startMng;
	public GameObject MainMenus, ClctList, Info, Chara, Rank;
	public GameObject[] MenuBtns, DummyBtn, Clcts;
	public SpriteRenderer[] SizeDigs, SpeedDigs;
	public SpriteRenderer RankText;
	public Sprite[] Nums, Question;
	public Vector3 MMP;
	/// <summary>
	/// Index of the entry on display. Awake starts it at DataMng.ChrNo, ChangeChara replaces it,
	/// and only CharaSet(true) commits it.
	/// </summary>
	public static int no;
	/// <summary>
	/// Keeps the back key from starting CharaSet twice.
	/// </summary>
	bool returnFlag;
	
	void Awake () {
		StartMng.modalFlag = true;
		returnFlag = false;
		MMP = MainMenus.transform.position;
		no = DataMng.ChrNo;
		
		Chara.GetComponent<SpriteRenderer>().sprite = ClctDB.img[no];
		// Column 4 indexes ClctDB.rank. Columns 2 and 3 are size and speed, each drawn in 3
		// digits.
		RankText.sprite = ClctDB.rank[int.Parse(ClctDB.data[no,4])];
		Functions.DispNumber(int.Parse(ClctDB.data[no,2]), 3, SizeDigs, null, Nums);
		Functions.DispNumber(int.Parse(ClctDB.data[no,3]), 3, SpeedDigs, null, Nums);
		
		Clcts[no].GetComponent<Renderer>().enabled = false;
		// SetEndCtr fires after this 1 s slide, so the menu buttons and CmnMng.processFlag stay
		// locked until then.
		iTween.MoveTo(MainMenus, iTween.Hash(
			"y", UIMng.RMMY,	
			"time", 1.0f,
			"oncomplete", "SetEndCtr",
			"oncompletetarget", gameObject,
			"easeType", "linear"
		));
		iTween.MoveTo(Chara, iTween.Hash(
			"x", -1.1,
			"y", 1.2,
			"time", 1.0f,
			"easeType", "linear"
		));
		
		// Entry i drops 0.8*i from its own position, so entry 3 moves down 2.4. Only entries whose
		// "setClctChr"+i pref is 1 get their real image.
		for (int i=0; i<Clcts.Length; i++) {
			Vector3 posi = Clcts[i].transform.position;
			posi.y -= 0.8f*i;
			posi.z = -8.1f;
			Clcts[i].transform.position = posi;
			if (PlayerPrefs.GetInt("setClctChr"+i) == 1) { 
				Clcts[i].GetComponent<SpriteRenderer>().sprite = ClctDB.img[i];
			}
		}
		Vector3 cpos = ClctList.transform.position;
		// Raises the list 0.8 per index to match the entry spacing, so ChrNo 2 gives y 2.8.
		cpos.y = 1.2f+0.8f*DataMng.ChrNo;
		ClctList.transform.position = cpos;
		ClctList.SetActive(true);
		Info.SetActive(true);
		Rank.SetActive(true);
	}
	
	void SetEndCtr() {
		for (int i=0; i<MenuBtns.Length; i++) {
			MenuBtns[i].SendMessage("StatsSet");
		}
		CmnMng.processFlag = false;
	}
	
	void ChangeChara(int n) {
		no = n;
		// Locked entries still set no but show question sprites: Question[1] on all six digits and
		// Question[0] as the image, with the rank hidden and both DummyBtn shown.
		if (PlayerPrefs.GetInt("setClctChr"+n) == 1) {
			RankText.sprite = ClctDB.rank[int.Parse(ClctDB.data[no,4])];
			Rank.SetActive(true);
			Functions.DispNumber(int.Parse(ClctDB.data[no,2]), 3, SizeDigs, null, Nums);
			Functions.DispNumber(int.Parse(ClctDB.data[no,3]), 3, SpeedDigs, null, Nums);
			Chara.GetComponent<SpriteRenderer>().sprite = ClctDB.img[n];
			DummyBtn[0].SetActive(false);
			DummyBtn[1].SetActive(false);
		} else {
			Rank.SetActive(false);
			SizeDigs[0].sprite = Question[1];
			SizeDigs[1].sprite = Question[1];
			SizeDigs[2].sprite = Question[1];
			SpeedDigs[0].sprite = Question[1];
			SpeedDigs[1].sprite = Question[1];
			SpeedDigs[2].sprite = Question[1];
			Chara.GetComponent<SpriteRenderer>().sprite = Question[0];
			DummyBtn[0].SetActive(true);
			DummyBtn[1].SetActive(true);
		}
	}
	
	IEnumerator CharaSet(bool change) {
		ClctList.SetActive(false);
		Info.SetActive(false);
		Rank.SetActive(false);
		startMng.Chara.SetActive(false);
		iTween.MoveTo(MainMenus, iTween.Hash(
			"y", MMP.y,	
			"time", 1.0f,
			"easeType", "linear"
		));
		// The true path stores the pick in DataMng.ChrNo and the "setNowChr" pref, then waits out
		// Chara's 1 s move. The false path hides Chara at once.
		if (change) {
			DataMng.ChrNo = no;
			PlayerPrefs.SetInt("setNowChr",DataMng.ChrNo);
			iTween.MoveTo(Chara, iTween.Hash(
				"x", 0,
				"y", 1.8,
				"time", 1.0f,
				"easeType", "linear"
			));
			yield return new WaitForSeconds(1.0f);
		} else {
			Chara.SetActive(false);
		}
		startMng.CharaSet();
		iTween.ColorTo(gameObject, iTween.Hash(
			"a", 0,
			"time", 0.5f,
			"easeType", "linear"
		));
		CmnMng.processFlag = false;
		
		yield return new WaitForSeconds(0.5f);
		
		// Destroyed only after the 0.5 s fade to alpha 0.
		Destroy(gameObject);
	}
	
	void OnDestroy() {
		// StartMng.Wait clears modalFlag after a delay, so the start screen's back key works
		// again.
		startMng.StartCoroutine("Wait");
	}
	
	void Update() {
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown (KeyCode.Escape) && returnFlag == false) {
			returnFlag = true;
			StartCoroutine("CharaSet", false);
		}
	}
}
