// Stand-in for the Soomla store (Soomla.Store, a billing service, not rebuilt). The market answers
// unpaid: a purchase raises no event unless the host's side has set marketPays.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public class PurchasableVirtualItem
	{
		public string ItemId { get; private set; }

		public PurchasableVirtualItem(string itemId) { ItemId = itemId; }
	}

	public interface IStoreAssets
	{
		PurchasableVirtualItem[] GetCurrencyPacks();
	}

	public static class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized;
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
	}

	public static class SoomlaStore
	{
		public static bool Initialized;
		// The market's side: whether a purchase is paid. Only a test sets it.
		public static bool marketPays;
		public static bool iabServiceStarted;
		internal static IStoreAssets assets;

		public static void Initialize(IStoreAssets storeAssets)
		{
			assets = storeAssets;
			Initialized = true;
			if (StoreEvents.OnSoomlaStoreInitialized != null)
				StoreEvents.OnSoomlaStoreInitialized();
		}

		public static void StartIabServiceInBg() { iabServiceStarted = true; }

		public static void StopIabServiceInBg() { iabServiceStarted = false; }
	}

	public static class StoreInventory
	{
		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = SoomlaStore.assets == null ? null : Array.Find(SoomlaStore.assets.GetCurrencyPacks(), i => i.ItemId == itemId);
			if (item == null)
				throw new Exception("Couldn't find a purchasable item with itemId: " + itemId);
			if (SoomlaStore.marketPays && StoreEvents.OnMarketPurchase != null)
				StoreEvents.OnMarketPurchase(item, "", new Dictionary<string, string>());
		}
	}
}
