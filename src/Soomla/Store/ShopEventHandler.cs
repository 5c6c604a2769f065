/*
 * Connects the Soomla store's static StoreEvents to the game. The constructor subscribes this
 * object's handlers, and only the market-purchase, cancellation and unexpected-error handlers take
 * any action. A completed purchase is passed to ShopScript.ValidatePurchase, a cancel hides the
 * main-menu loading panel, and store errors are logged. ShopScript creates the single instance
 * before initializing the store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace Soomla.Store
{
    public class ShopEventHandler
    {
        /// <summary>
        /// Tag passed to SoomlaUtils.LogError for store errors.
        /// </summary>
        private const string LOG_TAG = "ExampleEventHandler";

        /// <summary>
        /// Static events keep this object alive, and a second instance would have its handlers
        /// called as well, so only one should ever be constructed.
        /// </summary>
        public ShopEventHandler()
        {
            StoreEvents.OnMarketPurchase+= onMarketPurchase;
            StoreEvents.OnMarketRefund += onMarketRefund;
            StoreEvents.OnItemPurchased += onItemPurchased;
            StoreEvents.OnGoodEquipped += new System.Action<EquippableVG>(onGoodEquipped);
            StoreEvents.OnGoodUnEquipped += new System.Action<EquippableVG>(onGoodUnequipped);
            StoreEvents.OnGoodUpgrade += new System.Action<VirtualGood, UpgradeVG>(onGoodUpgrade);
            StoreEvents.OnBillingSupported += onBillingSupported;
            StoreEvents.OnBillingNotSupported += onBillingNotSupported;
            StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
            StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
            StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
            StoreEvents.OnGoodBalanceChanged += new System.Action<VirtualGood, int, int>(onGoodBalanceChanged);
            StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
            StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
            StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
            StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
            StoreEvents.OnUnexpectedErrorInStore += onUnexpectedStoreError;
            StoreEvents.OnIabServiceStarted += onIabServiceStarted;
            StoreEvents.OnIabServiceStopped += onIabServiceStopped;
        }

        public void onUnexpectedStoreError(string errorCode)
        {
            SoomlaUtils.LogError(LOG_TAG, "error with code: " + errorCode);
        }

        public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
        {
            // The explicit cast throws InvalidCastException if the purchased item is not a
            // VirtualCurrencyPack, so only currency packs can go through this path.
            var item = (VirtualCurrencyPack)StoreInfo.GetItemByItemId(pvi.ItemId);
            // The purchase token is the value of the first entry in extra; an empty dictionary
            // makes First throw InvalidOperationException.
            var purchaseToken = extra.First().Value;
            ShopScript.instance.ValidatePurchase(purchaseToken,item);
        }

        /// <summary>
        /// The empty handlers are subscribed but do nothing; a refund, for example, leaves coins
        /// that were already credited in place.
        /// </summary>
        public void onMarketRefund(PurchasableVirtualItem pvi)
        {
        }

        public void onItemPurchased(PurchasableVirtualItem pvi, string payload)
        {
        }

        public void onGoodEquipped(EquippableVG good)
        {
        }

        public void onGoodUnequipped(EquippableVG good)
        {
        }

        public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade)
        {
        }

        public void onBillingSupported()
        {
        }

        public void onBillingNotSupported()
        {
        }

        public void onMarketPurchaseStarted(PurchasableVirtualItem pvi)
        {
        }

        public void onItemPurchaseStarted(PurchasableVirtualItem pvi)
        {
        }

        public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
        {
            // Any exception, such as one from a null MainMenuScript.instance, is swallowed, so a
            // cancel never breaks the store callback.
            try
            {
                MainMenuScript.instance.loadingPanel.SetActive(false);
            }
            catch (Exception)
            {
            }

        }

        public void onMarketPurchaseDeferred(PurchasableVirtualItem pvi, string payload)
        {
        }

        public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
        {
        }

        public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
        {
        }

        public void onRestoreTransactionsStarted()
        {
        }

        public void onRestoreTransactionsFinished(bool success)
        {
        }

        public void onVerificationStarted(PurchasableVirtualItem pvi)
        {
        }

        public void onSoomlaStoreInitialized()
        {
        }

        public void onIabServiceStarted()
        {
        }

        public void onIabServiceStopped()
        {
        }
    }
}
