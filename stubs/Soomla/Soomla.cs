// Stand-in for Soomla Store (billing): the members ShopCtl uses. It answers unpaid: every purchase is cancelled.
using System;
using System.Collections.Generic;

namespace Soomla.Store {

	/// <summary>A product the store sells, known by its product id.</summary>
	public class PurchasableVirtualItem {
		public readonly string ItemId;

		public PurchasableVirtualItem(string itemId) { ItemId = itemId; }
	}

	/// <summary>The game's product list, handed to SoomlaStore.Initialize.</summary>
	public interface IStoreAssets {
		PurchasableVirtualItem[] GetPurchasableItems();
	}

	/// <summary>
	/// The store's callbacks. Nothing here ever raises OnMarketPurchase: only a test's own call
	/// reports a paid purchase (its last argument is the raw purchase text, JSON with "orderId").
	/// </summary>
	public static class StoreEvents {
		public static Action OnSoomlaStoreInitialized;
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>, string> OnMarketPurchase;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
	}

	public static class SoomlaStore {
		internal static readonly Dictionary<string, PurchasableVirtualItem> Items = new Dictionary<string, PurchasableVirtualItem>();

		public static bool Initialized { get; private set; }

		/// <summary>Keeps the products, then raises OnSoomlaStoreInitialized.</summary>
		public static bool Initialize(IStoreAssets storeAssets) {
			Items.Clear();
			foreach (var item in storeAssets.GetPurchasableItems())
				Items[item.ItemId] = item;
			Initialized = true;
			if (StoreEvents.OnSoomlaStoreInitialized != null) StoreEvents.OnSoomlaStoreInitialized();
			return true;
		}

		/// <summary>No billing service to keep open here.</summary>
		public static void StartIabServiceInBg() { }
		public static void StopIabServiceInBg() { }
	}

	public static class StoreInventory {
		/// <summary>
		/// A known product: logs the unpaid purchase and raises OnMarketPurchaseCancelled at once.
		/// An unknown one (or a store not initialised) throws.
		/// </summary>
		public static void BuyItem(string itemId) {
			PurchasableVirtualItem item;
			if (!SoomlaStore.Items.TryGetValue(itemId ?? "", out item))
				throw new ArgumentException("billing: unknown item " + itemId);
			UnityEngine.Debug.Log("billing: purchase of " + itemId + " cancelled (unpaid)");
			if (StoreEvents.OnMarketPurchaseCancelled != null) StoreEvents.OnMarketPurchaseCancelled(item);
		}
	}
}
