// Stand-in for the billing plug-in (Soomla) and the app-store page: nobody pays here, so every purchase
// is cancelled and nothing is owned. Only a test's own call (StoreInventory.paid, internal) can make
// the store answer paid; no start, setting, command or input can.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
	public class PurchaseWithMarket
	{
		public readonly string ProductId;
		public readonly double Price;
		public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
	}

	public class PurchasableVirtualItem
	{
		public readonly string Name, Description, ItemId;
		public PurchasableVirtualItem(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
		public override string ToString() => ItemId;
	}

	public class VirtualGood : PurchasableVirtualItem
	{
		public readonly PurchaseWithMarket PurchaseType;
		public VirtualGood(string name, string description, string itemId, PurchaseWithMarket purchaseType) : base(name, description, itemId) { PurchaseType = purchaseType; }
	}

	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseWithMarket purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCurrency { }
	public class VirtualCurrencyPack { }
	public class VirtualCategory { }

	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public static class StoreEvents
	{
		public static event Action OnSoomlaStoreInitialized, OnBillingNotSupported, OnRestoreTransactionsStarted;
		public static event Action<PurchasableVirtualItem> OnItemPurchaseStarted, OnMarketPurchaseCancelled;
		public static event Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static event Action<bool> OnRestoreTransactionsFinished;

		internal static void Initialized() => OnSoomlaStoreInitialized?.Invoke();
		internal static void PurchaseStarted(PurchasableVirtualItem item) => OnItemPurchaseStarted?.Invoke(item);
		internal static void Cancelled(PurchasableVirtualItem item) => OnMarketPurchaseCancelled?.Invoke(item);
		internal static void Purchased(PurchasableVirtualItem item)
		{
			OnMarketPurchase?.Invoke(item, "", new Dictionary<string, string>());
			OnItemPurchased?.Invoke(item, "");
		}
		internal static void Restored()
		{
			OnRestoreTransactionsStarted?.Invoke();
			OnRestoreTransactionsFinished?.Invoke(true);
		}
	}

	public static class SoomlaStore
	{
		internal static IStoreAssets assets;

		public static void Initialize(IStoreAssets storeAssets)
		{
			assets = storeAssets;
			Debug.Log("[store] initialized with " + storeAssets.GetGoods().Length + " goods");
			StoreEvents.Initialized();
		}

		public static void StartIabServiceInBg() => Debug.Log("[store] billing service started");
		public static void StopIabServiceInBg() => Debug.Log("[store] billing service stopped");

		public static void RestoreTransactions()
		{
			// Restoring contacts no store: the started event and a finished event with true fire
			// at once.
			Debug.Log("[store] restore: nothing to restore");
			StoreEvents.Restored();
		}
	}

	public static class StoreInventory
	{
		internal static bool paid;
		static readonly HashSet<string> owned = new HashSet<string>();

		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = SoomlaStore.assets.GetGoods().First(g => g.ItemId == itemId);
			StoreEvents.PurchaseStarted(item);
			Debug.Log("[store] buy " + itemId + ": " + (paid ? "paid" : "not paid"));
			// Soomla hands the purchase to the market and reports later, but here the start event
			// and then the cancel or purchase event fire before BuyItem returns.
			if (!paid)
			{
				StoreEvents.Cancelled(item);
				return;
			}
			owned.Add(itemId);
			StoreEvents.Purchased(item);
		}

		public static int GetItemBalance(string itemId) => owned.Contains(itemId) ? 1 : 0;
	}
}

// The app store's product page (iPhone only).
public static class storeManager
{
	public static void showStoreWithProduct(string productId) => Debug.Log("[app store] product " + productId);
}
