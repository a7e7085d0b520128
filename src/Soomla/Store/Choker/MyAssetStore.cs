/*
 * Store asset set for the Soomla store, at version 0, with no virtual currencies or currency
 * packs, twelve single-use goods and one category listing them all. Each good pairs a Soomla item
 * id from the Soomla_IAP constants with a market product id from the Actual_IAP constants and a
 * price. GetGoods and GetCategories return static fields, so the goods and the category are built
 * once by static initializers and shared by every call.
 */
using System.Collections.Generic;
using Soomla;
using Soomla.Store;

namespace Soomla.Store.Choker {

public class MyAssetStore : IStoreAssets {

	public int GetVersion() {
		return 0;
	}

	/// <summary>
	/// Returns an empty array rather than null, so callers can iterate without a null check.
	/// </summary>
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[] {};
	}

	/// <summary>
	/// Lists six gold bar goods, then six coin goods, in the same order as GENERAL_CATEGORY.
	/// </summary>
	public VirtualGood[] GetGoods() {
		return new VirtualGood[] {BUY_GOLDBARS_10, BUY_GOLDBARS_25, 
		BUY_GOLDBARS_50, BUY_GOLDBARS_330, BUY_GOLDBARS_830, BUY_GOLDBARS_1660,
		BUYCoins_855000, BUYCoins_4350000, BUYCoins_8700000, BUYCoins_72000000, BUYCoins_339000000, BUYCoins_685000000, 
		};
	}

