// Stand-in for the Soomla store (Soomla.Store), written for this project: the asset types that
// MyAssetStore builds, and a store that registers them and buys from them. As billing it answers
// unpaid: a market purchase is not completed unless a test's own call sets SoomlaStore.AnswerPaid.
namespace Soomla.Store
{
	public interface IStoreAssets
	{
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
	}

	public abstract class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		/// <summary>
		/// Product id and price are discarded; the real type keeps them for the market purchase.
		/// </summary>
		public PurchaseWithMarket(string productId, double price) { }
	}

	public class VirtualItem
	{
		public readonly string ItemId;

		/// <summary>
		/// Name and description are not kept here, unlike the real item.
		/// </summary>
		protected VirtualItem(string name, string description, string itemId)
		{
			ItemId = itemId;
		}
	}

	public class PurchasableVirtualItem : VirtualItem
	{
		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId) { }
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public VirtualCurrencyPack(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCategory
	{
		/// <summary>
		/// Both arguments are ignored; the real category keeps its name and its item ids.
		/// </summary>
		public VirtualCategory(string name, List<string> goodItemIds) { }
	}

	public class VirtualItemNotFoundException : Exception
	{
		public VirtualItemNotFoundException(string itemId) : base("Virtual item was not found: " + itemId) { }
	}

	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
	}

	public static class SoomlaStore
	{
		static readonly Dictionary<string, PurchasableVirtualItem> items = new Dictionary<string, PurchasableVirtualItem>();

		/// <summary>The billing stand-in's answer: false (unpaid) unless a test sets it.</summary>
		public static bool AnswerPaid;

		public static bool Initialize(IStoreAssets storeAssets)
		{
			items.Clear();
			foreach (VirtualGood good in storeAssets.GetGoods())
				items[good.ItemId] = good;
			foreach (VirtualCurrencyPack pack in storeAssets.GetCurrencyPacks())
				items[pack.ItemId] = pack;
			return true;
		}

		public static void Reset()
		{
			items.Clear();
			AnswerPaid = false;
			StoreEvents.OnMarketPurchase = null;
		}

		internal static void Buy(string itemId, string payload)
		{
			if (!items.TryGetValue(itemId, out PurchasableVirtualItem item))
				throw new VirtualItemNotFoundException(itemId);
			if (AnswerPaid)
				StoreEvents.OnMarketPurchase?.Invoke(item, payload, new Dictionary<string, string>());
		}
	}

	public static class StoreInventory
	{
		public static void BuyItem(string itemId, string payload = "") => SoomlaStore.Buy(itemId, payload);
	}
}

namespace Soomla.Store.BusinessLogic { }
