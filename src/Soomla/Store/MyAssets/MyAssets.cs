/// <summary>
/// MyAssets.cs
///
/// This class defines your game's economy. It basically tells the SDK
/// what to load into the game economy: Virtual currencies, goods, etc.
/// Like in any other file, you can change things in here whenever you
/// like. However, keep in mind that your users might have your previous
/// economy stored on their devices, including their balances, purchases,
/// and etc. Therefore, it is best if you don't change too many things in
/// your economy and always try to be backwards compatible.
/// </summary>

using System;

namespace Soomla.Store.MyAssets {
	/**
	 Your game's virtual assets.
	 This class is used by the SDK to define your game's economy: Virtual
	 Currencies, goods, etc.
	*/
	public class MyAssets : IStoreAssets {
	
		/**
		 Static fields
		*/

		public const string UPGRADE_FULL_VERSION_ITEM_ID   = "com.lanlanex.aladdinupgrade.a";
	
		/**
		 Virtual goods
		*/
		public static VirtualGood UPGRADE_FULL_VERSION = new LifetimeVG(
			"Upgrade to Full Version", // Name
			"Upgrading will unlcock all content in the app.", // Description
			UPGRADE_FULL_VERSION_ITEM_ID,    // Item ID

			/** Purchase type = PurchaseWithMarket */
			new PurchaseWithMarket(
				UPGRADE_FULL_VERSION_ITEM_ID		// App market's item ID
				, 2.99	// The price in USD
				)
			);		
	
	
		/// <summary>
		/// Version of this economy definition as reported to the store SDK.
		/// </summary>
		public int GetVersion() {
			return 0;
		}

		/** Currencies **/
		
		public VirtualCurrency[] GetCurrencies() {
			return new VirtualCurrency[]{};
		}
		
		/** Goods **/
		public VirtualGood[] GetGoods() {
				// The only good is the lifetime full-version unlock; no currencies, packs or
				// categories are defined.
				return new VirtualGood[]{UPGRADE_FULL_VERSION};
			}
		
		/** Currency Packs **/
		
		public VirtualCurrencyPack[] GetCurrencyPacks() {
			return new VirtualCurrencyPack[]{};
		}
		
		/** Virtual Item Categories **/
		
		public VirtualCategory[] GetCategories() {
			return new VirtualCategory[]{};
		}
		
	}
}
