using Soomla.Store;

public class StoreItems : IStoreAssets {
	//The Store's assets: the coin packs that CarShowAnim pays out when the market reports a purchase

	public PurchasableVirtualItem[] GetCurrencyPacks(){
		return new PurchasableVirtualItem[] {
			new PurchasableVirtualItem ("coins_350k"),
			new PurchasableVirtualItem ("coins_550k"),
			new PurchasableVirtualItem ("coins_1000k"),
			new PurchasableVirtualItem ("coins_2250k"),
			new PurchasableVirtualItem ("coins_5000k")
		};
	}
}
