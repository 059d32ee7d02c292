// Stand-in for the Soomla store (billing service). It answers unpaid: every balance starts at 0 and
// is kept in memory only, market (real money) purchases never go through, and coins come only from
// GiveItem, which only tests call.
using System;
using System.Collections.Generic;

namespace Soomla.Store {
	public class InsufficientFundsException : Exception {
		public InsufficientFundsException(string itemId)
			: base("Not enough " + itemId + " to buy this item.") {
		}
	}

	public static class SoomlaStore {
		/// <summary>Registers the game's items. May run again (each title scene load): balances stay.</summary>
		public static void Initialize(IStoreAssets storeAssets) {
			StoreInfo.Register(storeAssets);
		}
	}

	public static class StoreInfo {
		public static List<VirtualGood> Goods = new List<VirtualGood>();
		public static List<VirtualCurrency> Currencies = new List<VirtualCurrency>();
		static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

		internal static void Register(IStoreAssets storeAssets) {
			Goods.Clear();
			Currencies.Clear();
			items.Clear();
			Goods.AddRange(storeAssets.GetGoods());
			Currencies.AddRange(storeAssets.GetCurrencies());
			foreach (VirtualItem item in storeAssets.GetCurrencies()) {
				items[item.ItemId] = item;
			}
			foreach (VirtualItem item in storeAssets.GetGoods()) {
				items[item.ItemId] = item;
			}
			foreach (VirtualItem item in storeAssets.GetCurrencyPacks()) {
				items[item.ItemId] = item;
			}
		}

		/// <summary>Throws when no registered item has this id.</summary>
		public static VirtualItem GetItemByItemId(string itemId) {
			VirtualItem item;
			if (itemId == null || !items.TryGetValue(itemId, out item)) {
				throw new KeyNotFoundException("No store item with id " + itemId);
			}
			return item;
		}
	}

	public static class StoreEvents {
		public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static event Action<PurchasableVirtualItem, string> OnItemPurchased;

		internal static void CurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded) {
			if (OnCurrencyBalanceChanged != null) {
				OnCurrencyBalanceChanged(currency, balance, amountAdded);
			}
		}

		internal static void ItemPurchased(PurchasableVirtualItem item, string payload) {
			if (OnItemPurchased != null) {
				OnItemPurchased(item, payload);
			}
		}
	}

	public static class StoreInventory {
		static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

		public static int GetItemBalance(string itemId) {
			StoreInfo.GetItemByItemId(itemId);
			int balance;
			balances.TryGetValue(itemId, out balance);
			return balance;
		}

		/// <summary>True when the item is priced in another item (coins) and that balance covers the price.</summary>
		public static bool CanAfford(string itemId) {
			PurchaseWithVirtualItem price = PriceOf(StoreInfo.GetItemByItemId(itemId));
			return price != null && GetItemBalance(price.TargetItemId) >= price.Amount;
		}

		/// <summary>
		/// Takes the price and gives the item, then raises OnItemPurchased. Throws
		/// InsufficientFundsException when the coins are short, and throws for anything that is paid
		/// with real money, not for sale, or a lifetime good already owned.
		/// </summary>
		public static void BuyItem(string itemId) {
			VirtualItem item = StoreInfo.GetItemByItemId(itemId);
			PurchaseWithVirtualItem price = PriceOf(item);
			if (price == null) {
				throw new InvalidOperationException(itemId + " can not be bought without real money.");
			}
			if (item is LifetimeVG && GetItemBalance(itemId) > 0) {
				throw new InvalidOperationException(itemId + " is already owned.");
			}
			if (GetItemBalance(price.TargetItemId) < price.Amount) {
				throw new InsufficientFundsException(price.TargetItemId);
			}
			ChangeBalance(price.TargetItemId, -price.Amount);
			VirtualCurrencyPack pack = item as VirtualCurrencyPack;
			if (pack != null) {
				ChangeBalance(pack.CurrencyItemId, pack.CurrencyAmount);
			}
			else {
				ChangeBalance(itemId, 1);
			}
			StoreEvents.ItemPurchased((PurchasableVirtualItem)item, string.Empty);
		}

		/// <summary>Takes amount of the item; the balance stops at 0.</summary>
		public static void TakeItem(string itemId, int amount) {
			ChangeBalance(itemId, -amount);
		}

		/// <summary>
		/// Only tests call this: the game itself never gives coins or goods for free. Raises
		/// OnCurrencyBalanceChanged when the item is a currency.
		/// </summary>
		public static void GiveItem(string itemId, int amount) {
			ChangeBalance(itemId, amount);
		}

		static PurchaseWithVirtualItem PriceOf(VirtualItem item) {
			PurchasableVirtualItem purchasable = item as PurchasableVirtualItem;
			return purchasable == null ? null : purchasable.PurchaseType as PurchaseWithVirtualItem;
		}

		static void ChangeBalance(string itemId, int amount) {
			VirtualItem item = StoreInfo.GetItemByItemId(itemId);
			int old = GetItemBalance(itemId);
			int balance = Math.Max(0, old + amount);
			if (item is LifetimeVG) {
				balance = Math.Min(balance, 1);
			}
			balances[itemId] = balance;
			VirtualCurrency currency = item as VirtualCurrency;
			if (currency != null) {
				StoreEvents.CurrencyBalanceChanged(currency, balance, balance - old);
			}
		}
	}
}