	/// <summary>
	/// Also empty: no currency packs are defined.
	/// </summary>
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[] {};
	}

	public VirtualCategory[] GetCategories() {
		// The single category covers every good, so each good belongs to exactly one category.
		return new VirtualCategory[]{GENERAL_CATEGORY};
	}


	/// <summary>
	/// Product ids known to the platform store. PurchaseWithMarket below charges through these ids,
	/// so each must match a product set up in that store.
	/// </summary>
	public  const  string   Actual_IAP_GOLDBARS_10     =  "actual_iap_goldbars_10";
	public  const  string   Actual_IAP_GOLDBARS_25     =  "actual_iap_goldbars_25";
	public  const  string   Actual_IAP_GOLDBARS_50     =  "actual_iap_goldbars_50";
	public  const  string   Actual_IAP_GOLDBARS_330    =  "actual_iap_goldbars_330";
	public  const  string   Actual_IAP_GOLDBARS_830    =  "actual_iap_goldbars_830";
	public  const  string   Actual_IAP_GOLDBARS_1660   =  "actual_iap_goldbars_1660";

	public  const  string   Actual_IAP_ChokerCoins_855000       =  "actual_iap_chokercoins_855000";
	public  const  string   Actual_IAP_ChokerCoins_4350000      =  "actual_iap_chokercoins_4350000";
	public  const  string   Actual_IAP_ChokerCoins_8700000      =  "actual_iap_chokercoins_8700000";
	public  const  string   Actual_IAP_ChokerCoins_72000000     =  "actual_iap_chokercoins_72000000";
	public  const  string   Actual_IAP_ChokerCoins_339000000    =  "actual_iap_chokercoins_339000000";
	public  const  string   Actual_IAP_ChokerCoins_685000000    =  "actual_iap_chokercoins_685000000";

	/// <summary>
	/// Item ids under which Soomla tracks each good. These ids, not the market ids, identify a good
	/// inside the app.
	/// </summary>
	public  const  string   Soomla_IAP_GOLDBARS_10     =  "Soomla_IAP_GOLDBARS_10";
	public  const  string   Soomla_IAP_GOLDBARS_25     =  "Soomla_IAP_GOLDBARS_25";
	public  const  string   Soomla_IAP_GOLDBARS_50     =  "Soomla_IAP_GOLDBARS_50";
	public  const  string   Soomla_IAP_GOLDBARS_330    =  "Soomla_IAP_GOLDBARS_330";
	public  const  string   Soomla_IAP_GOLDBARS_830    =  "Soomla_IAP_GOLDBARS_830";
	public  const  string   Soomla_IAP_GOLDBARS_1660   =  "Soomla_IAP_GOLDBARS_1660";

	public  const  string   Soomla_IAP_ChokerCoins_855000       =  "Soomla_IAP_ChokerCoins_855000";
	public  const  string   Soomla_IAP_ChokerCoins_4350000      =  "Soomla_IAP_ChokerCoins_4350000";
	public  const  string   Soomla_IAP_ChokerCoins_8700000      =  "Soomla_IAP_ChokerCoins_8700000";
	public  const  string   Soomla_IAP_ChokerCoins_72000000     =  "Soomla_IAP_ChokerCoins_72000000";
	public  const  string   Soomla_IAP_ChokerCoins_339000000    =  "Soomla_IAP_ChokerCoins_339000000";
	public  const  string   Soomla_IAP_ChokerCoins_685000000    =  "Soomla_IAP_ChokerCoins_685000000";



	/** Virtual Goods **/

	public static VirtualGood BUY_GOLDBARS_10 = new SingleUseVG(
		"10 Golds Bars", "Buy 10 gold bars to use.", Soomla_IAP_GOLDBARS_10, new PurchaseWithMarket(Actual_IAP_GOLDBARS_10, 0.99));

	/// <summary>
	/// The arguments are display name, description, Soomla item id, and a market purchase with
	/// product id and price. A single-use good can be bought repeatedly, and each purchase adds one
	/// unit.
	/// </summary>
	public static VirtualGood BUY_GOLDBARS_25 = new SingleUseVG(
		"20 Golds Bars", "Buy 10 gold bars to use.", Soomla_IAP_GOLDBARS_25, new PurchaseWithMarket(Actual_IAP_GOLDBARS_25, 1.99));

	public static VirtualGood BUY_GOLDBARS_50 = new SingleUseVG(
		"10 Golds Bars", "Buy 10 gold bars to use.", Soomla_IAP_GOLDBARS_50, new PurchaseWithMarket(Actual_IAP_GOLDBARS_50, 0.99));

	public static VirtualGood BUY_GOLDBARS_330 = new SingleUseVG(
		"20 Golds Bars", "Buy 10 gold bars to use.", Soomla_IAP_GOLDBARS_330, new PurchaseWithMarket(Actual_IAP_GOLDBARS_330, 1.99));

	public static VirtualGood BUY_GOLDBARS_830 = new SingleUseVG(
		"10 Golds Bars", "Buy 10 gold bars to use.", Soomla_IAP_GOLDBARS_830, new PurchaseWithMarket(Actual_IAP_GOLDBARS_830, 0.99));

	public static VirtualGood BUY_GOLDBARS_1660 = new SingleUseVG(
		"20 Golds Bars", "Buy 10 gold bars to use.", Soomla_IAP_GOLDBARS_1660, new PurchaseWithMarket(Actual_IAP_GOLDBARS_1660, 1.99));


	/// <summary>
	/// The coin goods follow the same pattern, using the ChokerCoins ids.
	/// </summary>
	public static VirtualGood BUYCoins_855000 = new SingleUseVG(
		"10 Golds Bars", "Buy 10 gold bars to use.", Soomla_IAP_ChokerCoins_855000, new PurchaseWithMarket(Actual_IAP_ChokerCoins_855000, 0.99));

	public static VirtualGood BUYCoins_4350000 = new SingleUseVG(
		"20 Golds Bars", "Buy 10 gold bars to use.", Soomla_IAP_ChokerCoins_4350000, new PurchaseWithMarket(Actual_IAP_ChokerCoins_4350000, 1.99));

	public static VirtualGood BUYCoins_8700000 = new SingleUseVG(
		"10 Golds Bars", "Buy 10 gold bars to use.", Soomla_IAP_ChokerCoins_8700000, new PurchaseWithMarket(Actual_IAP_ChokerCoins_8700000, 0.99));

	public static VirtualGood BUYCoins_72000000 = new SingleUseVG(
		"20 Golds Bars", "Buy 10 gold bars to use.", Soomla_IAP_ChokerCoins_72000000, new PurchaseWithMarket(Actual_IAP_ChokerCoins_72000000, 1.99));

	public static VirtualGood BUYCoins_339000000 = new SingleUseVG(
		"10 Golds Bars", "Buy 10 gold bars to use.", Soomla_IAP_ChokerCoins_339000000, new PurchaseWithMarket(Actual_IAP_ChokerCoins_339000000, 0.99));

	public static VirtualGood BUYCoins_685000000 = new SingleUseVG(
		"20 Golds Bars", "Buy 10 gold bars to use.", Soomla_IAP_ChokerCoins_685000000, new PurchaseWithMarket(Actual_IAP_ChokerCoins_685000000, 1.99));




	/// <summary>
	/// Lists the goods through their string forms, since each good + "" calls ToString. This field
	/// must stay below the goods it reads, because static initializers run in text order and a good
	/// not yet set would add an empty string.
	/// </summary>
	public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
		"General", new List<string>(new string[]{
			BUY_GOLDBARS_10   + "", BUY_GOLDBARS_25  + "" , 
			BUY_GOLDBARS_50   + "", BUY_GOLDBARS_330 + "" , 
			BUY_GOLDBARS_830  + "", BUY_GOLDBARS_1660+ "" ,BUYCoins_855000+ "" ,BUYCoins_4350000+ ""  ,
			BUYCoins_8700000+ ""   ,BUYCoins_72000000+ ""  ,BUYCoins_339000000+ ""   ,BUYCoins_685000000+ ""  
		}));
}

}
