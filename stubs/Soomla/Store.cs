// Stand-in for the Soomla store (billing): items from the store assets; the market answers unpaid unless a test says otherwise.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla
{
    public static class SoomlaUtils
    {
        public static void LogError(string tag, string message)
        {
            Debug.Log(tag + " ERROR: " + message);
        }
    }
}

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

    public abstract class PurchaseType
    {
    }

    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId;
        public double Price;

        public PurchaseWithMarket(string productId, double price)
        {
            ProductId = productId;
            Price = price;
        }
    }

    public abstract class VirtualItem
    {
        public string Name;
        public string Description;
        public string ItemId;
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
        }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
            CurrencyAmount = currencyAmount;
            CurrencyItemId = currencyItemId;
            PurchaseType = purchaseType;
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
    }

    public class EquippableVG : VirtualGood
    {
    }

    public class UpgradeVG : VirtualGood
    {
    }

    public class VirtualCategory
    {
    }

    public static class StoreEvents
    {
        // A new start of the game (the host's reset) begins with no listeners, as a new app process does.
        static StoreEvents()
        {
            var initial = typeof(StoreEvents).GetFields().ToDictionary(f => f, f => f.GetValue(null));
            // Each field's first value, a handler that does nothing, is restored on reset, so a
            // handler added with += in one run is gone in the next.
            EngineLoop.AfterReset += () => { foreach (var field in initial) field.Key.SetValue(null, field.Value); };
        }

        public static Action OnBillingNotSupported = delegate { };
        public static Action OnBillingSupported = delegate { };
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
        public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
        public static Action<EquippableVG> OnGoodEquipped = delegate { };
        public static Action<EquippableVG> OnGoodUnEquipped = delegate { };
        public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade = delegate { };
        public static Action OnIabServiceStarted = delegate { };
        public static Action OnIabServiceStopped = delegate { };
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
        public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketRefund = delegate { };
        public static Action<bool> OnRestoreTransactionsFinished = delegate { };
        public static Action OnRestoreTransactionsStarted = delegate { };
        public static Action OnSoomlaStoreInitialized = delegate { };
        public static Action<string> OnUnexpectedErrorInStore = delegate { };
    }

    public static class SoomlaStore
    {
        public static void Initialize(IStoreAssets storeAssets)
        {
            StoreInfo.SetStoreAssets(storeAssets);
            StoreEvents.OnSoomlaStoreInitialized();
        }
    }

    public static class StoreInfo
    {
        private static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

        internal static void SetStoreAssets(IStoreAssets storeAssets)
        {
            items.Clear();
            foreach (var item in storeAssets.GetCurrencies()) items[item.ItemId] = item;
            foreach (var item in storeAssets.GetGoods()) items[item.ItemId] = item;
            foreach (var item in storeAssets.GetCurrencyPacks()) items[item.ItemId] = item;
        }

        public static VirtualItem GetItemByItemId(string itemId)
        {
            VirtualItem item;
            items.TryGetValue(itemId, out item);
            return item;
        }
    }

    public static class StoreInventory
    {
        // The market: true = paid. It answers unpaid; only tests may replace it.
        public static Func<string, bool> Market = itemId => false;

        public static void BuyItem(string itemId)
        {
            var item = StoreInfo.GetItemByItemId(itemId) as PurchasableVirtualItem;
            if (item == null)
            {
                SoomlaUtils.LogError("SOOMLA StoreInventory", "Couldn't find item with itemId: " + itemId);
                return;
            }
            StoreEvents.OnMarketPurchaseStarted(item);
            // The market answers at once, inside this call, where a real store purchase completes
            // later through the billing service.
            var paid = Market(itemId);
            Debug.Log("Market purchase " + itemId + ": " + (paid ? "paid" : "cancelled"));
            if (!paid)
            {
                StoreEvents.OnMarketPurchaseCancelled(item);
                return;
            }
            var extra = new Dictionary<string, string> { { "purchaseToken", Guid.NewGuid().ToString("N") } };
            // The payload is always the fixed text "payload" and the purchase token a new GUID of
            // 32 hex digits, unlike the real store, which passes on the developer payload.
            StoreEvents.OnMarketPurchase(item, "payload", extra);
            // No balance is credited and no balance-changed event fires, whereas the real store
            // gives the bought item to the player.
            StoreEvents.OnItemPurchased(item, "payload");
        }
    }
}
