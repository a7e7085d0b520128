// Stand-in for the Soomla store (Soomla.Store), written for this project: the asset types that
// MyAssetStore builds, and a store that registers them and buys from them. As billing it answers
// unpaid: a market purchase is cancelled unless a test's own call sets SoomlaStore.AnswerPaid.
namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public readonly string ProductId;
		public readonly double Price;

		public PurchaseWithMarket(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}

	public class VirtualItem
	{
		public readonly string Name;
		public readonly string Description;
		public readonly string ItemId;

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}
	}

	public class PurchasableVirtualItem : VirtualItem
	{
		public readonly PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}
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
		public readonly string Name;
		public readonly List<string> GoodItemIds;

		public VirtualCategory(string name, List<string> goodItemIds)
		{
			Name = name;
			GoodItemIds = goodItemIds;
		}
	}

	public class VirtualItemNotFoundException : Exception
	{
		public VirtualItemNotFoundException(string itemId) : base("Virtual item was not found: " + itemId) { }
	}

	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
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
			StoreEvents.OnMarketPurchaseCancelled = null;
		}

		internal static void Buy(string itemId, string payload)
		{
			if (!items.TryGetValue(itemId, out PurchasableVirtualItem item))
				throw new VirtualItemNotFoundException(itemId);
			if (AnswerPaid)
				StoreEvents.OnMarketPurchase?.Invoke(item, payload, new Dictionary<string, string>());
			else
				StoreEvents.OnMarketPurchaseCancelled?.Invoke(item);
		}
	}

	public static class StoreInventory
	{
		public static void BuyItem(string itemId, string payload = "") => SoomlaStore.Buy(itemId, payload);
	}
}

namespace Soomla.Store.BusinessLogic { }
