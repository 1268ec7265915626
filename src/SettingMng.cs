/*
 * Controls the settings screen as a modal. Awake sets StartMng.modalFlag, and Start picks Japanese
 * or English texts for the no-ads purchase dialog. ShowAlert opens that dialog: confirming buys
 * the no-ads item, cancelling clears CmnMng.processFlag. NoAdsCtr applies the purchase state, and
 * destroying the screen runs StartMng.Wait.
 */
using UnityEngine;
using System.Collections;
using Soomla.Store;

public class SettingMng : MonoBehaviour {
	static System.Action<bool> lz;
	public StartMng startMng;
	public GameObject NoAdsBtn;
	string NoAdTitle, NoAdText;
	string[] BtnTexts;
	/// <summary>
	/// True while the how-to screen is open, so Update ignores the back key. HotoMng sets it and
	/// Wait clears it.
	/// </summary>
	public static bool howtoFlag;
	
	void Awake () {
		StartMng.modalFlag = true;
		howtoFlag = false;	
	}
	
	void Start() {
		if (Application.systemLanguage.ToString() == "Japanese") {
			NoAdTitle = "広告非表示";
			NoAdText = "すべての広告を非表示にします。購入後もコイン獲得用の動画は閲覧可能です。";
			BtnTexts = new string[]{"購入(¥240)", "購入を復元", "キャンセル"};
		} else {
			NoAdTitle = "Remove Ads";
			NoAdText = "Remove All Ads. After purchase you can view videos for earn coin.";
			BtnTexts = new string[]{"Buy $1.99", "Restore", "Cancel"};
		}
		DialogManager.Instance.SetLabel(BtnTexts[0], BtnTexts[2], BtnTexts[2]);
	}
	
	public void ShowAlert() {
		DialogManager.Instance.ShowSelectDialog(NoAdTitle, NoAdText, 
			(bool result) => {
				Debug.Log("NoAdTitle: "+result);
				if (result) {
					Soomla.Store.StoreInventory.BuyItem(StoreAssets.NoAds.ItemId);
				} else {
					Debug.Log("Click Cancel");
					CmnMng.processFlag = false;
				}
				return ;
			}
		);
	}
	
	void AlertDismissed(int alertTag, int buttonIndex, string string0, string string1) {
		Debug.Log ("AlertDismissed!!");
		// Index 0 cancels, 1 buys and 2 restores purchases. Any other index only clears
		// processFlag.
		if (buttonIndex == 0) {
			Debug.Log("Click Cancel");
			CmnMng.processFlag = false;
		} else if (buttonIndex == 1) {
			Debug.Log("Click Buy");
			Soomla.Store.StoreInventory.BuyItem(StoreAssets.NoAds.ItemId);
		} else if (buttonIndex == 2) {
			Debug.Log("Click Restore");
			Soomla.Store.SoomlaStore.RestoreTransactions();
		} else {
			CmnMng.processFlag = false;
		}
	}
	
	public void NoAdsCtr () {
		// A pref of 0 means not bought, so only processFlag is cleared. Otherwise the no-ads
		// button is disabled and drawn pressed, and banner ads are removed.
		if (PlayerPrefs.GetInt ("setNoAdsFlag") == 0) {
			CmnMng.processFlag = false;
		} else {
			NoAdsBtn.GetComponent<Collider2D>().enabled = false;
			NoAdsBtn.GetComponent<SettingMenu>().MouseDownCtr();
			ADGUnitySDK_BN.hideADG();
			GameObject.Find ("AdMobManager").GetComponent<AdMobManager>().DestroyBannar();
			CmnMng.processFlag = false;
		}
	}
	
	void OnDestroy() {
		EasyAlert.alertDismissedEvent -= AlertDismissed;
		startMng.StartCoroutine("Wait");
	}
	
	IEnumerator Wait() {
		// Clears howtoFlag 0.5 s after HotoMng sends Wait, so the back key can close settings
		// again only after that gap.
		yield return new WaitForSeconds(0.5f);
		howtoFlag = false;
	}
	
	void Update() {
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown (KeyCode.Escape) && !howtoFlag) {
			CmnMng.processFlag = false;
			Destroy(this.gameObject);
		}
	}
}
