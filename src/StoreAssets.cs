using System;

using Soomla.Store;
using UnityEngine;
using Soomla;

/// <summary>
/// This class defines our game's economy, which contains virtual goods, currencies and
/// virtual categories.
/// </summary>
public class StoreAssets : IStoreAssets {
	public const String NOADS_ITEM_ID      			= "emotag_noads";

	/// <summary>
	/// Lifetime good: bought once and kept. Its id must equal NOADS_ITEM_ID and the strings used in
	/// PurchaseMng.
	/// </summary>
	public static VirtualGood NoAds = new LifetimeVG(
		"NoAds",  				// name
		"Ads Non Display", 		// description
		"emotag_noads",  		// item id
		new PurchaseWithMarket(
			"emotag_noads", 	// 上の文字と一致させる
			1.99d));

	/** IStoreAssets Methods **/

	public int GetVersion() {
		// Raise this number whenever the goods list changes.
		return 0;
	}

	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{};
	}

	public VirtualGood[] GetGoods() {
		return new VirtualGood[] {NoAds};
	}

	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{};
	}

	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{};
	}
}
