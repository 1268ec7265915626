/*
 * Sets up the store with the no-ads product and reacts to its events. Start attaches every handler
 * and then initializes the store with StoreAssets; once it is ready the billing service starts in
 * the background. A market purchase, or a successful restore that finds at least one emotag_noads,
 * stores setNoAdsFlag=1 in PlayerPrefs. Market purchase, cancellation, unsupported billing and
 * finished restore all call PurchaseEnd. PurchaseEnd stops the service, clears CmnMng.processFlag
 * and tells an open setting scene to refresh through NoAdsCtr.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Soomla;
using Soomla.Store;

public class PurchaseMng : MonoBehaviour {
	
	void Start()
	{
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
		StoreEvents.OnItemPurchased += onItemPurchased;
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		StoreEvents.OnBillingNotSupported += onBillingNotSupported;
		StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;

		SoomlaStore.Initialize(new StoreAssets());
	}

	IEnumerator DataCtr(bool flag)
	{
		// Logs the stored no-ads flag 0.3 s after it is started.
		yield return new WaitForSeconds(0.3f);
		Debug.Log("NoAdsFlag: "+PlayerPrefs.GetInt("setNoAdsFlag"));
	}

	public void onSoomlaStoreInitialized () {
		print ("onSoomlaStoreInitialized");
		SoomlaStore.StartIabServiceInBg();
		StartCoroutine("DataCtr", false);
	}

	public void onItemPurchaseStarted (
	PurchasableVirtualItem pvi) {
		print ("Start Purchase!!");
	}

	public void onItemPurchased (
	PurchasableVirtualItem pvi, 
	string payload) {
		// A purchase through this event also sets the flag but, unlike onMarketPurchase, it does
		// not run PurchaseEnd.
		PlayerPrefs.SetInt("setNoAdsFlag", 1);
		print ("onItemPurchasedSuccess!! NoAdsFlag: "+PlayerPrefs.GetInt("setNoAdsFlag")+" Item: " + pvi + " payload :" + payload);
	}

	public void onMarketPurchase (
	PurchasableVirtualItem pvi, 
	string payload, 
	Dictionary<string,string> extra) {
		PlayerPrefs.SetInt("setNoAdsFlag", 1);
		print ("onMarketPurchaseSuccess!! NoAdsFlag: "+PlayerPrefs.GetInt("setNoAdsFlag")+" Item: " + pvi + " payload :" + payload);
		StartCoroutine("DataCtr", true);
		PurchaseEnd();
	}

	public void onMarketPurchaseCancelled (
	PurchasableVirtualItem pvi) {
		print ("Market Purchase Cancelled Item: " + pvi);
		PurchaseEnd();
	}

	public void onBillingNotSupported () {
		print ("Billing Not Supported");
		PurchaseEnd();
	}

	public void onRestoreTransactionsStarted () {
		print ("onRestoreTransactions Started!!");
	}

	public void onRestoreTransactionsFinished (
	bool success) {
		string[] RestoreText = new string[2];
		print ("onRestoreTransactions Finished!! success: " + success);
		if(Application.systemLanguage.ToString() == "Japanese"){
			RestoreText[0] = "購入を復元しました";
			RestoreText[1] = "購入を復元できませんでした";
		}else{
			RestoreText[0] = "Restore Success!";
			RestoreText[1] = "Restore Failed";
		}
		// A failed restore leaves the flag as it was. A successful one sets it only if the
		// inventory holds at least one emotag_noads. PurchaseEnd runs in both cases.
		if(success){
			if(StoreInventory.GetItemBalance("emotag_noads") >= 1){
				print("onRestoreTransactions Success!!");
				PlayerPrefs.SetInt("setNoAdsFlag", 1);
			}else{
				print("onRestoreTransactions Failed!!");
			}
		}
		PurchaseEnd();
	}

	void PurchaseEnd()
	{
		print ("PurchaseMng PurchaseEnd!! Item Blance: " + StoreInventory.GetItemBalance ("emotag_noads"));
		SoomlaStore.StopIabServiceInBg();
		CmnMng.processFlag = false;
		// The message goes out only when a SettingScene clone is present in the scene.
		if(GameObject.Find("SettingScene(Clone)") != null) GameObject.Find("SettingScene(Clone)").SendMessage("NoAdsCtr");
	}

}
