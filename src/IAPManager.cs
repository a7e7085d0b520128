using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;
using Soomla.Store.Choker;

/// <summary>
/// In-app purchases of coins and gold bars through the store; a completed purchase adds them to
/// the player and saves the account.
/// </summary>
public class IAPManager : MonoBehaviour {

	const string CoinsItem = "Soomla_IAP_ChokerCoins_";
	const string GoldsItem = "Soomla_IAP_GOLDBARS_";

	void Start () {
		StoreEvents.OnMarketPurchase += OnMarketPurchase;
		SoomlaStore.Initialize(new MyAssetStore());
	}

	public void BuyChokerCoins_Android (string coins) {
		Buy(CoinsItem + coins);
	}

	public void BuyGoldBars_Android (string golds) {
		Buy(GoldsItem + golds);
	}

	void Buy (string itemId) {
		try {
			StoreInventory.BuyItem(itemId);
		} catch (VirtualItemNotFoundException e) {
			Debug.Log(e.Message);
		}
	}

	void OnMarketPurchase (PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
		if (pvi.ItemId.StartsWith(CoinsItem))
			GameManagerNew.instance.UpdatePlayerCoins(System.Convert.ToDouble(pvi.ItemId.Substring(CoinsItem.Length)));
		else
			GameManagerNew.instance.UpdatePlayerGolds(System.Convert.ToInt32(pvi.ItemId.Substring(GoldsItem.Length)));
		GameManagerNew.instance.UpdateMoney();
	}
}
