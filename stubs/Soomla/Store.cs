// Stand-in for the Soomla store SDK (outside library): the store, its inventory and its events. No market is
// reached: a buy request stays pending and a restore finds nothing. Only a test's own call,
// SoomlaStore.TestCompletePurchase, makes a pending purchase succeed; it then raises the events as the store would.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public static class SoomlaStore
	{
		internal static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
		internal static readonly Dictionary<string, int> balances = new Dictionary<string, int>();
		static readonly List<string> pending = new List<string>();

		static SoomlaStore() { EngineHost.OnReset += Clear; }
		static void Clear() { items.Clear(); balances.Clear(); pending.Clear(); }

		/// <summary>Loads the game's economy. Balances are kept across a second Initialize, as the store's
		/// own storage would keep them.</summary>
		public static bool Initialize(IStoreAssets storeAssets)
		{
			foreach (VirtualItem i in storeAssets.GetCurrencies()) items[i.ItemId] = i;
			foreach (VirtualItem i in storeAssets.GetGoods()) items[i.ItemId] = i;
			foreach (VirtualItem i in storeAssets.GetCurrencyPacks()) items[i.ItemId] = i;
			Debug.Log("SoomlaStore: initialized with " + items.Count + " items (version " + storeAssets.GetVersion() + ")");
			return true;
		}

		/// <summary>Asks the market for earlier purchases. The market here has none to give back.</summary>
		public static void RestoreTransactions()
		{
			StoreEvents.RestoreTransactionsFinished(true);
		}

		/// <summary>The item ids of buy requests the market has not answered.</summary>
		public static IList<string> PendingPurchases { get { return pending.AsReadOnly(); } }

		internal static void RequestPurchase(PurchasableVirtualItem item)
		{
			if (!(item.PurchaseType is PurchaseWithMarket)) throw new NotSupportedException("Only market purchases: " + item.ItemId);
			pending.Add(item.ItemId);
			Debug.Log("SoomlaStore: buy request for " + item.ItemId + " sent; the store answers unpaid");
		}

		/// <summary>Test call: the market answers the pending buy request for itemId as paid. The good is given
		/// (OnGoodBalanceChanged), then OnMarketPurchase is raised.</summary>
		public static void TestCompletePurchase(string itemId)
		{
			if (!pending.Remove(itemId)) throw new InvalidOperationException("No buy request is pending for " + itemId);
			PurchasableVirtualItem pvi = (PurchasableVirtualItem)items[itemId];
			int balance = StoreInventory.GetItemBalance(itemId);
			int added = pvi is LifetimeVG && balance > 0 ? 0 : 1;
			balances[itemId] = balance + added;
			VirtualGood good = pvi as VirtualGood;
			if (good != null) StoreEvents.GoodBalanceChanged(good, balance + added, added);
			StoreEvents.MarketPurchase(pvi, "", new Dictionary<string, string>());
		}
	}

	public static class StoreInventory
	{
		/// <summary>Sends a buy request to the market for a known item.</summary>
		public static void BuyItem(string itemId)
		{
			StoreInventory.Find(itemId);
			SoomlaStore.RequestPurchase((PurchasableVirtualItem)SoomlaStore.items[itemId]);
		}

		public static int GetItemBalance(string itemId)
		{
			Find(itemId);
			int b;
			return SoomlaStore.balances.TryGetValue(itemId, out b) ? b : 0;
		}

		static void Find(string itemId)
		{
			if (!SoomlaStore.items.ContainsKey(itemId))
				throw new InvalidOperationException("Soomla: no item with id " + itemId + " (is the store initialized?)");
		}
	}

	public static class StoreEvents
	{
		public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static event Action<VirtualGood, int, int> OnGoodBalanceChanged;
		public static event Action<bool> OnRestoreTransactionsFinished;

		static StoreEvents() { EngineHost.OnReset += Clear; }
		static void Clear() { OnMarketPurchase = null; OnGoodBalanceChanged = null; OnRestoreTransactionsFinished = null; }

		internal static void MarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
		{
			if (OnMarketPurchase != null) OnMarketPurchase(pvi, payload, extra);
		}
		internal static void GoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
		{
			if (OnGoodBalanceChanged != null) OnGoodBalanceChanged(good, balance, amountAdded);
		}
		internal static void RestoreTransactionsFinished(bool success)
		{
			if (OnRestoreTransactionsFinished != null) OnRestoreTransactionsFinished(success);
		}
	}
}
