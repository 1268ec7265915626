/*
 * Shows how-to text in Japanese or English by system language. howtoFlag keeps the settings back
 * key idle until SettingScene's Wait, sent on destroy, clears it.
 */
using UnityEngine;

public class HotoMng : MonoBehaviour {
	public GameObject SettingScene, TextEn, TextJp;
	
	void Awake () {
		SettingMng.howtoFlag = true;
		if (Application.systemLanguage.ToString() == "Japanese") {
			TextJp.SetActive(true);
		} else {
			TextEn.SetActive(true);
		}
	}
	
	void OnDestroy() {
		SettingScene.SendMessage("Wait");
	}
	
	void Update() {
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown (KeyCode.Escape)) {
			Destroy(this.gameObject);
		}
	}
}
